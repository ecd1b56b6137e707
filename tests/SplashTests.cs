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
    /// Run with no other form open, as a program does at its start (see JOBS.md on Mono).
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

            // The overload without a delegate goes first: those with one switch the class to
            // closing by itself.
            Stopwatch watch = Stopwatch.StartNew();
            SplashForm.ShowSplash(image, 1000);
            Thread.Sleep(400);
            Assert.Equal(image.Size, Application.OpenForms.OfType<SplashForm>().Single().Size);
            Assert.Equal(Color.Red.ToArgb(), ScreenCentre().ToArgb());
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
    }
}
