/*
 * Checks the three observer subjects. Adds and removes are queued and only take effect at the next
 * UpdateObservers. An observer that throws is passed to OnUpdateError, and the observers after it
 * still run. A GUI observer updated from a worker thread gets the subject, plus the reason and
 * arguments where the subject has them, on the thread that owns it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Complex = GeneralSources.Observer.Complex;
using Simple = GeneralSources.Observer.Simple;
using WithArgs = GeneralSources.Observer.Complex_With_Args;

namespace GeneralSources.Tests
{
    /// <summary>
    /// The shared rules (queued adds and removes, failing observers) are taken once, through the
    /// Simple subject; each form is taken through a GUI observer.
    /// </summary>
    [Collection("log4net")]
    public class ObserverTests
    {
        class Counter : Simple.IObserver
        {
            /// <summary>
            /// When set, Update throws after counting, to drive the subject's error path.
            /// </summary>
            public bool Fails;
            public int Updates;
            public Simple.Subject Subject;
            public void Update(Simple.Subject subject)
            {
                Updates++;
                // Kept so a test can check that the subject passes itself.
                Subject = subject;
                if (Fails) throw new InvalidOperationException("observer failed");
            }
        }

        /// <summary>
        /// Records each observer the subject reports as failed, so the test can count the reports.
        /// </summary>
        class RecordingSubject : Simple.Subject
        {
            public List<Simple.IObserver> Errors = new List<Simple.IObserver>();
            public override void OnUpdateError(Simple.IObserver observer, Exception e) { Errors.Add(observer); }
        }

        /// <summary>A label that records what it was updated with and on which thread.</summary>
        class GuiLabel : Label, Simple.IGuiObserver, Complex.IGuiObserver, WithArgs.IGuiObserver
        {
            public object[] Got;
            public int UpdatedOn = -1;

            /// <summary>
            /// Stores what arrived together with the thread it arrived on.
            /// </summary>
            void Record(params object[] got)
            {
                Got = got;
                UpdatedOn = Thread.CurrentThread.ManagedThreadId;
            }

            public void Update(Simple.Subject subject) { Record(subject); }
            public void Update(Complex.Subject subject, object updateReason) { Record(subject, updateReason); }
            public void Update(WithArgs.Subject subject, object updateReason, object[] args) { Record(subject, updateReason, args); }
        }

        /// <summary>Runs the update on a worker thread while the label's form handles messages here.</summary>
        static GuiLabel UpdateFromWorker(Func<GuiLabel, ThreadStart> update)
        {
            GuiLabel label = new GuiLabel();
            // By the time the form is disposed, every update has run: RunAside waits for the
            // worker, and each Invoke waits until the UI thread has run the update.
            using (Form form = Gui.Show(label))
                Gui.RunAside(update(label));
            // The update must have run on this thread, the one that owns the label, not on the
            // worker.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, label.UpdatedOn);
            return label;
        }

        [Fact]
        public void AddsAndRemovesApplyOnTheNextUpdate()
        {
            Simple.Subject subject = new Simple.Subject();
            Counter counter = new Counter();
            subject.AddObserver(counter);
            // The same observer is added twice but gets only one update, and it is not counted
            // until the first UpdateObservers applies the queued add.
            subject.AddObserver(counter);
            Assert.Equal(0, subject.CountObservers);
            subject.UpdateObservers();
            Assert.Equal(1, counter.Updates);
            Assert.Same(subject, counter.Subject);

            subject.RemoveObserver(counter);
            // The removal is only queued, so the observer is still counted.
            Assert.Equal(1, subject.CountObservers);
            subject.UpdateObservers();
            // The queued removal is applied before notifying, so Updates stays at 1 and the count
            // drops to 0.
            Assert.Equal(1, counter.Updates);
            Assert.Equal(0, subject.CountObservers);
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
            // The failing observer was added first, yet the second and third still got their
            // update.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { failing.Updates, second.Updates, third.Updates });
            // Only the failing observer is reported, and only once.
            Assert.Equal(new[] { failing }, subject.Errors);
        }

        [Fact]
        public void SimpleGuiObserverIsUpdatedOnItsOwnThread()
        {
            Simple.Subject subject = new Simple.Subject();
            // The subject's UpdateObservers method group serves directly as the worker's
            // ThreadStart.
            GuiLabel label = UpdateFromWorker(l => { subject.AddObserver(l); return subject.UpdateObservers; });
            Assert.Equal(new object[] { subject }, label.Got);
        }

        [Fact]
        public void ComplexGuiObserverGetsTheReasonOnItsOwnThread()
        {
            Complex.Subject subject = new Complex.Subject();
            // The reason "saved" must reach the observer next to the subject.
            GuiLabel label = UpdateFromWorker(l => { subject.AddObserver(l); return () => subject.UpdateObservers("saved"); });
            Assert.Equal(new object[] { subject, "saved" }, label.Got);
        }

        [Fact]
        public void ComplexWithArgsGuiObserverGetsReasonAndArgsOnItsOwnThread()
        {
            WithArgs.Subject subject = new WithArgs.Subject();
            object[] args = { 1, "two" };
            GuiLabel label = UpdateFromWorker(l => { subject.AddObserver(l); return () => subject.UpdateObservers("saved", args); });
            // Subject, reason and argument array reach the observer in this order.
            Assert.Equal(new object[] { subject, "saved", args }, label.Got);
        }
    }
}
