/*
 * Checks the designer core as DesignerHost starts it. The tests cover the printer chosen on a
 * first start and saving and reopening a label file. They also check that a file that is not a
 * label is refused, and that clip art and localized strings come from embedded resources.
 */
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
            // The start chooses the printer named in the printers file that DesignerHost writes.
            Assert.Equal("LW 550", _host.StartPrinter.Current.Name);
            // The same instance shows that the first start stored the chosen printer as the last
            // used one.
            Assert.Same(_host.StartPrinter.Current, _host.StartPrinter.LastUsed);
        }

        [Fact]
        public async System.Threading.Tasks.Task ALabelSavedUnderAnotherExtensionIsSavedAsDymoAndOpensBack()
        {
            var consumables = DesignerHost.Service<IConsumableService>();
            var labels = DesignerHost.Service<ILabelService>();
            labels.CurrentLabel = LabelFactory.Create(consumables.CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            var desktopLabels = DesignerHost.Service<IDCDesktopLabelService>();

            // Saving under .label returns the path with the extension changed to .dymo, and that
            // returned path is the one opened.
            string saved = await desktopLabels.SaveCurrentDesktopLabel(Path.Combine(_host.Home, "shelf.label"));
            // The current label is cleared so the assertion below proves that OpenFile set it.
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

            // Plain text that is not a label makes OpenFile throw DYMOSerializationException.
            Assert.Throws<DYMOSerializationException>(() => DesignerHost.Service<IDCDesktopLabelService>().OpenFile(path));
        }

        [Fact]
        public void ClipArtCategoriesAndImagesAreTheEmbeddedOnes()
        {
            var categories = ClipArtManager.GetAllClipArtDirectories();
            // Single also checks that the Arrows category holds exactly one image.
            string image = ClipArtManager.GetAllClipArtInDirectory("Arrows").Single();

            Assert.Contains("Weather_Seasonal", categories);
            // The stream is disposed once its length is checked.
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
