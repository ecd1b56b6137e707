using System;

namespace GeneralSources.Observer.Complex
{
    /// <summary>
    /// Interface of observer objects
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// will be called when the object should be updated
        /// </summary>
        void Update(Subject subject, object updateReason);
    }

    /// <summary>
    /// Matches Update so it can be passed to Control.Invoke for GUI observers.
    /// </summary>
    internal delegate void UpdateGuiThread(Subject subject, object updateReason);
}
