/*
 * Runs designer jobs as the main window wires them. Commands come from ApplicationCommands and
 * panels from LabelObjectViewModelFactory. The tests cover label properties, the clipboard with
 * undo, and parsing of imported address blocks. All state lives in the shared services started by
 * DesignerHost, so NewLabel resets the label, the undo stack and the selection before each test.
 * Add relies on AddLabelObjectCommand leaving the new object as the only current selection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Xunit;

using DYMO.Tests.DCDesktopData;

namespace DYMO.Tests.DCDesktop
{
    /// <summary>
    /// The designer's jobs through its view models and commands, as the main window joins them.
    /// </summary>
    public class DesignerJobsTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static ApplicationCommands Commands => ApplicationCommands.Instance;
        private static ILabelService Labels => DesignerHost.Service<ILabelService>();
        private static IUndoService Undo => DesignerHost.Service<IUndoService>();
        private static ILabelObjectService Selection => DesignerHost.Service<ILabelObjectService>();

        private static ILabel<ILayoutManager> NewLabel()
        {
            // The new label is set first, then the undo stack and selection are reset. Setup is
            // then not undoable, and no selection is left pointing at the previous label's
            // objects.
            Labels.LockedLayout = false;
            Labels.CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            Undo.InitializeStack();
            Selection.CurrentLabelObjects.Clear();
            return Labels.CurrentLabel;
        }

        /// <summary>Adds an object of the kind as the menu does, and returns its panel.</summary>
        private static T Add<T>(Type kind) where T : class
        {
            Commands.AddLabelObjectCommand.Execute(kind);
            // The cast throws InvalidCastException if the factory returns another panel type for
            // this kind.
            return (T)LabelObjectViewModelFactory.Create(Selection.CurrentLabelObjects.Single());
        }

        private static void Until(Func<bool> done)
        {
            // Polls up to 200 times at 10 ms, about two seconds, then asserts once more so a
            // timeout fails the test.
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(10);
            Assert.True(done());
        }

        [Fact]
        public void LabelPropertiesNameObjectsFixTheLengthAndClearAll()
        {
            var label = NewLabel();
            Add<TextLabelObjectViewModel>(typeof(ITextObject));
            Add<TextLabelObjectViewModel>(typeof(ITextObject));
            var properties = new EditLabelPropertiesViewModel();
            var first = properties.SelectObjectsVM.ObjectsOnLabel.First();

            first.EditCommand.Execute(null);
            first.LabelObject.Name = " ";
            // A whitespace-only name is replaced when editing is done.
            first.DoneEditingCommand.Execute(null);
            Assert.NotEqual(" ", first.LabelObject.Name);
            // The other object's name plus a trailing space counts as a duplicate, so validation
            // sets the error flag.
            first.LabelObject.Name = properties.SelectObjectsVM.ObjectsOnLabel.Last().LabelObject.Name + " ";
            properties.SelectObjectsVM.ObjectNameValidation();
            Assert.True(properties.SelectObjectsVM.HaveAnyObjectNameHasError);

            properties.HasFixedLength = true;
            properties.UpdateFixedValueCommand.Execute("0.5");
            Assert.True(((ISupportsFixedLength)label).HasFixedLength);
            // The expected text depends on the measurement type preference, so it is chosen from
            // the current one.
            Assert.Equal(DesignerHost.Service<IDesktopPreferenceService>().CurrentMeasurementType == EMeasurementType.Metric ? "40" : "1.6", properties.FixedLengthDisplay);

            // Clear All counts as a single undo step, so one Undo brings both objects back.
            properties.ClearAllCommand.Execute(null);
            Assert.Empty(label.LayoutManager.LabelObjects);
            Undo.Undo();
            Assert.Equal(2, Labels.CurrentLabel.LayoutManager.LabelObjects.Count);
        }

        [Fact]
        public void CutCopyPasteAndDeleteUndoAsOneStepEach()
        {
            NewLabel();
            Add<TextLabelObjectViewModel>(typeof(ITextObject));
            int Count() => Labels.CurrentLabel.LayoutManager.LabelObjects.Count;

            // Copy adds no undo step. Paste, cut and delete add one each, so two undos return to
            // two objects, and a redo repeats the cut.
            Commands.CopyCommand.Execute(null);
            Commands.PasteCommand.Execute(null);
            Assert.Equal(2, Count());
            Commands.CutCommand.Execute(null);
            Assert.Equal(1, Count());
            // The remaining object is selected explicitly so Delete has a target.
            Selection.CurrentLabelObjects.Add(Labels.CurrentLabel.LayoutManager.LabelObjects.Single());
            Commands.DeleteCommand.Execute(null);
            Assert.Equal(0, Count());

            Commands.UndoCommand.Execute(null);
            Assert.Equal(1, Count());
            Commands.UndoCommand.Execute(null);
            Assert.Equal(2, Count());
            Commands.RedoCommand.Execute(null);
            Assert.Equal(1, Count());
        }

        [Fact]
        public void AnImportedAddressBlockGivesTheNameBeforeTheAddress()
        {
            // The first line splits into first and last name. The remaining lines, starting with
            // their newline, form the address.
            var entry = AddressListEntryFactory.Create("Ann Lee\n12 Main St\nSpringfield, IL 62704", 1);
            var note = AddressListEntryFactory.Create("call back", 1);
            var namesake = AddressListEntryFactory.Create("Ann Lee\n12 Ann Lee St\nSpringfield, IL 62704", 1);

            Assert.Equal(("Ann", "Lee", "\n12 Main St\nSpringfield, IL 62704"), (entry.ABEntry.FirstName, entry.ABEntry.LastName, entry.ABEntry.Address));
            // Only the first line is taken as the name, so the name repeated in the street line
            // stays in the address.
            Assert.Equal("\n12 Ann Lee St\nSpringfield, IL 62704", namesake.ABEntry.Address);
            // A single line gives a name only, and Address stays null.
            Assert.Null(note.ABEntry.Address);
        }
    }
}
