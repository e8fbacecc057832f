using System;
using System.IO;
using System.Threading;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Resources.Localization;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>
    /// A label file the designer is asked to open that is no label.
    /// </summary>
    public class DataImportScreensTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>The OK message box that the designer shows, its message read and OK clicked.</summary>
        private static string AnswerMessage()
        {
            var box = DesignerApp.Dialog<OKMessageBoxViewController>();
            return DesignerApp.OnMain(() =>
            {
                var message = DesignerApp.Outlet<NSTextField>(box, "_messageTextField").StringValue;
                DesignerApp.Outlet<DYMOButton>(box, "_okButton").PerformClick(null);
                return message;
            });
        }

        [Fact]
        public void ALabelFileOpenedThatIsNoLabelShowsItsMessage()
        {
            var path = Path.Combine(_app.Home, "invalid.dymo");
            File.WriteAllText(path, "not a label");

            // As AppKit hands the application a file opened in the Finder.
            DesignerApp.OnMain(() => NSApplication.SharedApplication.Delegate.OpenFile(NSApplication.SharedApplication, path));
            // A label changed by an earlier test is not saved when the designer asks.
            NSViewController shown = null;
            Assert.True(SpinWait.SpinUntil(() => (shown = DesignerApp.OnMain(() => NSApplication.SharedApplication.ModalWindow?.ContentViewController)) is YesNoCancelMessageBoxViewController or OKMessageBoxViewController, 10000));
            if (shown is YesNoCancelMessageBoxViewController prompt)
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(prompt, "_noButton").PerformClick(null));
            Assert.Equal(DesktopLoc.InvalidFile + Environment.NewLine + path, AnswerMessage());
            DesignerApp.AssertNoDialog();
        }
    }
}
