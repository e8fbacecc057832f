/*
 * Drives the label edit canvas view model over a canvas that records the snap lines it receives.
 * The tests cover resizing by a thumb, snapping a move to the label edge, and selecting frames.
 * Show builds a fresh label through the shared services started by DesignerHost, and the tests
 * read back object layouts and the undo service. Sharing that core is why the class joins the
 * designer tests' collection.
 */
using System.Collections.Generic;
using System.Linq;
using DYMO.Controls.AllPlatforms;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.Controls.AllPlatforms.SnapLines;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.Controls
{
    // Runs in the designer tests' collection: both start the designer core (DesignerHost), which
    // then starts at the same point of the run.
    [Collection("Test collection for DYMO.Tests.DCDesktop.DesignerTests")]
    public class CanvasTests
    {
        /// <summary>The canvas view, keeping the snap lines it is given.</summary>
        private class Canvas : ILabelEditControl, ISnapLineOwner
        {
            /// <summary>
            /// Holds only the lines added since the last clear, so a test sees what the latest move
            /// produced.
            /// </summary>
            public readonly List<SnapLineViewModel> SnapLines = new List<SnapLineViewModel>();
            public void AddLabelBounds(LabelFrameViewModel vm) { }
            public void SetLabelBounds(LabelFrameViewModel vm) { }
            public void Clear() { }
            public void UpdateZIndex(LabelObjectFrameViewModel vm, int zIndex) { }
            public double GetZoomToFitDelta() => 1;
            public void AddSnapLine(SnapLineViewModel vm) => SnapLines.Add(vm);
            public void ClearAllSnapLines() => SnapLines.Clear();
        }

        /// <summary>
        /// Reading Instance starts the designer core once, before Show reaches its services.
        /// </summary>
        private readonly DesignerHost _host = DesignerHost.Instance;
        private readonly Canvas _canvas = new Canvas();

        /// <summary>
        /// A new label with shapes at these rectangles (inches), shown on a canvas as the view
        /// shows it: label first, then the view.
        /// </summary>
        private LabelEditControlViewModel Show(params DYMORect[] rects)
        {
            var labels = DesignerHost.Service<ILabelService>();
            labels.LockedLayout = false;
            labels.CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            foreach (var rect in rects)
            {
                labels.AddLabelObject(new ShapeObject());
                // Each added shape is the last in LabelObjects, so its rectangle is set there.
                labels.CurrentLabel.LayoutManager.LabelObjects.Last().Layout.Rect = rect;
            }
            // The undo stack is reset after the shapes are added, so setup is not undoable and the
            // resize test can expect exactly one step.
            DesignerHost.Service<IUndoService>().InitializeStack();
            var vm = new LabelEditControlViewModel { CurrentLabel = labels.CurrentLabel };
            vm.Renderer = _canvas;
            return vm;
        }

        [Fact]
        public void DraggingTheTopLeftThumbResizesTheObjectOnTheLabelAsOneUndoStep()
        {
            using var vm = Show(new DYMORect(0.5f, 0.5f, 1, 0.5f));
            var frame = vm.LabelObjectFrameVMs.Single();
            Assert.Equal(EFrameState.Selected, frame.State);

            // The top-left thumb with transformation and translation moves the top-left corner,
            // while the bottom-right corner stays fixed.
            frame.SetState(EFrameState.Resizing, true, new ThumbData { Location = EThumbLocation.TopLeft, ResizeMode = EResizeMode.TransformationAndTranslation, ResizeType = EThumbResizeType.Both });
            // Two deltas of (0.25, 0.125) add up to (0.5, 0.25). X goes from 0.5 to 1 and y from
            // 0.5 to 0.75. Width goes from 1 to 0.5 and height from 0.5 to 0.25, as asserted
            // below.
            vm.ResizeRequest(new DYMOPoint(0.25f, 0.125f));
            vm.ResizeRequest(new DYMOPoint(0.25f, 0.125f));
            // DoneChanging ends the resize, returns the frame to Selected and records the whole
            // drag as one undo step.
            vm.DoneChanging(false);

            Assert.Equal(new DYMORect(1, 0.75f, 0.5f, 0.25f), frame.LabelObject.Layout.Rect);
            Assert.Equal(EFrameState.Selected, frame.State);
            var undo = DesignerHost.Service<IUndoService>();
            Assert.Equal(1, undo.Count);
            undo.Undo();
            // Undo restores the rectangle from before both resize requests.
            Assert.Equal(new DYMORect(0.5f, 0.5f, 1, 0.5f), DesignerHost.Service<ILabelService>().CurrentLabel.LayoutManager.LabelObjects.Single().Layout.Rect);
        }

        [Fact]
        public void AMoveSnapsToANearLabelEdgeButNeverPullsBackAgainstTheMove()
        {
            using var vm = Show(new DYMORect(0, 0.25f, 0.5f, 0.5f));
            var labelObject = vm.LabelObjectFrameVMs.Single().LabelObject;
            float edge = vm.CurrentLabel.LayoutManager.LayoutBounds.Left;
            // The object starts 0.25 to the right of the layout's left edge.
            labelObject.Layout.Location = new DYMOPoint(edge + 0.25f, 0.25f);
            vm.EnableSnapping = true;

            // A move of 0.21875 to the left leaves the object 0.03125 from the edge. That is near
            // enough to snap, so it lands on the edge with one label-edge line on its left side.
            vm.MoveRequest(new DYMOPoint(-0.21875f, 0), true);
            Assert.Equal(edge, labelObject.Layout.Location.X, 5);
            var line = Assert.Single(_canvas.SnapLines);
            Assert.True(line.Payload.IsLabelEdge);
            Assert.Equal(ESnapLine.ResponderLeft, line.Payload.ResponderSnapLine);

            // Moving 0.03125 to the right from the edge keeps the full move: snapping back would
            // work against it, and the snap lines are cleared.
            vm.MoveRequest(new DYMOPoint(0.03125f, 0), true);
            Assert.Equal(edge + 0.03125f, labelObject.Layout.Location.X, 5);
            Assert.Empty(_canvas.SnapLines);
        }

        [Fact]
        public void SelectingAFrameAloneSelectsOnlyItsObject()
        {
            using var vm = Show(new DYMORect(0.25f, 0.25f, 0.5f, 0.5f), new DYMORect(1, 0.25f, 0.5f, 0.5f));
            var first = vm.LabelObjectFrameVMs[0];
            var second = vm.LabelObjectFrameVMs[1];

            // Passing true adds to the current selection, so two objects are current after this
            // call.
            first.SetState(EFrameState.Selected, true);
            Assert.Equal(2, DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects.Count);
            // With false the selection is replaced: the first frame is cleared, then selected
            // alone, leaving the second Normal and without handles.
            first.SetState(EFrameState.Normal, false);
            first.SetState(EFrameState.Selected, false);

            Assert.Equal(new[] { first.LabelObject }, DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects);
            Assert.Equal(EFrameState.Normal, second.State);
            Assert.True(first.HandlesVisibility);
            Assert.False(second.HandlesVisibility);
        }
    }
}
