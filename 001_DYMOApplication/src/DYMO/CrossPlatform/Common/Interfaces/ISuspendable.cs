namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// An object that stops following changes while suspended and catches up on Resume.
    /// </summary>
    public interface ISuspendable
    {
        void Suspend();

        void Resume();
    }
}
