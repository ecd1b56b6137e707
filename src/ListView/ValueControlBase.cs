/*
 * An abstract WinForms base for numeric entry controls. It keeps a double value with a minimum, a
 * maximum, a count of decimal digits and a minimum count of integral digits, and shows the value
 * in a TextBox that a subclass supplies through tbox. Assigning value checks it against the range
 * and sets CorrectValue, which paints the box and the control light coral while the value is out
 * of range. CorrectValue raises CorrectValueEvent when its state flips, and value then rewrites
 * the text and raises ValueChanged. Assigning min or max rechecks the stored value and rebuilds
 * the range tooltip, and ignoreTextChange is held true around each write to tbox.Text.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace GeneralSources.ListView {
    public abstract partial class ValueControlBase : UserControl {
        /// <summary>
        /// Custom numeric format rebuilt from zeros and a point by DecimalDigits and
        /// MinIntegralDigits. For example, 2 integral and 3 decimal digits give "00.000", so 5.5 is
        /// shown as "05.500" with the culture's decimal separator.
        /// </summary>
        protected string MyFormatString = "0";

        /// <summary>
        /// When true, the value setter stops early if the box text already parses to the new value.
        /// </summary>
        protected bool IgnoreValueChange = false;
        public Color MyCorrectValueBackColor = Color.White;
        public Color CorrectValueBackColor {
            get {
                return this.MyCorrectValueBackColor;
            }
            set {
                this.MyCorrectValueBackColor = value;
            }
        }
        public Color DisabledBackColor = Color.LightGray;
        private bool MyCorrectValue = true;
        protected ToolTip MyToolTip;
        protected int MyDecimalDigits = 0;
        protected double MyMin = 0d;
        protected double MyMax = 100d;
        private double MyStep = 1;
        /// <summary>
        /// The start value 10 lies inside the default range of 0 to 100, so CorrectValue can start
        /// as true.
        /// </summary>
        private double MyValue = 10d;
        private int MyMinIntegralDigits = 1;
        protected bool ignoreTextChange = false;

        public ValueControlBase() {
            InitializeComponent();
            // Held in components, so it is disposed with the control.
            this.MyToolTip = new ToolTip(this.components);
        }

        public event EventHandler CorrectValueEvent;

        protected abstract void setToolTip(ToolTip tt, string text);

        protected abstract TextBox tbox { get; }

        /// <summary>
        /// The setter recolours and invalidates on every assignment. It raises CorrectValueEvent
        /// only when the state actually changes.
        /// </summary>
        public bool CorrectValue {
            get {
                return this.MyCorrectValue;
            }
            protected set {
                bool changed = this.MyCorrectValue != value;
                this.MyCorrectValue = value;
                if (!this.MyCorrectValue) {
                    this.tbox.BackColor = Color.LightCoral;
                    base.BackColor = Color.LightCoral;
                }
                else {
                    this.tbox.BackColor = this.CorrectValueBackColor;
                    base.BackColor = this.CorrectValueBackColor;
                }
                this.Invalidate();
                if ((this.CorrectValueEvent != null) && (changed)) CorrectValueEvent(this, new EventArgs());
            }
        }
        public int DecimalDigits {
            get {
                return this.MyDecimalDigits;
            }
            set {
                MyDecimalDigits = value;
                // Built from the current UI culture with user overrides off. The decimal digits
                // and an empty group separator are applied before formatting.
                NumberFormatInfo MyNFI = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                MyNFI.NumberDecimalDigits = MyDecimalDigits;
                MyNFI.NumberGroupSeparator = "";
                this.MyFormatString = "";
                for (int i = 0; i < MinIntegralDigits; i++) {
                    this.MyFormatString += "0";
                }
                this.MyFormatString += ".";
                for (int i = 0; i < MyDecimalDigits; i++) {
                    this.MyFormatString += "0";
                }
                // Raised only while the text is rewritten here and cleared straight after.
                this.ignoreTextChange = true;
                this.tbox.Text = this.MyValue.ToString(this.MyFormatString, MyNFI);
                this.ignoreTextChange = false;
            }
        }
        public abstract bool MyOwnEnabled { get; set; }
        /// <summary>
        /// While the value is incorrect, any assigned colour is dropped and light coral is kept.
        /// The getter reads the TextBox colour, not the base colour.
        /// </summary>
        public override Color BackColor {
            get {
                return this.tbox.BackColor;
            }
            set {
                if (!CorrectValue) {
                    this.tbox.BackColor = Color.LightCoral;
                    base.BackColor = Color.LightCoral;
                }
                else {
                    this.tbox.BackColor = value;
                    base.BackColor = value;
                }
                this.Invalidate();
            }
        }
        public double min {
            get {
                return this.MyMin;
            }
            set {
                this.MyMin = value;
                // Checks the raw bounds, unlike the value setter, which widens them by rounding.
                if ((this.MyValue < this.MyMin) || (this.MyValue > this.MyMax)) this.CorrectValue = false;
                else this.CorrectValue = true;
                NumberFormatInfo MyNFI = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                MyNFI.NumberDecimalDigits = this.MyDecimalDigits;
                // The tooltip text uses the current format string. The group separator is not
                // cleared here, unlike in the value text.
                string s = "Minimum: " + this.min.ToString(this.MyFormatString, MyNFI) + Environment.NewLine + "Maximum: " + this.max.ToString(this.MyFormatString, MyNFI);
                // The text goes to the subclass hook and also straight onto the control and its
                // TextBox.
                this.setToolTip(this.MyToolTip, s);
                this.MyToolTip.SetToolTip(this, s);
                this.MyToolTip.SetToolTip(this.tbox, s);
            }
        }
        public double max {
            get {
                return this.MyMax;
            }
            set {
                this.MyMax = value;
                if ((this.MyValue > this.MyMax) || (this.MyValue < this.MyMin)) this.CorrectValue = false;
                else this.CorrectValue = true;
                NumberFormatInfo MyNFI = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                MyNFI.NumberDecimalDigits = this.MyDecimalDigits;
                string s = "Minimum: " + this.min.ToString(this.MyFormatString, MyNFI) + Environment.NewLine + "Maximum: " + this.max.ToString(this.MyFormatString, MyNFI);
                this.setToolTip(this.MyToolTip, s);
                this.MyToolTip.SetToolTip(this, s);
                this.MyToolTip.SetToolTip(this.tbox, s);
            }
        }
        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public double Step {
            get {
                return this.MyStep;
            }
            set {
                this.MyStep = value;
            }
        }
        public int MinIntegralDigits {
            get {
                return this.MyMinIntegralDigits;
            }
            set {
                // Rebuilds the format string but does not rewrite the text. The new format appears
                // on the next value or DecimalDigits assignment.
                this.MyMinIntegralDigits = value;
                this.MyFormatString = "";
                for (int i = 0; i < MinIntegralDigits; i++) {
                    this.MyFormatString += "0";
                }
                this.MyFormatString += ".";
                for (int i = 0; i < MyDecimalDigits; i++) {
                    this.MyFormatString += "0";
                }
                this.Invalidate();
            }
        }

        public event EventHandler ValueChanged;
        public double value {
            get {
                return this.MyValue;
            }
            set {
                // Until NumberDecimalDigits is overwritten further down, this format keeps the
                // culture's default digit count. The bounds are rounded to that count. For
                // example, with 2 digits and max 1.999, roundedMax is 2.0, so a value of 2.0 is
                // accepted.
                NumberFormatInfo MyNFI = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                double roundedMin = Math.Round(this.min, MyNFI.NumberDecimalDigits);
                double roundedMax = Math.Round(this.max, MyNFI.NumberDecimalDigits);
                // The out-of-range branch shows the text and marks the value incorrect, but it
                // does not return. The value is still stored below.
                if ((value > ((roundedMax > max) ? roundedMax : max)) || (value < ((roundedMin < min) ? roundedMin : min))) {
                    NumberFormatInfo MyNFI2 = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                    MyNFI2.NumberDecimalDigits = this.MyDecimalDigits;
                    MyNFI2.NumberGroupSeparator = "";
                    this.ignoreTextChange = true;
                    this.tbox.Text = value.ToString(this.MyFormatString, MyNFI2);
                    this.ignoreTextChange = false;
                    this.CorrectValue = false;
                }
                // Stored even when out of range, so the getter can return a value that
                // CorrectValue reports as wrong.
                this.MyValue = value;
                double shownValue = 0d;
                // If the box already shows this value and IgnoreValueChange is set, listeners are
                // told at once and the method stops here, skipping the range check and the
                // reformatting. Otherwise they are told once, at the end.
                if (double.TryParse(this.tbox.Text, NumberStyles.Number, MyNFI, out shownValue)) {
                    if (shownValue == value && IgnoreValueChange) {
                        if (this.ValueChanged != null) ValueChanged(this, new EventArgs());
                        return;
                    }
                }
                // Only ever sets true here. The false case was already handled by the out-of-range
                // branch above.
                if ((value >= ((roundedMin < min) ? roundedMin : min)) && (value <= ((roundedMax > max) ? roundedMax : max)))
                    this.CorrectValue = true;
                // The same format object is now switched to the control's own digits for display.
                MyNFI.NumberDecimalDigits = this.MyDecimalDigits;
                MyNFI.NumberGroupSeparator = "";
                this.ignoreTextChange = true;
                this.tbox.Text = value.ToString(this.MyFormatString, MyNFI);
                this.ignoreTextChange = false;
                // Raised for every assignment that reaches this point, including unchanged or
                // out-of-range values.
                if (this.ValueChanged != null) ValueChanged(this, new EventArgs());
            }
        }
    }
}
