using System.Drawing;
using System.Windows.Forms;
using GeneralSources.Controls;
using Xunit;

namespace GeneralSources.Tests
{
    public class ControlsTests
    {
        static Color Shown(LedControl led)
        {
            return ((Bitmap)led.Controls[0].BackgroundImage).GetPixel(8, 8);
        }

        [Fact]
        public void LedShowsItsColourWhenCheckedAndGreyWhenNot()
        {
            LedControl led = new LedControl();
            using (Form form = Gui.Show(led))
            {
                led.Color = LedControl.LedColor.red;
                led.Checked = true;
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Shown(led).ToArgb());
                led.Checked = false;
                Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), Shown(led).ToArgb());
            }
        }

        [Fact]
        public void FloatSliderLabelShowsTheValueItHolds()
        {
            ThrottleFloatControl slider = new ThrottleFloatControl { Minimum = 0, step = 1, Span = 10 };
            slider.Value = 15;
            Assert.Equal(10f, slider.Value);
            Assert.Equal("10", slider.Controls["tbValue"].Text);
        }
    }
}
