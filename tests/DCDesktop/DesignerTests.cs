using System.IO;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Xunit;

namespace DYMO.Tests.DCDesktop
{
    public class DesignerTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;

        [Fact]
        public void AFirstStartChoosesTheConnectedPrinterAndRemembersIt()
        {
            Assert.Equal("LW 550", _host.StartPrinter.Current.Name);
            Assert.Same(_host.StartPrinter.Current, _host.StartPrinter.LastUsed);
        }

        [Fact]
        public async System.Threading.Tasks.Task ALabelSavedUnderAnotherExtensionIsSavedAsDymoAndOpensBack()
        {
            var consumables = DesignerHost.Service<IConsumableService>();
            var labels = DesignerHost.Service<ILabelService>();
            labels.CurrentLabel = LabelFactory.Create(consumables.CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            var desktopLabels = DesignerHost.Service<IDCDesktopLabelService>();

            string saved = await desktopLabels.SaveCurrentDesktopLabel(Path.Combine(_host.Home, "shelf.label"));
            labels.CurrentLabel = null;
            desktopLabels.OpenFile(saved);

            Assert.Equal(Path.Combine(_host.Home, "shelf.dymo"), saved);
            Assert.Equal(consumables.CurrentLabelInfo, labels.CurrentLabel.LabelInfo);
        }

        [Fact]
        public void AFileThatIsNotALabelIsRefused()
        {
            string path = Path.Combine(_host.Home, "broken.dymo");
            File.WriteAllText(path, "not a label");

            Assert.Throws<DYMOSerializationException>(() => DesignerHost.Service<IDCDesktopLabelService>().OpenFile(path));
        }

        private static ILabel<ILayoutManager> NewLabel()
        {
            var labels = DesignerHost.Service<ILabelService>();
            labels.LockedLayout = false;
            labels.CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            DesignerHost.Service<IUndoService>().InitializeStack();
            return labels.CurrentLabel;
        }

        private static ShapeLabelObjectViewModel ShapePanel() =>
            new ShapeLabelObjectViewModel(DesignerHost.Service<IDesktopPreferenceService>().GetDefaultLabelObject<IShapeObject>());

        [Fact]
        public void AShapeAddedFromItsPanelIsOneStepToUndoAndRedo()
        {
            NewLabel();
            var labels = DesignerHost.Service<ILabelService>();
            var undo = DesignerHost.Service<IUndoService>();

            ShapePanel().AddShapeCommand.Execute(EShapeType.Ellipse);
            Assert.Equal(EShapeType.Ellipse, labels.CurrentLabel.LayoutManager.LabelObjects.OfType<IShapeObject>().Single().ShapeType);
            undo.Undo();
            Assert.Empty(labels.CurrentLabel.LayoutManager.LabelObjects);
            undo.Redo();
            Assert.Single(labels.CurrentLabel.LayoutManager.LabelObjects);
        }

        [Fact]
        public void ALockedLayoutRefusesNewShapes()
        {
            NewLabel();
            DesignerHost.Service<ILabelService>().LockedLayout = true;

            Assert.False(ShapePanel().AddShapeCommand.CanExecute(EShapeType.Rectangular));
        }

        [Fact]
        public void AStrokeWidthEditedInThePanelIsUndone()
        {
            var label = NewLabel();
            ShapePanel().AddShapeCommand.Execute(EShapeType.Rectangular);
            var shape = label.LayoutManager.LabelObjects.OfType<IShapeObject>().Single();
            float width = shape.StrokeWidth;

            new ShapeLabelObjectViewModel(shape).StrokeWidth = width + 4;
            Assert.Equal(width + 4, shape.StrokeWidth);
            DesignerHost.Service<IUndoService>().Undo();
            Assert.Equal(width, DesignerHost.Service<ILabelService>().CurrentLabel.LayoutManager.LabelObjects.OfType<IShapeObject>().Single().StrokeWidth);
        }

        [Fact]
        public void ZoomingInAndOutStepsAwayFromAPresetAndBack()
        {
            var zoom = new ZoomBarViewModel { CurrentZoom = 1 };

            zoom.ZoomInCommand.Execute(null);
            Assert.True(zoom.CurrentZoom > 1);
            zoom.ZoomOutCommand.Execute(null);
            Assert.Equal(1, zoom.ListCurrentZoom);
        }

        [Fact]
        public void ClipArtCategoriesAndImagesAreTheEmbeddedOnes()
        {
            var categories = ClipArtManager.GetAllClipArtDirectories();
            string image = ClipArtManager.GetAllClipArtInDirectory("Arrows").Single();

            Assert.Contains("Weather_Seasonal", categories);
            using (Stream stream = ClipArtManager.GetClipArt(image))
                Assert.True(stream.Length > 0);
        }

        [Fact]
        public void DisplayNamesAndTextsComeFromTheEmbeddedStrings()
        {
            Assert.Equal("Eap mode peap", EapMode.PEAP.GetDisplayName());
            Assert.Equal("Align", ActionBarLoc.Align);
        }
    }
}
