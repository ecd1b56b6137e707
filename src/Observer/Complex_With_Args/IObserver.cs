using System;

namespace GeneralSources.Observer.Complex_With_Args
{
    /// <summary>
    /// Interface of observer objects
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// will be called when the object should be updated
        /// </summary>
        void Update(Subject subject, object updateReason, Object[] args);
    }

    /// <summary>
    /// Matches Update with its args array, so Update can be run through Control.Invoke.
    /// </summary>
    internal delegate void UpdateGuiThread(Subject subject, object updateReason, object[] args);
}
