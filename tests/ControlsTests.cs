/*
 * Checks the LED and both sliders. For the LED, it reads the bitmap on the LED's first child and
 * checks that its colour follows Color and Checked. For the integer slider, it checks the min, max
 * and value labels, clamping to the range, and a ValueChanged whose sender is the slider. For the
 * float slider, it checks how Span and step become TrackBar ticks and how values are snapped onto
 * those ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GeneralSources.Controls;
using Xunit;

namespace GeneralSources.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Reads one inner pixel of the image on the LED's first child control, which is a flat
        /// fill of the shown colour.
        /// </summary>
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
                // After the first pass Checked is already true, so setting it again changes
                // nothing: the image has to follow the colour change alone.
                foreach (var expected in new[] {
                    Tuple.Create(LedControl.LedColor.red, Color.FromArgb(255, 0, 0)),
                    Tuple.Create(LedControl.LedColor.green, Color.FromArgb(0, 200, 0)),
                    Tuple.Create(LedControl.LedColor.blue, Color.FromArgb(0, 0, 255)),
                    Tuple.Create(LedControl.LedColor.yellow, Color.FromArgb(255, 255, 0)) })
                {
                    led.Color = expected.Item1;
                    led.Checked = true;
                    Assert.Equal(expected.Item2.ToArgb(), Shown(led).ToArgb());
                }
                led.Checked = false;
                // When unchecked the LED shows grey, whatever its colour.
                Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), Shown(led).ToArgb());
            }
        }

        [Fact]
        public void IntegerSliderFillsItsLabelsClampsAndReportsChanges()
        {
            ThrottleControl slider = new ThrottleControl { Minimum = 2, Maximum = 12 };
            object sender = null;
            slider.ValueChanged += (s, e) => sender = s;

            Assert.Equal("2", slider.Controls["tbMin"].Text);
            Assert.Equal("12", slider.Controls["tbMax"].Text);
            slider.Value = 7;
            Assert.Same(slider, sender);
            Assert.Equal("7", slider.Controls["tbValue"].Text);
            // 20 lies above Maximum 12 and is stored as 12; -3 lies below Minimum 2 and is stored
            // as 2.
            slider.Value = 20;
            Assert.Equal(12, slider.Value);
            slider.Value = -3;
            Assert.Equal(2, slider.Value);
        }

        [Fact]
        public void FloatSliderMapsValuesOntoTicks()
        {
            ThrottleFloatControl slider = new ThrottleFloatControl { Minimum = 0, Span = 10, step = 0.5f };
            object sender = null;
            slider.ValueChanged += (s, e) => sender = s;

            // A Span of 10 at a step of 0.5 gives 10 / 0.5 = 20 ticks.
            Assert.Equal(20, ((TrackBar)slider.Controls["trackBar1"]).Maximum);
            slider.Value = 3.7f;
            // 3.7 is stored as 3.5, which is tick 7 at step 0.5.
            Assert.Equal(3.5f, slider.Value);
            Assert.Same(slider, sender);
            slider.Value = -1;
            Assert.Equal(0f, slider.Value);
        }

        [Fact]
        public void FloatSliderLabelShowsTheValueItHolds()
        {
            ThrottleFloatControl slider = new ThrottleFloatControl { Minimum = 0, step = 1, Span = 10 };
            // 15 lies past Minimum + Span = 10: the label must show the clamped 10, not the 15
            // that was asked for.
            slider.Value = 15;
            Assert.Equal(10f, slider.Value);
            Assert.Equal("10", slider.Controls["tbValue"].Text);
        }
    }
}
