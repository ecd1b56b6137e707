using System;
using System.Threading;
using System.Windows.Forms;

namespace GeneralSources.Tests
{
    /// <summary>
    /// Shows controls in a real form (under Xvfb) and pumps its messages.
    /// </summary>
    static class Gui
    {
        public static Form Show(params Control[] controls)
        {
            Form form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Runs work on another thread and handles messages here until it ends.</summary>
        public static void RunAside(ThreadStart work)
        {
            Thread t = new Thread(work);
            t.Start();
            while (!t.Join(10))
                Application.DoEvents();
        }

        /// <summary>Handles messages here for the given time.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
