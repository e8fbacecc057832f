/*
 * Drives the designer's settings page and a message box through menus, outlets and clicks, with
 * every UI read or change run on the main thread through DesignerApp.OnMain. Shown looks one level
 * down, into a controller's single ViewSwapController, so it finds the settings page under the
 * main controller and the units page under the settings page. The preference test changes a
 * process-wide preference, so it restores the starting value in finally for the tests that follow.
 */
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The settings page with its category pages, and the message boxes.</summary>
    public class SettingsScreensTests
    {
        /// <summary>The page that a controller's view swap child shows.</summary>
        static NSViewController Shown(NSViewController controller) =>
            controller.ChildViewControllers.OfType<ViewSwapController>().Single().CurrentViewController;

        [Fact]
        public void PreferencesOpenTheSettingsWhoseUnitsPageIsBoundAndSavedToThePreference()
        {
            var app = DesignerApp.Instance;
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            // The starting value is kept so the finally block can put it back whatever fails in
            // between.
            var before = preferences.CurrentMeasurementType;
            try
            {
                // Starting from English makes the later switch to Metric a real change for Save to
                // store.
                DesignerApp.OnMain(() => preferences.CurrentMeasurementType = EMeasurementType.English);
                DesignerApp.ChooseMenuItem("_preferencesMenuItem");
                // The cast throws unless the view swap now shows a SettingsViewController, and
                // Single in Shown throws unless there is exactly one swap child.
                var settings = DesignerApp.OnMain(() => (SettingsViewController)Shown(app.Main));
                Assert.Same(app.Main.ViewModel.SettingsWindowViewModel, settings.ViewModel);

                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(settings, "UnitsOfMeasureButton").PerformClick(null));
                var page = DesignerApp.OnMain(() => (UnitOfMeasureSettingsViewController)Shown(settings));
                Assert.Same(settings.ViewModel.SelectedViewModel, page.ViewModel);
                var metric = DesignerApp.Outlet<DYMORadioButton>(page, "_metricRadioButton");
                var english = DesignerApp.Outlet<DYMORadioButton>(page, "_englishRadioButton");

                // Setting the view model rather than clicking checks the binding from model to
                // buttons: English on, metric off.
                DesignerApp.OnMain(() => page.ViewModel.IsEnglish = true);
                Assert.Equal((NSCellStateValue.On, NSCellStateValue.Off), (english.State, metric.State));

                // The click checks the other direction, from button to model, and the radio pair
                // turns English off.
                DesignerApp.OnMain(() => metric.PerformClick(null));
                Assert.True(page.ViewModel.IsMetric);
                Assert.Equal(NSCellStateValue.Off, english.State);

                // Save writes the page's choice to the preference service and leaves settings,
                // making the label design view model active again.
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(settings, "SaveButton").PerformClick(null));
                Assert.Equal(EMeasurementType.Metric, preferences.CurrentMeasurementType);
                Assert.Same(app.Main.ViewModel.LabelDesignVM, app.Main.ViewModel.ActiveViewModel);

                // Opened again, the page is bound to the new settings, whose Cancel closes them.
                DesignerApp.ChooseMenuItem("_preferencesMenuItem");
                settings = DesignerApp.OnMain(() => (SettingsViewController)Shown(app.Main));
                Assert.Same(app.Main.ViewModel.SettingsWindowViewModel, settings.ViewModel);
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(settings, "DoneButton").PerformClick(null));
                Assert.Same(app.Main.ViewModel.LabelDesignVM, app.Main.ViewModel.ActiveViewModel);
            }
            finally
            {
                DesignerApp.OnMain(() => preferences.CurrentMeasurementType = before);
            }
        }

        [Fact]
        public void AMessageBoxOpensAsADialogAndItsCancelButtonAnswersAndClosesIt()
        {
            _ = DesignerApp.Instance;
            var interaction = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
            // The window count is taken first, so the end of the test can check that closing the
            // box left no extra window.
            var windows = NSApplication.SharedApplication.Windows.Length;
            Task<DYMOMessageBoxResult> answer = null;

            // The returned task stays pending until a button answers it, so it is waited on only
            // after the click.
            DesignerApp.OnMain(() => answer = interaction.ShowOKCancelBox("Replace?", "The label is replaced."));
            var box = DesignerApp.Dialog<OKCancelMessageBoxViewController>();
            Assert.Equal("Replace?", DesignerApp.Outlet<NSTextField>(box, "_titleTextField").StringValue);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(box, "_cancelButton").PerformClick(null));
            // Wait returns false after five seconds instead of blocking the test if the click
            // never completes the task.
            Assert.True(answer.Wait(5000));
            Assert.Equal(DYMOMessageBoxResult.Cancel, answer.Result);
            DesignerApp.AssertNoDialog();
            Assert.Equal(windows, NSApplication.SharedApplication.Windows.Length);
        }
    }
}
