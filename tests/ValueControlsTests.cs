/*
 * Checks the two value controls used in list cells. MyOwnComboBox accepts only its items in list
 * mode and only numbers between min and max in numeric mode, colouring bad text light coral. Its
 * button opens a ListView of the items on the form, and the next click takes the pick.
 * MyOwnNumericUpAndDown checks its text against min and max and formats it with its digit
 * settings. Its buttons step and clamp the value, and they repeat while held down.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GeneralSources.ListView;
using Xunit;

namespace GeneralSources.Tests
{
    public class ValueControlsTests
    {
        static MyOwnComboBox NewCombo()
        {
            // "COM2" is left out so that a text between the items can be checked.
            return new MyOwnComboBox { Items = new List<string> { "COM1", "COM3" } };
        }

        [Fact]
        public void ComboInListModeTakesOnlyItsItems()
        {
            MyOwnComboBox combo = NewCombo();
            combo.Text = "COM3";
            Assert.True(combo.CorrectValue);
            // Text that is not an item makes the value incorrect and turns the background light
            // coral.
            combo.Text = "COM2";
            Assert.False(combo.CorrectValue);
            Assert.Equal(Color.LightCoral.ToArgb(), combo.BackColor.ToArgb());

            combo.SelectedItem = "COM3";
            // An item that is not in Items is ignored: the earlier pick and its text stay.
            combo.SelectedItem = "COM9";
            Assert.Equal("COM3", combo.SelectedItem);
            Assert.Equal("COM3", combo.Text);
        }

        [Fact]
        public void ComboInNumericModeTakesOnlyNumbersInRange()
        {
            MyOwnComboBox combo = NewCombo();
            combo.min = 0;
            combo.max = 10;
            // Numeric mode checks the text as a number in range, so "COM1", which is one of the
            // items, is refused below.
            combo.ListMode = false;
            combo.Text = "7";
            Assert.True(combo.CorrectValue);
            Assert.Equal(7, combo.value);
            combo.Text = "11";
            Assert.False(combo.CorrectValue);
            combo.Text = "COM1";
            Assert.False(combo.CorrectValue);
        }

        [Fact]
        public void ComboButtonOpensTheListAndAPickIsTaken()
        {
            MyOwnComboBox combo = NewCombo();
            using (Form form = Gui.Show(combo))
            {
                int changes = 0;
                combo.SelectedIndexChanged += (s, e) => changes++;
                Button button = combo.Controls.OfType<Button>().Single();

                button.PerformClick();
                // The drop-down is added to the form, not to the combo, so it is looked up among
                // the form's controls.
                System.Windows.Forms.ListView dropDown = form.Controls.OfType<System.Windows.Forms.ListView>().Single();
                Assert.Equal(combo.Items, dropDown.Items.Cast<ListViewItem>().Select(item => item.Text));
                dropDown.Items[1].Selected = true;
                // The second click closes the drop-down and takes its selected item.
                button.PerformClick();

                Assert.Empty(form.Controls.OfType<System.Windows.Forms.ListView>());
                Assert.Equal("COM3", combo.Text);
                Assert.Equal("COM3", combo.SelectedItem);
                // Exactly one SelectedIndexChanged for the pick.
                Assert.Equal(1, changes);

                TextBox text = combo.Controls.OfType<TextBox>().Single();
                // DropDownList makes the text box read only, so only the list can set the value.
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                Assert.True(text.ReadOnly);
                combo.MyOwnEnabled = false;
                Assert.False(button.Enabled);
            }
        }

        [Fact]
        public void NumberTextIsCheckedAgainstMinAndMax()
        {
            MyOwnNumericUpAndDown number = new MyOwnNumericUpAndDown { min = 0, max = 10 };
            int flips = 0;
            // Counts how often the value changes between valid and invalid.
            number.CorrectValueEvent += (s, e) => flips++;

            number.Text = "5";
            Assert.True(number.CorrectValue);
            Assert.Equal(5, number.value);
            number.Text = "11";
            Assert.False(number.CorrectValue);
            Assert.Equal(Color.LightCoral.ToArgb(), number.BackColor.ToArgb());
            number.Text = "12";
            // The event fires only when validity changes, at 11 and again at 3: 12 leaves the text
            // invalid and fires nothing.
            number.Text = "3";
            Assert.True(number.CorrectValue);
            Assert.Equal(2, flips);

            // 20 lies above max and becomes 10; -4 lies below min and becomes 0.
            number.SetValueToNearestAllowed(20);
            Assert.Equal(10, number.value);
            number.SetValueToNearestAllowed(-4);
            Assert.Equal(0, number.value);
        }

        [Fact]
        public void NumberFormatsWithItsDigits()
        {
            MyOwnNumericUpAndDown number = new MyOwnNumericUpAndDown { value = 3 };
            // The current value is formatted again at once; the expected text uses the current UI
            // culture so that the decimal separator matches.
            number.DecimalDigits = 2;
            Assert.Equal(3.0.ToString("0.00", CultureInfo.CurrentUICulture), number.Text);
            // MinIntegralDigits 2 pads the integer part, so 4 is written as "04.00" with this
            // culture's separator.
            number.MinIntegralDigits = 2;
            number.value = 4;
            Assert.Equal(4.0.ToString("00.00", CultureInfo.CurrentUICulture), number.Text);
        }

        [Fact]
        public void NumberButtonsStepClampAndRepeatWhileHeld()
        {
            MyOwnNumericUpAndDown number = new MyOwnNumericUpAndDown { min = 0, max = 10, Step = 3 };
            using (Form form = Gui.Show(number))
            {
                Button plus = (Button)number.Controls["button1"], minus = (Button)number.Controls["button2"];
                number.value = 9;
                // 9 + 3 = 12 exceeds max and is clamped to 10; later 1 - 3 = -2 is clamped to 0.
                plus.PerformClick();
                Assert.Equal(10, number.value);
                Assert.Equal("10", number.Text);
                number.value = 1;
                minus.PerformClick();
                Assert.Equal(0, number.value);

                // Held for 1.6 s: the first repeat comes after 700 ms, the next 700 ms later.
                number.Step = 1;
                MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // OnMouseDown and OnMouseUp are protected, so reflection calls them to hold the
                // button without a real mouse.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plus, new object[] { left });
                Gui.Pump(1600);
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plus, new object[] { left });
                double held = number.value;
                // Starting from 0, repeats at about 700 ms and 1400 ms give at least 2.
                Assert.True(held >= 2);
                Gui.Pump(800);
                // Once the button is released, nothing more is added.
                Assert.Equal(held, number.value);

                TextBox text = number.textBox1;
                // ReadOnly hides the buttons and makes the text box read only.
                number.ReadOnly = true;
                Assert.False(plus.Visible);
                Assert.True(text.ReadOnly);
                number.MyOwnEnabled = false;
                Assert.False(minus.Enabled);
                number.MyOwnEnabled = true;
                // Enabling again leaves the text read only while ReadOnly is set; only clearing
                // ReadOnly makes it editable.
                Assert.True(text.ReadOnly);
                number.ReadOnly = false;
                Assert.False(text.ReadOnly);
            }
        }
    }
}
