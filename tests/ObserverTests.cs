using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Simple = GeneralSources.Observer.Simple;

namespace GeneralSources.Tests
{
    public class ObserverTests
    {
        class GuiLabel : Label, Simple.IGuiObserver
        {
            public int UpdatedOn = -1;
            public void Update(Simple.Subject subject) { UpdatedOn = Thread.CurrentThread.ManagedThreadId; }
        }

        class Counter : Simple.IObserver
        {
            public bool Fails;
            public int Updates;
            public void Update(Simple.Subject subject)
            {
                Updates++;
                if (Fails) throw new InvalidOperationException("observer failed");
            }
        }

        class RecordingSubject : Simple.Subject
        {
            public List<Simple.IObserver> Errors = new List<Simple.IObserver>();
            public override void OnUpdateError(Simple.IObserver observer, Exception e) { Errors.Add(observer); }
        }

        [Fact]
        public void GuiObserverIsUpdatedOnItsOwnThread()
        {
            GuiLabel label = new GuiLabel();
            using (Form form = Gui.Show(label))
            {
                Simple.Subject subject = new Simple.Subject();
                subject.AddObserver(label);
                Gui.RunAside(subject.UpdateObservers);
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, label.UpdatedOn);
            }
        }

        [Fact]
        public void FailingObserverIsReportedOnceAndTheOthersStillRun()
        {
            Counter failing = new Counter { Fails = true }, second = new Counter(), third = new Counter();
            RecordingSubject subject = new RecordingSubject();
            subject.AddObserver(failing);
            subject.AddObserver(second);
            subject.AddObserver(third);
            subject.UpdateObservers();
            Assert.Equal(new[] { 1, 1, 1 }, new[] { failing.Updates, second.Updates, third.Updates });
            Assert.Equal(new[] { failing }, subject.Errors);
        }
    }
}
