using System;
using System.Collections;
using System.Collections.Generic;

using log4net;
using GeneralSources.Logging;
using System.Windows.Forms;

namespace GeneralSources.Observer.Complex
{
    /// <summary>
    /// Registrations and removals are queued and only applied at the start of the next
    /// UpdateObservers call, so an observer may add or remove observers during its Update.
    /// </summary>
    public class Subject
    {
        private ILog log;

        /// <summary>
        /// Contains all observers
        /// </summary>
        private ArrayList MyObservers;

        /// <summary>
        /// Temp field to have thread-safe Notify
        /// Contains the observers to add on next Notify call
        /// </summary>
        private ArrayList ObserversToAdd;
        /// <summary>
        /// Temp field to have thread-safe Notify
        /// Contains the observers to remove on next Notify call
        /// </summary>
        private ArrayList ObserversToRemove;

        /// <summary>
        /// Number of observers
        /// </summary>
        public int CountObservers { get { return MyObservers.Count; } }

        /// <summary>
        /// wird aufgerufen, wenn ein Beoachter bei der Aktualisierung einen Fehler wirft
        /// </summary>
        /// <param name="observer"></param>
        public virtual void OnUpdateError(IObserver observer, Exception e)
        {
        }

        private object lockUpdate = new object();
        public Subject()
        {
            LoggerConfig.configLogger();

            MyObservers = new ArrayList();
            ObserversToAdd = new ArrayList();
            ObserversToRemove = new ArrayList();

            log = LogManager.GetLogger(typeof(Subject));
        }

        /// <summary>
        /// Add observer
        /// Thread-safe call
        /// </summary>
        /// <param name="observer">Observer</param>
        public void AddObserver(IObserver observer)
        {
            // The ObserversToAdd lock guards both pending lists; RemoveObserver takes the same
            // lock. Adding the same observer twice before a notify queues it once.
            lock (ObserversToAdd)
            {
                if (!ObserversToAdd.Contains(observer))
                    ObserversToAdd.Add(observer);
            }
        }

        /// <summary>
        /// remove observer
        /// Thread-safe call
        /// </summary>
        /// <param name="observer">Observer</param>
        public void RemoveObserver(IObserver observer)
        {
            lock (ObserversToAdd)
            {
                if (!ObserversToRemove.Contains(observer))
                    ObserversToRemove.Add(observer);
            }
        }

        /// <summary>
        /// Informing all observers in list
        /// Thread-safe if only one active subject affects the dataset
        /// </summary>
        public void UpdateObservers(object reason)
        {
            ArrayList temp;
            // This round's errors alone: rounds on two threads each report their own.
            Dictionary<object, Exception> UpdateErrors = new Dictionary<object, Exception>();
            //all actions thread - safe
            lock (lockUpdate)
            {
                lock (ObserversToAdd)
                {
                    // An observer that is registered and queued for both removal and adding stays
                    // registered, moves to the end of the notification order, and its pending
                    // removal is dropped.
                    foreach (IObserver observer in ObserversToAdd)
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
                    foreach (IObserver observer in ObserversToRemove)
                        if (MyObservers.Contains(observer))
                        {
                            MyObservers.Remove(observer);
                        }
                    ObserversToRemove.Clear();
                    ObserversToAdd.Clear();
                }

                // Observers are notified from a copy outside lockUpdate, so a slow Update does not
                // hold the lock; changes queued meanwhile apply on the next call.
                temp = (ArrayList)MyObservers.Clone();
            }
            foreach (IObserver observer in temp)
            {
                try
                {
                    // GUI observers are cast to Control and updated through Invoke, which blocks
                    // until Update returns on the control's thread; a control without a handle or
                    // already disposed is skipped silently.
                    if (observer is IGuiObserver)
                    {
                        if (((Control)observer).IsHandleCreated && !((Control)observer).IsDisposed)     //To Find Errors easier
                            ((Control)observer).Invoke(new UpdateGuiThread(observer.Update), new object[] { this, reason });
                    }
                    else
                        observer.Update(this, reason);
                }
                catch (Exception e)
                {
                    log.Error("Error updating observers: " + e.Message + ", " + e.StackTrace);
                    // Errors are collected so every observer is tried; OnUpdateError runs for each
                    // failure only after all observers were notified.
                    UpdateErrors.Add(observer, e);
                }
            }
            foreach (IObserver observer in UpdateErrors.Keys)
            {
                OnUpdateError(observer, UpdateErrors[observer]);
            }
        }
    }
}
