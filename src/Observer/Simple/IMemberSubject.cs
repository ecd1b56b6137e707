using System;

namespace GeneralSources.Observer.Simple
{
    /// <summary>
    /// Registration contract for the Simple observers, whose Update receives only the subject.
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
