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
    /// The preferences window: the default screen resolution saved as no choice (each page saved,
    /// read back and cancelled, and the language, are in the screens tests).
    /// </summary>
    public class SettingsJobsTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static IDesktopPreferenceService Preferences => DesignerHost.Service<IDesktopPreferenceService>();

        private static T Page<T>(SettingsWindowViewModel window) => window.SettingsCategories.OfType<T>().Single();

        [Fact]
        public void TheDefaultScreenResolutionIsSavedAsNoChoice()
        {
            var window = new SettingsWindowViewModel();
            Page<DisplayViewModel>(window).ScreenDPI = new Resolution().DPI;
            window.SaveCommand.Execute(null);

            Assert.Equal(0f, Preferences.ScreenDPI);
        }
    }
}
