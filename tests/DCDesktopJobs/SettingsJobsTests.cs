using System.Linq;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// The preferences window: each page saved and read back (the language, whose change the user
    /// is told of, in the screens tests), and cancel.
    /// </summary>
    public class SettingsJobsTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static IDesktopPreferenceService Preferences => DesignerHost.Service<IDesktopPreferenceService>();

        private static T Page<T>(SettingsWindowViewModel window) => window.SettingsCategories.OfType<T>().Single();

        [Fact]
        public void EachPreferencePageIsSavedAndReadBack()
        {
            var before = new SettingsWindowViewModel();
            try
            {
                var window = new SettingsWindowViewModel();
                var printing = Page<PrinterSettingsViewModel>(window);
                printing.NumCopies = 3;
                printing.Mirror = true;
                printing.PrintQuality = PrintSettingsLoc.PQBarcode;
                Page<RulersAndGuidesViewModel>(window).ShowGuides = false;
                Page<LockLabelLayoutViewModel>(window).Locked = true;
                var units = Page<UnitsOfMeasureViewModel>(window);
                bool metric = !units.IsMetric;
                units.IsMetric = metric;
                units.IsEnglish = !metric;
                Page<DisplayViewModel>(window).ScreenDPI = 72f;
                Page<DataAnalyticsViewModel>(window).AnalyticsEnabled = true;
                Page<CheckForUpdatesViewModel>(window).CheckForUpdatesEnabled = false;
                window.SaveCommand.Execute(null);

                var again = new SettingsWindowViewModel();
                Assert.Equal(3, Page<PrinterSettingsViewModel>(again).NumCopies);
                Assert.Equal(EDesktopPrintQuality.Barcode, Preferences.PrintSettings.PrintQuality);
                Assert.True(Page<PrinterSettingsViewModel>(again).Mirror);
                Assert.False(Page<RulersAndGuidesViewModel>(again).ShowGuides);
                Assert.True(Preferences.StartWithLayoutLocked);
                Assert.Equal(metric, Page<UnitsOfMeasureViewModel>(again).IsMetric);
                Assert.Equal(72f, Page<DisplayViewModel>(again).ScreenDPI);
                Assert.True(Page<DataAnalyticsViewModel>(again).AnalyticsEnabled);
                Assert.False(Preferences.CheckForUpdates);
            }
            finally
            {
                before.SaveCommand.Execute(null);
            }
        }

        [Fact]
        public void TheDefaultScreenResolutionIsSavedAsNoChoice()
        {
            var window = new SettingsWindowViewModel();
            Page<DisplayViewModel>(window).ScreenDPI = new Resolution().DPI;
            window.SaveCommand.Execute(null);

            Assert.Equal(0f, Preferences.ScreenDPI);
        }

        [Fact]
        public void CancelKeepsTheSavedPreferences()
        {
            bool rulers = Preferences.ShowRulers;
            var window = new SettingsWindowViewModel();
            Page<RulersAndGuidesViewModel>(window).ShowRulers = !rulers;
            window.CancelCommand.Execute(null);
            window.SaveCommand.Execute(null);

            Assert.Equal(rulers, Preferences.ShowRulers);
        }
    }
}
