/*
 * Desktop preference contract that extends the shared preference, printer and consumable
 * preference interfaces. It adds settings for saving, printing, language, layout, main window
 * placement, rulers and guides, update checks and version tracking. Most members are plain get/set
 * properties, while SaveLocal is asynchronous.
 */
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.Interfaces
{
    public interface IDesktopPreferenceService : IPreferenceService, IPrinterServicePreferences, IConsumableServicePreferences, IDYMOService
    {
        string LastSavedLabelApplication { get; set; }

        string LastSavedPath { get; set; }

        bool ContextHelp { get; set; }

        bool AutoCutter { get; set; }

        PrintSettings PrintSettings { get; set; }

        int NumberOfRecentLabels { get; set; }

        List<CultureInfo> GetLanguages();

        string Language { get; set; }

        bool StartWithLayoutLocked { get; set; }

        double MainWindowWidth { get; set; }

        double MainWindowHeight { get; set; }

        bool IsMainWindowMaximized { get; set; }

        double MainWindowLeft { get; set; }

        double MainWindowTop { get; set; }

        bool ShowRulers { get; set; }

        float ScreenDPI { get; set; }

        bool ShowGuides { get; set; }

        /// <summary>
        /// AssemblyVersion has no setter and changes only through SetAssemblyVersion.
        /// LastInstalledVersion is a plain property.
        /// </summary>
        Version AssemblyVersion { get; }

        Version LastInstalledVersion { get; set; }

        /// <summary>
        /// The property has no setter; printer names are added and removed through the two methods
        /// below.
        /// </summary>
        List<string> BothRollPrinters { get; }

        void AddBothRollPrinter(string printerName);

        void RemoveBothRollPrinter(string printerName);

        void SetAssemblyVersion(Version version);

        /// <summary>
        /// Window sizes are read and stored per BaseViewModel, the content shown in the window.
        /// </summary>
        DYMOSize GetSizeForWindow(BaseViewModel windowContent);

        void SetSizeForWindow(BaseViewModel windowContent, DYMOSize size);

        string BackupLabel { get; set; }

        bool CheckForUpdates { get; set; }

        DateTime LastUpdateCheck { get; set; }

        Task SaveLocal();
    }
}
