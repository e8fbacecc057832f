/*
 * Holds the usage figures of one print (user ID, label count, paper, driver, print action and
 * event category) together with the SendData flag and the application name.
 */
using DymoSDK.Enums;
using DYMO.CrossPlatform.Common.Helpers;

namespace DymoSDK.Model
{
    /// <summary>
    /// Usage data of one print, sent only when SendData is set.
    /// </summary>
    public class DYMOPrintAnalytics
    {
        public string UniqueUserID { get; set; }
        public bool SendData { get; set; }
        public int NumberOfLabelsPrinted { get; set; }
        public string PaperName { get; set; }
        public string PrinterDriverName { get; set; }
        public EPrintAction PrintAction { get; set; }
        public EEventCategory EventCategory { get; set; }
        /// <summary>
        /// AppName can only be changed through SetAppName; every other property is publicly
        /// settable.
        /// </summary>
        public string AppName { get; private set; }

        public void SetAppName(string appName)
        {
            AppName = appName;
        }
    }
}
