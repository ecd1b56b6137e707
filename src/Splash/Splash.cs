/*
 * Shows a borderless, topmost splash form on its own STA thread. The static ShowSplash overloads
 * put the image, the minimum time and the close mode in static fields, then start showMethod.
 * showMethod builds the form and handles its messages for at least minTime milliseconds while
 * holding syncStart. The overloads that take a delegate set CloseAfterMinTime, so the splash
 * closes by itself and the delegate runs on the splash thread. The others keep the splash open
 * until EndSplash signals through syncEnd. Before the splash closes, the other open forms are
 * brought to the front.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace GeneralSources.Splash
{
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();

            // The colour is read from the static field, so ShowSplash must set it before the
            // thread builds the form. Color.Empty leaves the designer's back colour and sets no
            // transparency key.
            if (TransparencyColor != Color.Empty)
            {
                TransparencyKey = TransparencyColor;
                this.BackColor = TransparencyColor;
            }
 
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        static Image MyBackgroundImage = null;
        static Thread splashThread = null;
        static EndSplashDelegate EndDelegate = null;
        static Color TransparencyColor = Color.Empty;
        static bool CloseAfterMinTime = false;
        public delegate void EndSplashDelegate();
        /// <summary>
        /// Each one-element array is both a lock object and a boxed flag. Element 0 records that a
        /// signal was given, so a Pulse sent before the other thread waits is not lost.
        /// </summary>
        static object[] syncEnd = new object[] { false };
        static object[] syncStart = new object[] { false };

        public static void ShowSplash(Image Background, int Time, EndSplashDelegate Delegate, Color transparencyColor)
        {
            Splash.CloseAfterMinTime = true;
            Splash.TransparencyColor = transparencyColor;
            EndDelegate = Delegate;
            MyBackgroundImage = Background;
            showing = true;
            splashThread = new Thread(showMethod);
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start(Time);
        }

        /// <summary>
        /// Does not assign TransparencyColor, so the value left by an earlier call is used.
        /// </summary>
        public static void ShowSplash(Image Background, int Time, EndSplashDelegate Delegate)
        {
            Splash.CloseAfterMinTime = true;
            EndDelegate = Delegate;
            MyBackgroundImage = Background;
            showing = true;
            splashThread = new Thread(showMethod);
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start(Time);
        }

        /// <summary>
        /// With no delegate, the splash stays up until EndSplash is called, and at least minTime
        /// milliseconds.
        /// </summary>
        public static void ShowSplash(Image Background, int minTime)
        {
            Splash.CloseAfterMinTime = false;
            EndDelegate = null;
            MyBackgroundImage = Background;
            showing = true;
            splashThread = new Thread(showMethod);
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start(minTime);
        }

        public static void ShowSplash(Image Background)
        {
            Splash.CloseAfterMinTime = false;
            EndDelegate = null;
            MyBackgroundImage = Background;
            showing = true;
            splashThread = new Thread(showMethod);
            splashThread.SetApartmentState(ApartmentState.STA);
            // Minimum display time of 3000 milliseconds.
            splashThread.Start(3000);
        }

        static Splash MySplash = null;
        static DateTime start;
        static int minTime;
        static bool showing = false;

        /// <summary>
        /// mintime is the boxed int passed to Thread.Start. MyBackgroundImage must not be null,
        /// since its Size sets the form's size.
        /// </summary>
        private static void showMethod(object mintime)
        {
            lock (syncStart)
            {
                showing = true;
                minTime = (int)mintime;
                start = DateTime.Now;
                MySplash = new Splash();
                MySplash.BackgroundImage = MyBackgroundImage;
                MySplash.Size = MyBackgroundImage.Size;
                // First lock release
                syncStart[0] = true;
                MySplash.Show();
                Application.DoEvents();
                // Handles the splash's messages for what remains, so it paints and answers. With
                // minTime 3000 and Show taking 200 ms, this goes on 2800 ms; if Show took longer
                // than minTime, it ends at once.
                int sw = (int)(DateTime.Now.Subtract(start).TotalMilliseconds);
                while (sw < minTime)
                {
                    Application.DoEvents();
                    Thread.Sleep(Math.Min(10, minTime - sw));
                    sw = (int)(DateTime.Now.Subtract(start).TotalMilliseconds);
                }

                // Second lock, for wake_up main thread
                System.Threading.Monitor.Pulse(syncStart);
                syncStart[0] = true;
            }


            if (CloseAfterMinTime)
            {
                // With only the splash open there is nothing to bring forward.
                System.Windows.Forms.FormCollection FC = Application.OpenForms;
                if (FC.Count > 1)
                {
                    List<System.Windows.Forms.Form> lf = new List<Form>();
                    foreach (Form f in FC)
                        lf.Add(f);

                    int length = lf.Count;
                    for (int i = 0; i < length; i++)
                    {
                        try
                        {
                            // BeginInvoke queues BringToFront on each form's own thread without
                            // waiting, as that thread may be waiting in EndSplash. It needs a
                            // created handle, hence the check.
                            if (!lf[i].Equals(MySplash) && lf[i].IsHandleCreated)
                                lf[i].BeginInvoke(new delegateVoid(lf[i].BringToFront));
                        }
                        catch (Exception e)
                        {
                            ;
                        }
                    }
                }

                MySplash.Close();
                if (EndDelegate != null)
                {
                    try
                    {
                        // Runs on the splash thread, not the thread that called ShowSplash;
                        // exceptions from it are ignored.
                        EndDelegate();
                    }
                    catch (Exception e)
                    {
                        ;
                    }
                    showing = false;
                    return;
                }
            }
            else
            {
                lock (syncEnd)
                {
                    // The flag catches a signal from EndSplash that arrived before this Wait; a
                    // Pulse with no waiter would otherwise be lost. The splash's messages are
                    // handled while it waits.
                    while (!((bool)syncEnd[0]))
                    {
                        System.Threading.Monitor.Wait(syncEnd, 10);
                        Application.DoEvents();
                    }
                    // Reset so that the next splash waits for a new EndSplash.
                    syncEnd[0] = false;
                    FormCollection FC = Application.OpenForms;
                    if (FC.Count > 1)
                    {
                        List<System.Windows.Forms.Form> lf = new List<Form>();
                        foreach (Form f in FC)
                            lf.Add(f);

                        int length = lf.Count;
                        for (int i = 0; i < length; i++)
                        {
                            try
                            {
                                // Queued, not waited for: the form's thread may be in EndSplash.
                                if (!lf[i].Equals(MySplash))
                                    lf[i].BeginInvoke(new delegateVoid(lf[i].BringToFront));
                            }
                            catch (Exception ex)
                            {
                                ; // The window can't be showed in this moment. Continue with another one
                            }
                        }
                    }
                    MySplash.Close();
                    showing = false;
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the splash has closed. Example: with minTime 3000 and a call at
        /// 1000 ms, it waits on syncStart until about 3000 ms, signals syncEnd, and returns from
        /// Join once the splash thread has closed the form, within about one 10 ms wait.
        /// </summary>
        public static void EndSplash()
        {
            lock (syncStart)
            {
                // With no splash showing, or in the mode where the splash closes by itself, this
                // returns at once without waiting.
                if ((!showing) || (CloseAfterMinTime))
                    return;
                // Wait for first lock
                if (!((bool)syncStart[0])) System.Threading.Monitor.Wait(syncStart);
                // Cleared so that a later EndSplash waits for the next splash to start.
                syncStart[0] = false;
            }

            lock (syncEnd)
            {
                // The flag is set before the Pulse, so showMethod sees the signal even if it is
                // not yet waiting.
                syncEnd[0] = true;
                System.Threading.Monitor.Pulse(syncEnd);
            }

            if (splashThread != null)
            {
                if (splashThread.IsAlive)
                {
                    splashThread.Join();
                }
            }

        }

        /// <summary>
        /// Parameterless delegate used to pass BringToFront to BeginInvoke.
        /// </summary>
        public delegate void delegateVoid();
    }
}
