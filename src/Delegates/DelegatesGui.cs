/*
 * Delegate types whose signatures match the setters in DelegateImplementations, plus a
 * parameterless form and a single-bool form, so those calls can be passed around as values.
 */
using System.Windows.Forms;

namespace GeneralSources.Delegates
{
    /// <summary>
    /// Each setter delegate takes the target first and the new value second.
    /// </summary>
    public delegate void DelegateSetLabelText(Label lb, string text);
    public delegate void DelegateSetControlEnabled(Control control, bool enabled);
    public delegate void DelegateSetToolStripItemEnabled(ToolStripItem control, bool enabled);
    public delegate void DelegateSetControlText(Control control, string text);
    public delegate void DelegateSetControlVisible(Control control, bool visible);
    public delegate void DelegateSetButtonText(Button button, string text);
    public delegate void DelegateSetProgressBarValue(ProgressBar bar, int value);
    public delegate void DelegateVoid();
    public delegate void DelegateBool(bool boolean);
}
