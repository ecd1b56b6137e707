/*
 * Keeps a list of observers and notifies them on UpdateObservers. AddObserver and RemoveObserver
 * only queue requests. Each round applies the queues under a lock and then notifies a copy of the
 * list outside it, so a change made during notification takes effect in the next round. Observers
 * implementing IGuiObserver are called through Control.Invoke on their UI thread. Exceptions are
 * logged and collected, then handed to OnUpdateError one by one after every observer has been
 * tried.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using log4net;
using GeneralSources.Logging;
using System.Windows.Forms;

namespace GeneralSources.Observer.Complex_With_Args
{
    public class Subject
    {
        private ILog log;
        /// <summary>
        /// Empty hook, called after a round once for each observer whose Update threw.
        /// </summary>
        public virtual void OnUpdateError(IObserver observer, Exception e)
        {

        }
        /// <summary>
        /// A list of all attached observers.
        /// </summary>
        private ArrayList MyObservers;
        public Subject()
        {
            // Logging is configured before the logger is fetched, once for each new instance.
            LoggerConfig.configLogger();
            MyObservers = new ArrayList();
            ObserversToAdd = new ArrayList();
            ObserversToRemove = new ArrayList();
            log = LogManager.GetLogger(typeof(Subject));
        }
      
        private object lockUpdate = new object();
        private ArrayList ObserversToAdd;
        private ArrayList ObserversToRemove;

        /// <summary>
        /// Counts attached observers only; queued requests count from the next update round on.
        /// </summary>
        public int CountObservers
        {
            get { return MyObservers.Count; }
        }

        /// <summary>
        /// Attaches an observer to this subject if it is not yet attached.
        /// </summary>
        /// <param name="observer">The observer to attach.</param>
        public void AddObserver(IObserver observer)
        {
            lock (ObserversToAdd) 
                {
                    if (!ObserversToAdd.Contains(observer))
                        ObserversToAdd.Add(observer);
                }
        }
      
        public void RemoveObserver(IObserver observer)
        {
            // Both queues share the ObserversToAdd lock, so a round drains them as one consistent
            // pair.
            lock (ObserversToAdd)
            {
                if (!ObserversToRemove.Contains(observer))
                    ObserversToRemove.Add(observer);
            }
        }

        public  void UpdateObservers(object reason, object[] args)
        {
            ArrayList list;
            // This round's errors alone: rounds on two threads each report their own.
            Dictionary<Object, Exception> UpdateErrors = new Dictionary<Object,Exception>();

        
            // lockUpdate serialises concurrent rounds while they apply the queues and take their
            // copies.
            lock (lockUpdate)
            {
                lock (ObserversToAdd)
                {
                    foreach (IObserver observer in ObserversToAdd)
                    {
                        // An attached observer that is queued for removal and re-added keeps its
                        // place in the list but moves to its end: with A and B attached, Remove(A)
                        // then Add(A) gives the order B, A.
                        if (MyObservers.Contains(observer) && ObserversToRemove.Contains(observer))
                        {
                            ObserversToRemove.Remove(observer);
                            MyObservers.Remove(observer);
                            MyObservers.Add(observer);
                        }
                        else if (!MyObservers.Contains(observer))
                        {
                            MyObservers.Add(observer);
                        }
                    }
                    // An observer that was not attached but is queued both ways is added above and
                    // removed again here, so it ends up detached.
                    foreach (IObserver observer in ObserversToRemove)
                    {
                        if (MyObservers.Contains(observer))
                        {
                            MyObservers.Remove(observer);
                        }
                    }

                    ObserversToRemove.Clear();
                    ObserversToAdd.Clear();
                }

                //Clone ArrayList to avoid concurrent modification while updating
                // Notification runs on this copy outside the lock, so observers can add or remove
                // during Update.
                list = (ArrayList)MyObservers.Clone();
            }
            foreach (IObserver observer in list)
            {
                try
                {
                    // An IGuiObserver must be a Control; otherwise the cast throws and is recorded
                    // as that observer's error. One without a handle or already disposed is
                    // skipped without error. Invoke blocks until its Update has run on the UI
                    // thread.
                    if (observer is IGuiObserver)
                    {
                        if (((Control)observer).IsHandleCreated && !((Control)observer).IsDisposed)
                            ((Control)observer).Invoke(new UpdateGuiThread(observer.Update), this, reason, args);
                    }
                    else
                        observer.Update(this, reason, args);
                }
                catch (Exception e)
                {
                    log.Error("Error updating observers: " + e.Message + ", " + e.StackTrace);
                    UpdateErrors.Add(observer, e);
                }
            }
            foreach (IObserver observerError in UpdateErrors.Keys)
            {
                OnUpdateError(observerError, UpdateErrors[observerError]);
            }
        }


    }
}
