/*
 * A numeric entry control built from a text box with a plus button (button1) and a minus button
 * (button2) docked to its right, on top of ValueControlBase, which holds value, min, max and Step.
 * Typed text is parsed in textBox1_TextChanged with the UI culture's number format and is stored
 * in value only when it lies within the range; otherwise CorrectValue is set false. The buttons
 * move value by Step, clamp it to min and max, and write the formatted result back into the text
 * box. Holding the left mouse button on a button starts a timer whose ticks call the same click
 * handlers, faster the longer it is held. The button images are static bitmaps shared by all
 * instances and are redrawn when system colors change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GeneralSources.ListView
{
    public class MyOwnNumericUpAndDown : ValueControlBase
    {
        /// <summary>
        /// Shared by every instance; created on the first InitBitmaps call and replaced with new
        /// bitmaps when system colors change.
        /// </summary>
        private static Image MyBackgroundImageMinus = null;
        private static Image MyBackgroundImagePlus = null;
        private object lockme = new object();
        public event EventHandler ControlWasClicked;

        /// <summary>
        /// Puts the text on both buttons, so hovering over either one shows it.
        /// </summary>
        protected override void setToolTip(ToolTip tt, string text)
        {
            tt.SetToolTip(button1, text);
            tt.SetToolTip(button2, text);
        }

        /// <summary>
        /// Gives the base class access to the text box that holds the typed value.
        /// </summary>
        protected override System.Windows.Forms.TextBox tbox
        {
            get { return textBox1; }
        }
        private bool MyReadOnly = false;
        /// <summary>
        /// Set in textBox1_KeyDown and read in the KeyPress that follows, which swallows the
        /// character when it is set.
        /// </summary>
        private bool nonNumberEntered = false;

        /// <summary>
        /// Auto-repeat timers for held buttons. countTicks counts ticks since the press and sets
        /// the repeat rate. MouseWasHold is set after each timer step; while it is set, the next
        /// click handler call clears it and returns without stepping.
        /// </summary>
        private Timer MytimerDown = new Timer();
        private Timer MytimerUp = new Timer();
        private int countTicks = 0;
        private bool MouseWasHold = false;

        public MyOwnNumericUpAndDown()
        {
            InitializeComponent();

            //needs to be done after the Init stuff!!!
            this.SystemColorsChanged += new EventHandler(MyOwnNumericUpAndDown_SystemColorsChanged);
            InitBitmaps(false);
            button1.BackgroundImage = MyBackgroundImagePlus;
            button2.BackgroundImage = MyBackgroundImageMinus;


            // No group separator, and MyDecimalDigits as the default decimal count, so the number
            // is written without thousands separators and with the control's precision wherever
            // the format string gives no precision of its own.
            System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalDigits = MyDecimalDigits;

            // The same range text goes on the control and on its three children, so it appears
            // wherever the pointer rests.
            MyToolTip.SetToolTip(this, "Minimum: " + min.ToString(MyFormatString, nfi) + Environment.NewLine + "Maximum: " + max.ToString(MyFormatString, nfi));
            MyToolTip.SetToolTip(textBox1, "Minimum: " + min.ToString(MyFormatString, nfi) + Environment.NewLine + "Maximum: " + max.ToString(MyFormatString, nfi));
            MyToolTip.SetToolTip(button1, "Minimum: " + min.ToString(MyFormatString, nfi) + Environment.NewLine + "Maximum: " + max.ToString(MyFormatString, nfi));
            MyToolTip.SetToolTip(button2, "Minimum: " + min.ToString(MyFormatString, nfi) + Environment.NewLine + "Maximum: " + max.ToString(MyFormatString, nfi));
            MyToolTip.Active = true;

            // Fits the control to the text box height; textBox1_SizeChanged keeps it fitted
            // afterwards.
            this.Height = textBox1.Height;


            textBox1.Text = value.ToString(MyFormatString, nfi);
            textBox1.BackColorChanged += new EventHandler(textBox1_BackColorChanged);
            MytimerDown.Tick += new EventHandler(MytimerDown_Tick);
            MytimerUp.Tick += new EventHandler(MytimerUp_Tick);

        }


        /// <summary>
        /// Paints the resource images over the system control color, so the transparent parts match
        /// the current theme. The first call, or any call with reload true, creates new bitmaps
        /// (minus 12x12, plus 13x14). Otherwise the existing ones are kept. The button back colors
        /// are reset on every call.
        /// </summary>
        private void InitBitmaps(bool reload)
        {
            lock (lockme)
            {
                if (reload || MyBackgroundImagePlus == null)//first Time its called it doesnt exist yet!
                {
                    MyBackgroundImageMinus = new Bitmap(12, 12);
                    MyBackgroundImagePlus = new Bitmap(13, 14);
                    Graphics g = Graphics.FromImage(MyBackgroundImageMinus);
                    g.FillRectangle(SystemBrushes.Control, 0, 0, 12, 12);
                    g.DrawImage(GeneralSources.Properties.Resources.minus, 0, 0, 12, 12);


                    g.Dispose();
                    g = Graphics.FromImage(MyBackgroundImagePlus);
                    g.FillRectangle(SystemBrushes.Control, 0, 0, 13, 14);
                    g.DrawImage(GeneralSources.Properties.Resources.plus, 0, 0, 13, 14);

                    g.Dispose();
                }
                button1.BackColor = SystemColors.Control;
                button2.BackColor = SystemColors.Control;

            }
        }
        /// <summary>
        /// The static fields now point to new bitmaps, so the buttons must be given them again, or
        /// they would keep the old images.
        /// </summary>
        void MyOwnNumericUpAndDown_SystemColorsChanged(object sender, EventArgs e)
        {
            InitBitmaps(true);
            button1.BackgroundImage = MyBackgroundImagePlus;
            button2.BackgroundImage = MyBackgroundImageMinus;
        }


        /// <summary>
        /// Keeps the area around the buttons in the text box's color and repaints the buttons to
        /// match.
        /// </summary>
        void textBox1_BackColorChanged(object sender, EventArgs e)
        {
            this.BackColor = textBox1.BackColor;
            button1.Invalidate();
            button2.Invalidate();
        }

        /// <summary>
        /// Each tick performs one step: MouseWasHold is cleared so the handler steps, then set
        /// again. The interval speeds up as the ticks pass. Ticks 1 and 2 keep the 700 ms set on
        /// press, ticks 3 to 5 switch to 300 ms, ticks 6 to 9 to 150 ms, and tick 10 onward to 50
        /// ms.
        /// </summary>
        void MytimerUp_Tick(object sender, EventArgs e)
        {
            countTicks++;
            MouseWasHold = false;
            buttonUp_Click(sender, e);
            MouseWasHold = true;
            if (countTicks > 9) MytimerUp.Interval = 50;
            else if (countTicks > 5) MytimerUp.Interval = 150;
            else if (countTicks > 2) MytimerUp.Interval = 300;
        }



        /// <summary>
        /// Read-only hides both buttons. The text box is read-only when ReadOnly is set or the
        /// control is disabled.
        /// </summary>
        public bool ReadOnly
        {
            get { return MyReadOnly; }
            set
            {
                MyReadOnly = value;
                button1.Visible = !MyReadOnly;
                button2.Visible = !MyReadOnly;
                textBox1.ReadOnly = MyReadOnly || !MyOwnEnabled;
                // Assigning the current value runs the CorrectValue setter again, so it can react
                // to the new state.
                CorrectValue = CorrectValue;
            }
        }


        /// <summary>
        /// Only the text takes the color. The buttons stay in the system text color.
        /// </summary>
        public override Color ForeColor
        {
            get { return textBox1.ForeColor; }
            set
            {
                textBox1.ForeColor = value;
                button1.ForeColor = button2.ForeColor = SystemColors.ControlText;
                this.Invalidate();

            }
        }


        /// <summary>
        /// The enabled state is read back from button1, which the setter keeps equal to button2.
        /// </summary>
        public override bool MyOwnEnabled
        {
            get { return button1.Enabled; }
            set
            {
                // The chained assignment sets both buttons to value and leaves the text box
                // read-only when the control is disabled or ReadOnly.
                textBox1.ReadOnly = !(button1.Enabled = button2.Enabled = value) || MyReadOnly;
                CorrectValue = CorrectValue;
            }
        }


        public override string Text
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }

        public void MyBringToFront()
        {
            textBox1.BringToFront();
            button1.BringToFront();
            button2.BringToFront();

        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void textBox1_SizeChanged(object sender, EventArgs e)
        {
            this.Height = textBox1.Size.Height;
        }

        /// <summary>
        /// The culture's own decimal count is used here, not MyDecimalDigits. The range is widened
        /// to include min and max rounded to that count, so text showing a rounded limit is
        /// accepted. Example with two decimals: min 0.004 gives a lower bound of 0, and max 9.996
        /// gives an upper bound of 10. Text that fails to parse, or lies outside these bounds, only
        /// sets CorrectValue false and leaves value unchanged.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // One pending text change is skipped and the flag is cleared.
            if (ignoreTextChange) { ignoreTextChange = false; return; }

            System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
            nfi.NumberGroupSeparator = "";

            double roundedMin = Math.Round(min, nfi.NumberDecimalDigits);
            double roundedMax = Math.Round(max, nfi.NumberDecimalDigits);

            double result;

            if (!double.TryParse(textBox1.Text, System.Globalization.NumberStyles.Number, nfi, out result))//holds also if the reading fails
            {
                CorrectValue = false;
            }
            else if (result >= (roundedMin < min ? roundedMin : min) && result <= (roundedMax > max ? roundedMax : max))
            {
                CorrectValue = true;
                // IgnoreValueChange is true only while the parsed number is being stored.
                IgnoreValueChange = true;
                value = result;
                IgnoreValueChange = false;
            }
            else if ((result < (roundedMin < min ? roundedMin : min)))
            {
                CorrectValue = false;
            }
            else if (result > (roundedMax > max ? roundedMax : max))
            {
                CorrectValue = false;
            }
            else CorrectValue = false;
        }

        /// <summary>
        /// A click is first forwarded to a ListViewWithControls parent at the cursor position, even
        /// when no step follows. The step is clamped: with value 9.5, Step 1 and max 10, value
        /// becomes 10. Writing the text raises textBox1_TextChanged, which parses the new text
        /// again.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            if (this.Parent is ListViewWithControls) ((ListViewWithControls)this.Parent).SimulateClick(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            if (MouseWasHold) { MouseWasHold = false; return; }

            if (value + this.Step > max) value = max;
            else value += this.Step;

            if (value >= min && value <= max) CorrectValue = true;


            System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalDigits = MyDecimalDigits;

            textBox1.Text = value.ToString(MyFormatString, nfi);
            if (ControlWasClicked != null) ControlWasClicked(this, e);
            if (LeaveInputFocus != null) LeaveInputFocus(this, e);

        }





        /// <summary>
        /// The mirror of buttonUp_Click: with value 0.5, Step 1 and min 0, value becomes 0.
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e)
        {
            if (this.Parent is ListViewWithControls) ((ListViewWithControls)this.Parent).SimulateClick(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            if (MouseWasHold) { MouseWasHold = false; return; }
            if (value - this.Step < min) value = min;
            else value -= Step;

            if (value >= min && value <= max) CorrectValue = true;


            System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
            nfi.NumberDecimalDigits = MyDecimalDigits;
            nfi.NumberGroupSeparator = "";
            textBox1.Text = value.ToString(MyFormatString, nfi);
            if (ControlWasClicked != null) ControlWasClicked(this, e);
            if (LeaveInputFocus != null) LeaveInputFocus(this, e);
        }

        /// <summary>
        /// Passes the click to a ListViewWithControls parent and then to subscribers, without
        /// changing the value.
        /// </summary>
        private void textBox1_Click(object sender, EventArgs e)
        {
            if (this.Parent is ListViewWithControls) ((ListViewWithControls)this.Parent).SimulateClick(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            if (ControlWasClicked != null) ControlWasClicked(this, e);
        }


        /// <summary>
        /// Raised when the text box loses focus while the control is enabled, and after every
        /// button step.
        /// </summary>
        public event EventHandler LeaveInputFocus;
        private void textBox1_Leave(object sender, EventArgs e)
        {
            if (this.MyOwnEnabled)
            {
                if (LeaveInputFocus != null) LeaveInputFocus(this, e);
            }
        }

        /// <summary>
        /// Flags any key other than digits, numpad digits, Backspace, decimal, comma, period, the
        /// plus and minus keys, and Ctrl combinations. Keys that produce no character, such as the
        /// arrows or Delete, raise no KeyPress, so they still work.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;

            if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
            {
                if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                {
                    // The comma and period keys are kept, so a decimal separator can be typed in
                    // either form.
                    // Ctrl shortcuts (copy, paste, cut) pass too.
                    if (e.KeyCode != Keys.Back && e.KeyData != Keys.Decimal && e.KeyCode != Keys.Oemcomma && e.KeyCode != Keys.OemPeriod && !e.Control)
                    {
                        if (e.KeyCode != Keys.Add && e.KeyCode != Keys.Subtract && e.KeyCode != Keys.OemMinus && e.KeyCode != Keys.Oemplus) nonNumberEntered = true;
                    }
                }
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the left button starts the repeat. The first repeated step comes 700 ms after the
        /// press.
        /// </summary>
        private void button2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            MouseWasHold = false;
            countTicks = 0;
            MytimerDown.Interval = 700;
            MytimerDown.Start();
        }


        void MytimerDown_Tick(object sender, EventArgs e)
        {
            countTicks++;
            MouseWasHold = false;
            buttonDown_Click(sender, e);
            MouseWasHold = true;
            if (countTicks > 9) MytimerDown.Interval = 50;
            else if (countTicks > 5) MytimerDown.Interval = 150;
            else if (countTicks > 2) MytimerDown.Interval = 300;
        }

        /// <summary>
        /// Stops the repeat. A short press that ends before the first tick steps only through the
        /// Click event.
        /// </summary>
        private void button2_MouseUp(object sender, MouseEventArgs e)
        {
            MouseWasHold = false;
            MytimerDown.Stop();

            //avoid MouseLeave event
            if (this.Parent != null) this.Parent.Focus();
        }







        private void button1_MouseUp(object sender, MouseEventArgs e)
        {
            MouseWasHold = false;
            MytimerUp.Stop();

            //avoid MouseLeave event
            if (this.Parent != null) this.Parent.Focus();
        }

        /// <summary>
        /// Clamps to the range: with min 0 and max 10, an input of 12.5 stores 10 and -3 stores 0.
        /// </summary>
        public void SetValueToNearestAllowed(float newValue)
        {
            if (newValue > max) value = max;
            else if (newValue < min) value = min;
            else value = newValue;
        }

        /// <summary>
        /// The same start sequence as button2_MouseDown, on the up timer.
        /// </summary>
        private void button1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            MouseWasHold = false;
            countTicks = 0;
            MytimerUp.Interval = 700;
            MytimerUp.Start();
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(231, 20);
            this.textBox1.TabIndex = 2;
            this.textBox1.Click += new System.EventHandler(this.textBox1_Click);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.SizeChanged += new System.EventHandler(this.textBox1_SizeChanged);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button1.Dock = System.Windows.Forms.DockStyle.Right;
            this.button1.Location = new System.Drawing.Point(231, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(18, 20);
            this.button1.TabIndex = 3;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonUp_Click);
            this.button1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button1_MouseDown);
            this.button1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button1_MouseUp);
            // 
            // button2
            // 
            this.button2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button2.Dock = System.Windows.Forms.DockStyle.Right;
            this.button2.Location = new System.Drawing.Point(249, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(18, 20);
            this.button2.TabIndex = 4;
            this.button2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.buttonDown_Click);
            this.button2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button2_MouseDown);
            this.button2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button2_MouseUp);
            // 
            // MyOwnNumericUpAndDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Name = "MyOwnNumericUpAndDown";
            this.Size = new System.Drawing.Size(267, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Public, so code outside the control can reach the text box directly.
        /// </summary>
        public System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;

        #endregion
    }
}
