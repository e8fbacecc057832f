using System;
using System.Linq;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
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
                var title = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(ILineObject)).DisplayName;
                var menu = DesignerApp.Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addObjectSubMenuItem");
                menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == title));
                var properties = DesignerApp.Find<LabelObjectPropertiesViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main));
                var editor = (LineObjectController)DesignerApp.Find<ViewSwapController>(properties).CurrentViewController;

                var left = DesignerApp.Outlet<NSTextField>(DesignerApp.Find<MarginEditingViewController>(editor), "_leftMarginTextField");
                left.StringValue = "0.3";
                left.DidChange(null);
                Assert.Equal(0.3f, ((LineObject)editor.ViewModel.LabelObject).Margin.Left);
                ApplicationCommands.Instance.DeleteCommand.Execute(null);
            });
        }
    }
}
