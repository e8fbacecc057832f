namespace DYMO.Application.AllPlatforms.Interfaces
{
    /// <summary>
    /// Shows the busy cursor while a long operation runs.
    /// </summary>
    public interface IWaitCursor
    {
        void ShowWaitCursor();

        void HiedeWaitCursor();
    }
}
