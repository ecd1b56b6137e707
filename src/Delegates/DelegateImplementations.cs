/*
 * Static setters that each assign one property of a label, control, tool-strip item, button or
 * progress bar. Their signatures match the delegates in DelegatesGui, so each can be wrapped in
 * one, for example to run through Control.Invoke.
 */
using System.Windows.Forms;

namespace GeneralSources.Delegates
{
    public class DelegateImplementations
    {
        public static void SetLabelText(Label lb, string text)
        {
            lb.Text = text;
        }

        public static void SetControlEnabled(Control control, bool enabled)
        {
            control.Enabled = enabled;
        }


        /// <summary>
        /// ToolStripItem does not derive from Control, so it needs its own setter.
        /// </summary>
        public static void SetToolStripItemEnabled(ToolStripItem control, bool enabled)
        {
            control.Enabled = enabled;
        }

        public static void SetControlText(Control control, string text)
        {
            control.Text = text;
        }

        public static void SetControlVisible(Control control, bool visible)
        {
            control.Visible = visible;
        }

        public static void SetButtonText(Button button, string text)
        {
            button.Text = text;
        }

        public static void SetProgressBarValue(ProgressBar bar, int value)
        {
            // No clamping happens here: a value outside Minimum..Maximum makes ProgressBar throw.
            bar.Value = value;
        }
    }
}
