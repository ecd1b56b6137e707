/*
 * Presents a float range on an integer TrackBar: each tick stands for one step above Minimum, so
 * the ticks run from Minimum to Minimum + Span / step, and Value converts between ticks and
 * floats. Three labels show the minimum, the upper end and the current value. ValueChanged is
 * raised from the trackbar's own ValueChanged handler, so it fires for user drags and for the
 * Value setter alike. Maximum is recomputed only when Span or step is set, so Minimum should be
 * set before those two.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralSources.Controls
{
    public class ThrottleFloatControl : UserControl
    {
        private Label tbMin;
        private Label tbValue;
        private Label tbMax;
        private TrackBar trackBar1;
       
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbMin = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.Label();
            this.tbMax = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // tbMin
            // 
            this.tbMin.Anchor = AnchorStyles.Left;
            this.tbMin.BackColor = System.Drawing.Color.Transparent;
            this.tbMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbMin.Location = new System.Drawing.Point(3, 11);
            this.tbMin.Name = "tbMin";
            this.tbMin.Size = new System.Drawing.Size(39, 13);
            this.tbMin.TabIndex = 12;
            this.tbMin.Text = "0000";
            this.tbMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbValue
            // 
            this.tbValue.Anchor = AnchorStyles.Bottom;
            this.tbValue.BackColor = System.Drawing.Color.Transparent;
            this.tbValue.Location = new System.Drawing.Point(131, 41);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(56, 15);
            this.tbValue.TabIndex = 11;
            this.tbValue.Text = "0000";
            this.tbValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbMax
            // 
            this.tbMax.Anchor = AnchorStyles.Right;
            this.tbMax.BackColor = System.Drawing.Color.Transparent;
            this.tbMax.Location = new System.Drawing.Point(276, 11);
            this.tbMax.Name = "tbMax";
            this.tbMax.Size = new System.Drawing.Size(39, 13);
            this.tbMax.TabIndex = 10;
            this.tbMax.Text = "0000";
            this.tbMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackBar1
            // 
            this.trackBar1.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right| AnchorStyles.Bottom;
            this.trackBar1.AutoSize = false;
            this.trackBar1.LargeChange = 1;
            this.trackBar1.Location = new System.Drawing.Point(44, 3);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(231, 46);
            this.trackBar1.TabIndex = 9;
            this.trackBar1.TickFrequency = 2;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // ThrottleFloatControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbMin);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.tbMax);
            this.Controls.Add(this.trackBar1);
            this.Name = "ThrottleFloatControl";
            this.Size = new System.Drawing.Size(318, 58);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private EventHandler valueChangedEvent;
        public event EventHandler ValueChanged
        {
            add
            {
                valueChangedEvent += value;
            }
            remove
            {
                valueChangedEvent -= value;
            }
        }

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ThrottleFloatControl()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            tbMin.Text = trackBar1.Minimum.ToString();
            tbMax.Text = trackBar1.Maximum.ToString();
            tbValue.Text = trackBar1.Value.ToString();
            trackBar1.GotFocus += new EventHandler(trackBar1_GotFocus);
        }

        /// <summary>
        /// Hands focus on from the trackbar to this control whenever the trackbar receives it.
        /// </summary>
        private void trackBar1_GotFocus(object sender, EventArgs e)
        {
            this.Focus();
        }
 
        /// <summary>
        /// Width of the float range above Minimum. While it is zero, setting step pulls Maximum
        /// down to Minimum.
        /// </summary>
        private float MySpan;
        private float MyStep = 1;

        public float Minimum
        {
            get
            {
                return trackBar1.Minimum;
            }
            set
            {
                trackBar1.Minimum = (int)value;
                // Fractional minimums are truncated toward zero for both the trackbar and the
                // label, so 2.7 becomes 2.
                tbMin.Text = ((int)value).ToString();
            }
        }

        public float step
        {
            get { return MyStep; }
            set
            {
                MyStep = value;
                // Worked: with Minimum 2, Span 10 and step 0.5, Maximum becomes 2 + 20 = 22.
                trackBar1.Maximum =(int) (trackBar1.Minimum + MySpan / step);
            }
        }

        public float Span
        {
            get
            {
                return MySpan;
            }
            set
            {
                MySpan = value;
                trackBar1.Maximum = (int)(trackBar1.Minimum+MySpan / step);
                // The label shows the float upper end, Minimum + Span, not the tick Maximum. With
                // the numbers above it reads 12, not 22.
                tbMax.Text = (trackBar1.Minimum + value).ToString();
            }
        }


       
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Exceptions from setting the labels' fonts are swallowed, so the base font change
                // still stands.
                try
                {
                    tbMin.Font = value;
                    tbMax.Font = value;
                    tbValue.Font = value;
                }
                catch (Exception)
                {
                }
            }
        }

        public float Value
        {
            get
            {
                // Ticks above Minimum are scaled by step: tick 22 in the example above gives 2 +
                // 20 × 0.5 = 12.
                return trackBar1.Minimum+(trackBar1.Value-trackBar1.Minimum) * step;
            }
            set
            {
                // A request above Minimum + Span clamps to the last tick and one below Minimum to
                // the first. Others truncate to the tick at or below the requested value, because
                // the offset is never negative in that branch.
                if (value > trackBar1.Minimum + MySpan)
                    trackBar1.Value = trackBar1.Maximum;
                else if (value < trackBar1.Minimum)
                    trackBar1.Value = trackBar1.Minimum;
                else
                    trackBar1.Value = (int)(trackBar1.Minimum + (value - trackBar1.Minimum) / step);
                // Written after the tick change, so the label shows the value held (3.5 for a
                // requested 3.7, the maximum for one above it), as trackBar1_ValueChanged does.
                tbValue.Text = Value.ToString();
            }
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Uses the same conversion as the Value getter, so the label always agrees with what
            // Value returns.
            tbValue.Text = (trackBar1.Minimum + (trackBar1.Value-trackBar1.Minimum) * step).ToString();
            if (valueChangedEvent != null)
                valueChangedEvent(this, new EventArgs());
        }
    }
}
