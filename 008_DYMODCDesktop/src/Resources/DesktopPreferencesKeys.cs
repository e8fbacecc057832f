/*
 * String constants that name preference keys, one per setting, so code can refer to a key by its
 * constant instead of repeating the text.
 */
namespace DYMO.DCDesktop.Resources
{
    public static class DesktopPreferencesKeys
    {
        /// <summary>
        /// Being const, these values are copied into each referencing assembly at compile time.
        /// Changing one requires rebuilding its callers and changes the key text they use.
        /// </summary>
        public const string AutoCutter = "AutoCutter";
        public const string BackupLabel = "BackupLabel";
        public const string BothRollPrinters = "BothRollPrinters";
        public const string CachedWindowSizes = "CachedWindowSizes";
        public const string CheckForUpdates = "CheckForUpdates";
        public const string ContextHelp = "ContextHelp";
        public const string IsMainWindowMaximized = "IsMainWindowMaximized";
        public const string LastInstalledVersion = "LastInstalledVersion";
        public const string LastSavedLabelApplication = "LastSavedLabelApplication";
        public const string LastSavedPath = "LastSavedPath";
        public const string LastUpdateCheck = "LastUpdateCheck";
        public const string LayoutLocked = "LayoutLocked";
        public const string MainWindowLeft = "MainWindowLeft";
        public const string MainWindowHeight = "MainWindowHeight";
        public const string MainWindowTop = "MainWindowTop";
        public const string MainWindowWidth = "MainWindowWidth";
        public const string NumberOfRecentLabels = "NumberOfRecentLabels";
        public const string PrintSettings = "PrintSettings";
        /// <summary>
        /// Unlike the other keys, this text is upper case and differs in case from the constant's
        /// name, ScreenDpi.
        /// </summary>
        public const string ScreenDpi = "SCREENDPI";
        public const string ShowGuides = "ShowGuides";
        public const string ShowRulers = "ShowRulers";
        public const string UpgradeRequired = "UpgradeRequired";
    }
}
