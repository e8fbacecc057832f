using System;

namespace DYMO.CrossPlatform.Common.Helpers
{
    /// <summary>
    /// Tells the commands to ask again whether they can run.
    /// </summary>
    public class DYMOCommandManager
    {
        public static DYMOCommandManager Instance { get; } = new DYMOCommandManager();

        private DYMOCommandManager()
        {
        }

        /// <summary>
        /// Raised by InvalidateRequerySuggested; commands raise their CanExecuteChanged on it.
        /// </summary>
        public event EventHandler RequerySuggested;

        public void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(this, EventArgs.Empty);
        }
    }
}
