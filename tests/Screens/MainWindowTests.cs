/*
 * Checks the main window on the shared DesignerApp. It starts on the design page, and closing it
 * with unsaved changes asks to save. The close test selects a label object twice and undoes one
 * selection, closes the window, and presses Cancel on the prompt. The window must stay visible and
 * the label dirty. The object left over is then deleted.
 */
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using Xunit;

namespace DYMO.Screens.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void TheDesignerStartsOnTheDesignPage()
        {
            var app = DesignerApp.Instance;
            Assert.Same(app.Main.ViewModel.LabelDesignVM, app.Main.ViewModel.ActiveViewModel);
        }

        [Fact]
        public void TheCloseButtonOnAChangedLabelAsksToSaveAndItsCancelKeepsTheWindow()
        {
            var app = DesignerApp.Instance;
            var designVM = app.Main.ViewModel.LabelDesignVM;
            DesignerApp.OnMain(() => designVM.ActionBarViewModel.SelectedLabelObject = designVM.ActionBarViewModel.LabelObjects.First());
            // Two changes and one undo leave a change to save.
            DesignerApp.OnMain(() => designVM.ActionBarViewModel.SelectedLabelObject = designVM.ActionBarViewModel.LabelObjects.First());
            DesignerApp.ChooseMenuItem("_undoMenuItem");
            var window = DesignerApp.OnMain(() => app.Main.View.Window);

            // Queued rather than run through OnMain, so the test thread stays free to find and
            // answer the prompt while the close is pending.
            window.BeginInvokeOnMainThread(() => window.PerformClose(null));
            var prompt = DesignerApp.Dialog<YesNoCancelMessageBoxViewController>();
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(prompt, "_cancelButton").PerformClick(null));
            DesignerApp.AssertNoDialog();
            Assert.True(window.IsVisible);
            Assert.True(app.Main.ViewModel.IsDirty);
            // Deletes the object that is still on the label, so later tests start from the label
            // without it.
            DesignerApp.OnMain(() => ApplicationCommands.Instance.DeleteCommand.Execute(null));
        }
    }
}
