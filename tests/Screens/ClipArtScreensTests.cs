/*
 * Adds an image from the main menu's Add items, then opens the editor's clip art expander. It
 * checks the category headers and that clicking the first header shows items. Afterwards it
 * collapses the expander and deletes the object. All steps run on the main thread through
 * DesignerApp.OnMain.
 */
using System.Linq;
using AppKit;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControls;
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
            DesignerApp.OnMain(() =>
            {
                var editor = _app.AddFromAddMenu<IImageObject>();
                var clipart = DesignerApp.Outlet<NSCollectionView>(editor, "_clipartCollectionView");
                var expander = DesignerApp.Outlet<ExpanderControl>(editor, "_clipArtExpander");

                expander.MouseDown(new NSEvent { ClickCount = 1 });
                var headers = clipart.Subviews.OfType<ClipartCategoryHeader>().ToArray();
                // The clip art shows 10 categories, with "Arrows" first.
                Assert.Equal(10, headers.Length);
                Assert.Equal("Arrows", headers.First().HeaderText);
                headers.First().MouseDown(new NSEvent { ClickCount = 1 });
                Assert.NotEmpty(clipart.VisibleItems.OfType<ClipartCollectionViewItem>());

                // Collapsing and deleting leaves the shared DesignerApp.Instance without the added
                // image for the next test.
                expander.MouseDown(new NSEvent { ClickCount = 1 });
                ApplicationCommands.Instance.DeleteCommand.Execute(null);
            });
        }
    }
}
