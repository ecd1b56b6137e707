using System;

namespace GeneralSources.Observer.Simple
{
    /// <summary>
    /// Interface of observer objecs
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// will be called when the object should be updated
        /// </summary>
        void Update(Subject subject);
    }

    /// <summary>
    /// Matches Update, for running it on a control's thread.
    /// </summary>
    internal delegate void UpdateGuiThread(Subject subject);
}
