namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// Priorities for IThreadHelper.StartThread, numbered as the system thread priorities.
    /// </summary>
    public static class ThreadPriority
    {
        public const int Background = (int)System.Threading.ThreadPriority.Lowest;
    }
}
