using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GeneralSources.Tests
{
    public class ObserverTests
    {
        class GuiLabel : Label, Observer.Simple.IGuiObserver
        {
            public int UpdatedOn = -1;
            public void Update(Observer.Simple.Subject subject) { UpdatedOn = Thread.CurrentThread.ManagedThreadId; }
        }

        [Fact]
        public void GuiObserverIsUpdatedOnItsOwnThread()
        {
            GuiLabel label = new GuiLabel();
            using (Form form = Gui.Show(label))
            {
                Observer.Simple.Subject subject = new Observer.Simple.Subject();
                subject.AddObserver(label);
                Gui.RunAside(subject.UpdateObservers);
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, label.UpdatedOn);
            }
        }
    }
}
