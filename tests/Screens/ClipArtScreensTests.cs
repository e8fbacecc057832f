using System;
using System.Linq;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.LabelAPI.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The image editor's clip art, for an image added from the main menu's Add items.</summary>
    public class ClipArtScreensTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        [Fact]
        public void TheClipArtOfAnImageAddedFromTheAddMenuShowsItsCategoriesAndImages()
        {
            var title = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(IImageObject)).DisplayName;
            var menu = DesignerApp.Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addObjectSubMenuItem");
            DesignerApp.OnMain(() => menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == title)));
            DesignerApp.OnMain(() =>
            {
                var properties = DesignerApp.Find<LabelObjectPropertiesViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main));
                var editor = DesignerApp.Find<ViewSwapController>(properties).CurrentViewController;
                var clipart = DesignerApp.Outlet<NSCollectionView>(editor, "_clipartCollectionView");
                var expander = DesignerApp.Outlet<ExpanderControl>(editor, "_clipArtExpander");

                expander.MouseDown(new NSEvent { ClickCount = 1 });
                var headers = clipart.Subviews.OfType<ClipartCategoryHeader>().ToArray();
                Assert.Equal(10, headers.Length);
                Assert.Equal("Arrows", headers.First().HeaderText);
                headers.First().MouseDown(new NSEvent { ClickCount = 1 });
                Assert.NotEmpty(clipart.VisibleItems.OfType<ClipartCollectionViewItem>());

                expander.MouseDown(new NSEvent { ClickCount = 1 });
                ApplicationCommands.Instance.DeleteCommand.Execute(null);
            });
        }
    }
}
