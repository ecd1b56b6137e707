/*
 * A small LED indicator: a picture box that fills the control shows the ledOff resource image
 * while unchecked and a coloured LED image while checked. The image is picked only when Checked is
 * set, so a change to Color shows only after Checked is set again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GeneralSources.Controls
{
    public partial class LedControl : UserControl
    {
        public enum LedColor {red,blue,yellow,green};
        /// <summary>
        /// Read only by the Checked setter, so it should be set before Checked.
        /// </summary>
        public LedColor Color = LedColor.green;

        #region Private properties
        private bool MyChecked = false;
        #endregion

        #region Constructor
        public LedControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Public properties
        public bool Checked
        {
            get
            {
                return MyChecked;
            }
            set
            {
                MyChecked = value;
                // Blue, green and red each have their own image; any other Color value gets the
                // yellow one.
                pictureBox1.BackgroundImage = MyChecked ? (
                    Color == LedColor.blue ? GeneralSources.Properties.Resources.ledBlue : (
                    Color == LedColor.green ? GeneralSources.Properties.Resources.ledGreen : (
                    Color == LedColor.red ? GeneralSources.Properties.Resources.ledRed : GeneralSources.Properties.Resources.ledYellow)))
                    :                     
                    GeneralSources.Properties.Resources.ledOff;  
            }
        }
        #endregion
    }
}
