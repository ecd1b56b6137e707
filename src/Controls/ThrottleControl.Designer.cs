namespace GeneralSources.Controls
{
    partial class ThrottleControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.tbMax = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.Label();
            this.tbMin = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBar1.AutoSize = false;
            this.trackBar1.LargeChange = 1;
            this.trackBar1.Location = new System.Drawing.Point(22, -2);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(103, 37);
            this.trackBar1.TabIndex = 5;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // tbMax
            // 
            this.tbMax.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.tbMax.BackColor = System.Drawing.Color.Transparent;
            this.tbMax.Location = new System.Drawing.Point(117, 5);
            this.tbMax.Name = "tbMax";
            this.tbMax.Size = new System.Drawing.Size(39, 13);
            this.tbMax.TabIndex = 6;
            this.tbMax.Text = "0000";
            this.tbMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbValue
            // 
            this.tbValue.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.tbValue.BackColor = System.Drawing.Color.Transparent;
            this.tbValue.Location = new System.Drawing.Point(45, 24);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(56, 15);
            this.tbValue.TabIndex = 7;
            this.tbValue.Text = "0000";
            this.tbValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbMin
            // 
            this.tbMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tbMin.BackColor = System.Drawing.Color.Transparent;
            this.tbMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbMin.Location = new System.Drawing.Point(-10, 5);
            this.tbMin.Name = "tbMin";
            this.tbMin.Size = new System.Drawing.Size(39, 13);
            this.tbMin.TabIndex = 8;
            this.tbMin.Text = "0000";
            this.tbMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ThrottleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbMin);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.tbMax);
            this.Controls.Add(this.trackBar1);
            this.Name = "ThrottleControl";
            this.Size = new System.Drawing.Size(147, 39);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label tbMax;
        private System.Windows.Forms.Label tbValue;
        private System.Windows.Forms.Label tbMin;
    }
}
