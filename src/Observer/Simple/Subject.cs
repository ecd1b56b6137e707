using System;
using System.Collections;
using System.Collections.Generic;
using GeneralSources.Logging;
using log4net;
using System.Windows.Forms;

namespace GeneralSources.Observer.Simple
{
    /// Sujeito do padrao de projeto Observer
    public class Subject
    {
        private ILog log;
        private ArrayList MyObservers;
        private ArrayList ObserversToAdd;
        private ArrayList ObserversToRemove;

        public int CountObservers
        {
            // Counts only applied observers. Pending adds and removes are not reflected until
            // UpdateObservers runs.
            get{ return MyObservers.Count; } 
        }

        /// Notifica ao sujeito que algum erro ocorreu enquanto ocorria a 
        /// notificacao.
        public virtual void OnUpdateError(IObserver observer, Exception e)
        {}

        private Object lockUpdate = new Object();

        public Subject()
        {
            LoggerConfig.configLogger();
            MyObservers = new ArrayList();
            ObserversToAdd = new ArrayList();
            ObserversToRemove = new ArrayList();
            log = LogManager.GetLogger(typeof(Subject));
        }

        /// Adiciona o observador para recear as notificacoes quando ocorrer 
        /// alteracoes no sujeito.
        /// @param    observer    Observador.
        public void AddObserver(IObserver observer)
        {
            lock (ObserversToAdd)
            {
                if (!ObserversToAdd.Contains(observer))
                    ObserversToAdd.Add(observer);
            }
        }

        /// Remove o observador, que nao quer mais receber as notificacoes.
        /// @param    observer    Observador.
        public void RemoveObserver(IObserver observer)
        {
            // This locks the same object as AddObserver, so both pending lists are merged as one
            // consistent set.
            lock (ObserversToAdd)
            {
                if (!ObserversToRemove.Contains(observer))
                    ObserversToRemove.Add(observer);
            }
        }

        /// Notifica todos os observadores inscritos sobre as alteracoes.
        public void UpdateObservers()
        {
            // IMPORTANTE: Todos os observadores devem ser notificados antes de retornar, para que as 
            // alteracoes sejam realmente efetivadas.
            ArrayList myObserversCopy;
            // Erros ocorridos ao notificar um observador, in this round alone: rounds on two
            // threads each report their own.
            Dictionary<Object, Exception> UpdateErrors= 
                new Dictionary<Object, Exception>();
            // Rounds from different threads merge and take their snapshot one at a time.
            lock (lockUpdate)
            {
                lock (ObserversToAdd)
                {
                    foreach (IObserver observer in ObserversToAdd)
                    {
                        // An observer that is subscribed and has both an add and a remove pending
                        // stays subscribed: the remove is dropped and the observer moves to the
                        // end of the notification order. One not yet subscribed with both pending
                        // is added here and removed by the next loop.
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

                // Copia da lista de observadores, caso aconteca o add ou remove de algum
                // observador durante o update
                // The snapshot lets notification run outside the locks. Adds and removes made
                // during notification stay pending until the next round.
                myObserversCopy = (ArrayList)MyObservers.Clone(); 
            }
            foreach (IObserver observer in myObserversCopy)
            {
                try
                {
                    if (observer is IGuiObserver)
                    {
                        // Every IGuiObserver is cast to Control, so it must be one. Controls
                        // without a handle or already disposed are skipped without an error.
                        // Invoke blocks until Update finishes on the control's thread, so every
                        // observer has run before this method returns.
                        if (((Control)observer).IsHandleCreated 
                            && !((Control)observer).IsDisposed)
                            ((Control)observer).Invoke(
                                new UpdateGuiThread(observer.Update), new object[] {this});
                    }
                    else
                        observer.Update(this);
                }
                catch (Exception e)
                {
                    log.Error("Error updating observers: " 
                        + e.Message + ", " + e.StackTrace);
                    // Failures are logged and collected so that one failing observer does not stop
                    // the rest from being notified.
                    UpdateErrors.Add(observer, e);
                }
            }
            foreach( IObserver o in UpdateErrors.Keys)
            {
                OnUpdateError(o, UpdateErrors[o]);
            }
        }
    }
}
