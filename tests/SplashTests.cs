using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using SplashForm = GeneralSources.Splash.Splash;

namespace GeneralSources.Tests
{
    /// <summary>
    /// Each test closes every form it opens, so the next splash starts with none but its own.
    /// </summary>
    public class SplashTests
    {
        static Color ScreenCentre()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            using (Bitmap shot = new Bitmap(screen.Width, screen.Height))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(0, 0, 0, 0, shot.Size);
                return shot.GetPixel(screen.Width / 2, screen.Height / 2);
            }
        }

        [Fact]
        public void SplashShowsItsImageForTheMinimumTimeAndCloses()
        {
            Bitmap image = new Bitmap(200, 100);
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(Color.Red);

            Stopwatch watch = Stopwatch.StartNew();
            SplashForm.ShowSplash(image, 1000);
            Thread.Sleep(400);
            SplashForm splash = Application.OpenForms.OfType<SplashForm>().Single();
            // Its thread handles its messages, within the minimum time and after it.
            Assert.True(splash.BeginInvoke(new MethodInvoker(() => { })).AsyncWaitHandle.WaitOne(300));
            Assert.Equal(image.Size, splash.Size);
            Assert.Equal(Color.Red.ToArgb(), ScreenCentre().ToArgb());
            Thread.Sleep(600);
            Assert.True(splash.BeginInvoke(new MethodInvoker(() => { })).AsyncWaitHandle.WaitOne(300));
            SplashForm.EndSplash();
            Assert.True(watch.ElapsedMilliseconds >= 1000);
            Assert.Empty(Application.OpenForms.OfType<SplashForm>());

            // Ended at once, before the splash thread runs: it still waits out the minimum time.
            watch.Restart();
            SplashForm.ShowSplash(image, 300);
            SplashForm.EndSplash();
            Assert.True(watch.ElapsedMilliseconds >= 300);
            Assert.Empty(Application.OpenForms.OfType<SplashForm>());

            ManualResetEvent called = new ManualResetEvent(false);
            watch.Restart();
            SplashForm.ShowSplash(image, 500, () => called.Set());
            Assert.True(called.WaitOne(5000));
            Assert.True(watch.ElapsedMilliseconds >= 500);
            Assert.Empty(Application.OpenForms.OfType<SplashForm>());
        }

        [Fact]
        public void SplashEndsFromTheThreadOfAnOpenForm()
        {
            Bitmap image = new Bitmap(200, 100);
            ManualResetEvent ended = new ManualResetEvent(false);
            // On a thread of its own, so that a hang fails the test instead of stopping the run.
            Thread program = new Thread(() =>
            {
                using (Form main = new Form())
                {
                    main.Show();
                    Application.DoEvents();
                    SplashForm.ShowSplash(image, 300);
                    SplashForm.EndSplash();
                    ended.Set();
                    Application.DoEvents();
                }
            }) { IsBackground = true };
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            Assert.True(ended.WaitOne(5000));
            program.Join();
            Assert.Empty(Application.OpenForms.OfType<SplashForm>());
        }
    }
}
