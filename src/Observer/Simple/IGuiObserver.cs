namespace GeneralSources.Observer.Simple
{
    /// <summary>
    /// Marks an observer that is a Control: UpdateObservers runs its Update on the control's own
    /// thread through Invoke.
    /// </summary>
    public interface IGuiObserver : IObserver
    {
    }
}
