/*
 * Checks that a margin typed into the line editor reaches the line object. A line is added from
 * the add menu, "0.3" is put in its left margin field, and the change handler is called as typing
 * would. Everything runs in one OnMain block, and the line is deleted at the end.
 */
using AppKit;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The line editor's margins.</summary>
    public class LineMarginScreensTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        [Fact]
        public void AMarginTypedInTheEditorOfALineJustInsertedReachesTheLine()
        {
            DesignerApp.OnMain(() =>
            {
                // Insert > Line in the main menu: the properties panel shows the line's editor.
                var editor = (LineObjectController)_app.AddFromAddMenu<ILineObject>();

                var left = DesignerApp.Outlet<NSTextField>(DesignerApp.Find<MarginEditingViewController>(editor), "_leftMarginTextField");
                left.StringValue = "0.3";
                // Setting StringValue in code raises no change notification, so DidChange is
                // called directly.
                left.DidChange(null);
                Assert.Equal(0.3f, ((LineObject)editor.ViewModel.LabelObject).Margin.Left);
                // Deletes the selected line so later tests find the label without it.
                ApplicationCommands.Instance.DeleteCommand.Execute(null);
            });
        }
    }
}
