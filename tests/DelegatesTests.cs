/*
 * Checks that the delegates of DelegateImplementations, passed to Control.Invoke from a worker
 * thread, set a label's text, a button's Enabled and Visible, and a progress bar's value, all on
 * the thread that owns the controls.
 */
using System.Threading;
using System.Windows.Forms;
using GeneralSources.Delegates;
using Xunit;

namespace GeneralSources.Tests
{
    public class DelegatesTests
    {
        [Fact]
        public void WorkerThreadChangesControlsOnTheirOwnThread()
        {
            Label label = new Label();
            Button button = new Button();
            ProgressBar bar = new ProgressBar();
            using (Form form = Gui.Show(label, button, bar))
            {
                int changedOn = -1;
                // Records the thread that raises TextChanged, to prove the text was set on this
                // thread and not on the worker.
                label.TextChanged += (s, e) => changedOn = Thread.CurrentThread.ManagedThreadId;

                // RunAside handles messages here while the worker waits in each Invoke; otherwise
                // each Invoke would wait forever.
                Gui.RunAside(() =>
                {
                    label.Invoke(new DelegateSetLabelText(DelegateImplementations.SetLabelText), label, "from worker");
                    button.Invoke(new DelegateSetControlEnabled(DelegateImplementations.SetControlEnabled), button, false);
                    button.Invoke(new DelegateSetControlVisible(DelegateImplementations.SetControlVisible), button, false);
                    bar.Invoke(new DelegateSetProgressBarValue(DelegateImplementations.SetProgressBarValue), bar, 40);
                });

                Assert.Equal("from worker", label.Text);
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, changedOn);
                Assert.False(button.Enabled);
                Assert.False(button.Visible);
                Assert.Equal(40, bar.Value);
            }
        }
    }
}
