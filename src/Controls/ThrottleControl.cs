/*
 * A slider control: a TrackBar with three labels that show its minimum, maximum and current value.
 * The Minimum, Maximum and Value properties forward to the track bar and update their label. Any
 * change to the track bar's value, whether by the user or through Value, goes through
 * trackBar1_ValueChanged, which refreshes the value label and raises this control's ValueChanged
 * event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralSources.Controls
{
    public partial class ThrottleControl : UserControl
    {
        public ThrottleControl()
        {
            InitializeComponent();

            // The designer fills the labels with placeholder text, so they are synced here with
            // the track bar's starting values.
            tbMin.Text = trackBar1.Minimum.ToString();
            tbMax.Text = trackBar1.Maximum.ToString();
            tbValue.Text = trackBar1.Value.ToString();

            trackBar1.GotFocus += new EventHandler(trackBar1_GotFocus);
        }

        /// <summary>
        /// Passes focus from the inner track bar to the UserControl itself.
        /// </summary>
        void trackBar1_GotFocus(object sender, EventArgs e)
        {
            this.Focus();
        }

        public int Minimum
        {
            get
            {
                return trackBar1.Minimum;
            }
            set
            {
                trackBar1.Minimum = value;
                tbMin.Text = value.ToString();
            }
        }

        public int Maximum
        {
            get
            {
                return trackBar1.Maximum;
            }
            set
            {
                trackBar1.Maximum = value;
                tbMax.Text = value.ToString();
            }
        }

        /// <summary>
        /// The labels use the same font as the control; an exception while applying it to them is
        /// ignored, and base.Font keeps the new value.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                try
                {
                    tbMin.Font = value;
                    tbMax.Font = value;
                    tbValue.Font = value;
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        public int Value
        {
            get
            {
                return trackBar1.Value;
            }
            set
            {
                // Out-of-range values are clamped: with Minimum 0 and Maximum 10, setting 15
                // stores 10 and setting -3 stores 0.
                if (value > trackBar1.Maximum) trackBar1.Value = trackBar1.Maximum;
                else if (value < trackBar1.Minimum) trackBar1.Value = trackBar1.Minimum;
                else trackBar1.Value = value;

                // Also refreshed here, so the label is correct even when the stored value did not
                // change and the track bar raises no ValueChanged.
                tbValue.Text = trackBar1.Value.ToString();
            }
        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            Value = trackBar1.Value;
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            tbValue.Text = trackBar1.Value.ToString();

            // The sender is this control, not the inner track bar.
            if (valueChangedEvent != null) valueChangedEvent.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Backing delegate behind the explicit add and remove accessors of ValueChanged.
        /// </summary>
        private EventHandler valueChangedEvent;
        public event EventHandler ValueChanged
        {
            add { valueChangedEvent += value; }
            remove { valueChangedEvent -= value; }
        }
    }
}
