using System;
using System.Drawing;
using System.Windows.Forms;
using GeneralSources.Com;
using GeneralSources.Controls;
using GeneralSources.ListView;
using GeneralSources.Splash;

namespace Example
{
    /// <summary>
    /// Uses the library the way a program does: a splash screen at the start, then a form with an
    /// LED, two sliders and a list whose cells hold a combo box and a numeric up/down.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Bitmap image = new Bitmap(320, 120);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.SteelBlue);
                g.DrawString("GeneralSources", new Font(FontFamily.GenericSansSerif, 24), Brushes.White, 20, 40);
            }

            Form form = new Form { Text = "GeneralSources example", ClientSize = new Size(420, 250) };
            LedControl led = new LedControl { Location = new Point(10, 10), Color = LedControl.LedColor.green };
            ThrottleControl throttle = new ThrottleControl { Location = new Point(50, 10), Minimum = 0, Maximum = 10 };
            // The LED lights once the slider is past the middle of its range.
            throttle.ValueChanged += (s, e) => led.Checked = throttle.Value > (throttle.Minimum + throttle.Maximum) / 2;
            ThrottleFloatControl floatThrottle = new ThrottleFloatControl { Location = new Point(10, 55), Minimum = 0, step = 0.5f, Span = 10 };

            ListViewWithControls list = new ListViewWithControls { Location = new Point(10, 120), Size = new Size(400, 120), View = View.Details };
            list.Columns.Add("Setting", 120);
            list.Columns.Add("Value", 160);
            list.Items.Add(new ListViewItem(new[] { "Serial port", "" }) { Name = "port" });
            list.Items.Add(new ListViewItem(new[] { "Baud rate / 100", "" }) { Name = "baud" });
            MyOwnComboBox ports = new MyOwnComboBox { Items = ComPortLister.ListComPorts() };
            list.AddCellControl(ports, 1, 0);
            list.AddCellControl(new MyOwnNumericUpAndDown { min = 3, max = 1152, value = 96 }, 1, 1);

            form.Controls.AddRange(new Control[] { led, throttle, floatThrottle, list });
            // Under Mono the list itself gets WM_PAINT only when it is invalidated, and that paint
            // places the cell controls over their cells. Mono then stacks a list's shown children
            // under the window that draws its items, until a child is added or removed: the
            // re-added combo box makes Mono stack all of them above it again.
            form.Shown += (s, e) =>
            {
                list.Invalidate();
                list.Update();
                list.Controls.Remove(ports);
                list.Controls.Add(ports);
            };

            // Shown once the form is built: under Mono, two threads that build forms at the same
            // time can crash while measuring text.
            Splash.ShowSplash(image, 1500);
            Splash.EndSplash();
            Application.Run(form);
        }
    }
}
