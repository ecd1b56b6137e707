using System;

namespace GeneralSources.Observer.Complex
{
    /// <summary>
    /// Interface for all node objects
    /// </summary>
    public interface IMemberSubject
    {
        /// <summary>
        /// Register observer
        /// </summary>
        /// <param name="observer">Observer</param>
        void AddObserver(IObserver observer);

        /// <summary>
        /// Unregister observer
        /// </summary>
        /// <param name="observer">Observer</param>
        void RemoveObserver(IObserver observer);
    }
}
