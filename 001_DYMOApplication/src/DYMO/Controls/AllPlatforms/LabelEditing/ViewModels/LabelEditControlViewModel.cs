using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.Controls.AllPlatforms.SnapLines;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// The canvas of the designer: a frame for the label and one per label object, kept in step
    /// with the current label and with the selection of the label object service. Moves and
    /// resizes change the label objects (in inches); a move or resize, from its first step to
    /// DoneChanging, is one undo step.
    /// </summary>
    public class LabelEditControlViewModel : BaseViewModel, IDisposable
    {
        #region constants

        /// <summary>
        /// Moved objects snap to a guide closer than this (inches).
        /// </summary>
        public const float SNAP_DISTANCE = 0.05f;

        /// <summary>
        /// The smallest width and height a resize leaves (inches).
        /// </summary>
        public const float MINIMUM_SIZE = 0.05f;

        #endregion

        #region fields

        private ILabel<ILayoutManager> _currentLabel;
        private ILabelEditControl _renderer;
        private bool _enableSnapping;
        private ITransaction _transaction;
        private readonly object _frameStateTicket;
        private readonly object _selectionTicket;
        private readonly object _zoomToFitTicket;
        private readonly object _lockedLayoutTicket;

        #endregion

        #region constructors

        public LabelEditControlViewModel()
        {
            _frameStateTicket = EventService.GetEvent<FrameStateChangedEvent>().Subscribe(OnFrameStateChanged);
            _selectionTicket = EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged);
            _zoomToFitTicket = EventService.GetEvent<ZoomToFitEvent>().Subscribe(OnZoomToFit);
            _lockedLayoutTicket = EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Subscribe(OnLockedLayoutChanged);
            LabelObjectFramesListUpdatedCommand = new DelegateCommand(OnLabelObjectFramesListUpdated);
        }

        #endregion

        #region properties

        private static IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        private static ILabelService LabelService => ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;

        private static EnumerableCollection<ILabelObject> Selection => ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.CurrentLabelObjects;

        /// <summary>
        /// The label shown. Setting another label builds the frames anew; setting the same label
        /// again brings the frames in step with its objects and size.
        /// </summary>
        public ILabel<ILayoutManager> CurrentLabel
        {
            get => _currentLabel;
            set
            {
                if (ReferenceEquals(_currentLabel, value))
                {
                    Sync();
                    return;
                }

                if (_currentLabel != null)
                {
                    _currentLabel.LabelChanged -= OnLabelChanged;
                    _currentLabel.LayoutManager.LabelObjectsChanged -= OnLabelChanged;
                }
                _currentLabel = value;
                if (_currentLabel != null)
                {
                    _currentLabel.LabelChanged += OnLabelChanged;
                    _currentLabel.LayoutManager.LabelObjectsChanged += OnLabelChanged;
                }
                Rebuild();
            }
        }

        /// <summary>
        /// The view. The frames are built only while there is one.
        /// </summary>
        public ILabelEditControl Renderer
        {
            get => _renderer;
            set
            {
                _renderer = value;
                Rebuild();
            }
        }

        /// <summary>
        /// The label's frame (null without label or view).
        /// </summary>
        public LabelFrameViewModel LabelFrame { get; private set; }

        /// <summary>
        /// One frame per object of the label; the view adds and removes its frames as this
        /// collection changes.
        /// </summary>
        public EnumerableCollection<LabelObjectFrameViewModel> LabelObjectFrameVMs { get; } = new EnumerableCollection<LabelObjectFrameViewModel>();

        /// <summary>
        /// The frames selected, moving or resizing.
        /// </summary>
        public IEnumerable<LabelObjectFrameViewModel> ActiveLOFs => LabelObjectFrameVMs.Where(f => f.State != EFrameState.Normal);

        public IEnumerable<LabelObjectFrameViewModel> MovingLOFs => LabelObjectFrameVMs.Where(f => f.State == EFrameState.Dragging);

        public IEnumerable<LabelObjectFrameViewModel> ResizingLOFs => LabelObjectFrameVMs.Where(f => f.State == EFrameState.Resizing);

        /// <summary>
        /// True: moved objects snap to the label's edges and to the other objects' edges.
        /// </summary>
        public bool EnableSnapping
        {
            get => _enableSnapping;
            set
            {
                if (SetField(ref _enableSnapping, value) && !value)
                {
                    SnapLineOwner?.ClearAllSnapLines();
                }
            }
        }

        /// <summary>
        /// Run by the view after it added or removed object frames: puts them in the label's
        /// drawing order and shows the selection on them.
        /// </summary>
        public ICommand LabelObjectFramesListUpdatedCommand { get; }

        private ISnapLineOwner SnapLineOwner => _renderer as ISnapLineOwner;

        private bool CanChange => _currentLabel != null && !LabelService.LockedLayout;

        #endregion

        #region frames

        private void Rebuild()
        {
            EndTransaction();
            foreach (var frame in LabelObjectFrameVMs.ToList())
            {
                LabelObjectFrameVMs.Remove(frame);
            }
            LabelFrame = null;
            if (_renderer == null)
            {
                return;
            }

            _renderer.Clear();
            if (_currentLabel != null)
            {
                LabelFrame = new LabelFrameViewModel(_currentLabel);
                _renderer.AddLabelBounds(LabelFrame);
                Sync();
            }
        }

        /// <summary>
        /// Sizes the label frame to the label, removes the frames of objects the label no longer
        /// has and adds frames for its new objects.
        /// </summary>
        private void Sync()
        {
            if (LabelFrame == null)
            {
                return;
            }

            if (!LabelFrame.Rect.Size.Equals(_currentLabel.LabelSize))
            {
                LabelFrame.Rect.Size = _currentLabel.LabelSize;
                _renderer.SetLabelBounds(LabelFrame);
            }
            LabelFrame.Renderer?.Refresh();

            IList<ILabelObject> objects = _currentLabel.LayoutManager.LabelObjects;
            foreach (var frame in LabelObjectFrameVMs.Where(f => !objects.Contains(f.LabelObject)).ToList())
            {
                LabelObjectFrameVMs.Remove(frame);
            }
            foreach (var labelObject in objects.Where(o => LabelObjectFrameVMs.All(f => f.LabelObject != o)).ToList())
            {
                LabelObjectFrameVMs.Add(new LabelObjectFrameViewModel(labelObject));
            }
            OnLabelObjectFramesListUpdated();
        }

        private void OnLabelObjectFramesListUpdated()
        {
            if (_renderer == null || _currentLabel == null)
            {
                return;
            }

            // Objects later in the label are drawn above; 100 apart, as the view numbers them.
            IList<ILabelObject> objects = _currentLabel.LayoutManager.LabelObjects;
            foreach (var frame in LabelObjectFrameVMs.ToList())
            {
                int index = objects.IndexOf(frame.LabelObject);
                if (index >= 0)
                {
                    _renderer.UpdateZIndex(frame, index * 100);
                }
            }
            ApplySelection();
        }

        private void OnLockedLayoutChanged(bool locked)
        {
            foreach (var frame in LabelObjectFrameVMs)
            {
                frame.SetLockedLayout(locked);
            }
        }

        private void OnLabelChanged(object sender, EventArgs e)
        {
            Sync();
        }

        #endregion

        #region selection

        /// <summary>
        /// Selects the frames of the selected objects and deselects the others.
        /// </summary>
        private void ApplySelection()
        {
            var selection = Selection;
            foreach (var frame in LabelObjectFrameVMs.ToList())
            {
                bool selected = selection.Contains(frame.LabelObject);
                if (selected && frame.State == EFrameState.Normal)
                {
                    frame.SetState(EFrameState.Selected, true);
                }
                else if (!selected && frame.State != EFrameState.Normal)
                {
                    frame.SetState(EFrameState.Normal, true);
                }
            }
        }

        private void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> selection)
        {
            ApplySelection();
        }

        /// <summary>
        /// A frame selected on the canvas selects its object (and, without multi-select,
        /// deselects the other frames); a frame deselected deselects its object.
        /// </summary>
        private void OnFrameStateChanged(FrameStateChangedPayLoad payload)
        {
            if (!LabelObjectFrameVMs.Contains(payload.Sender))
            {
                return;
            }

            var selection = Selection;
            ILabelObject labelObject = payload.Sender.LabelObject;
            if (payload.State == EFrameState.Normal)
            {
                selection.Remove(labelObject);
                return;
            }

            if (!selection.Contains(labelObject))
            {
                selection.Add(labelObject);
            }
            if (payload.State == EFrameState.Selected && !payload.MultiSelect)
            {
                foreach (var other in ActiveLOFs.Where(f => f != payload.Sender).ToList())
                {
                    other.SetState(EFrameState.Normal, false);
                }
            }
        }

        /// <summary>
        /// Removes the selected objects from the label, as one undo step.
        /// </summary>
        public void DeleteSelectedObjects()
        {
            if (!CanChange)
            {
                return;
            }

            var objects = ActiveLOFs.Select(f => f.LabelObject).ToList();
            using (ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value.CreateTransaction())
            {
                foreach (var labelObject in objects)
                {
                    Selection.Remove(labelObject);
                    _currentLabel.LayoutManager.Remove(labelObject);
                }
            }
        }

        #endregion

        #region moving and resizing

        /// <summary>
        /// Moves the objects of the selected frames.
        /// </summary>
        /// <param name="deltaInches">The move, in inches (Y down).</param>
        /// <param name="snap">True: with snapping on, the move is adjusted so that a side of the
        /// moved objects lands on a guide near it, and the guide is shown.</param>
        public void MoveRequest(DYMOPoint deltaInches, bool snap)
        {
            var frames = ActiveLOFs.ToList();
            if (!CanChange || frames.Count == 0)
            {
                return;
            }

            BeginTransaction();
            float dx = deltaInches.X;
            float dy = deltaInches.Y;
            SnapLineOwner?.ClearAllSnapLines();
            if (snap && EnableSnapping)
            {
                DYMORect moved = frames.Select(f => f.LabelObject.Layout.Rect).Aggregate((a, b) => a.Union(b));
                DYMORect bounds = _currentLabel.LayoutManager.LayoutBounds;
                var others = LabelObjectFrameVMs.Where(f => f.State == EFrameState.Normal).Select(f => f.LabelObject.Layout.Rect).ToList();

                var xGuides = new[] { (bounds.Left, true), (bounds.Right, true) }.Concat(others.SelectMany(r => new[] { (r.Left, false), (r.Right, false) }));
                var yGuides = new[] { (bounds.Top, true), (bounds.Bottom, true) }.Concat(others.SelectMany(r => new[] { (r.Top, false), (r.Bottom, false) }));
                dx = Snap(dx, moved.Left, moved.Right, xGuides, true);
                dy = Snap(dy, moved.Top, moved.Bottom, yGuides, false);
            }

            foreach (var frame in frames)
            {
                DYMOPoint location = frame.LabelObject.Layout.Location;
                frame.LabelObject.Layout.Location = new DYMOPoint(location.X + dx, location.Y + dy);
            }
        }

        /// <summary>
        /// The move along one axis after snapping: the nearest guide within SNAP_DISTANCE of the
        /// moved low or high side, never one that would pull the objects back against the move.
        /// </summary>
        /// <param name="horizontal">True: the X axis (the guides are vertical lines).</param>
        private float Snap(float delta, float low, float high, IEnumerable<(float Guide, bool IsLabelEdge)> guides, bool horizontal)
        {
            float best = SNAP_DISTANCE;
            float snapped = delta;
            (float Guide, bool IsLabelEdge) snappedTo = default;
            ESnapLine side = default;
            foreach (var guide in guides)
            {
                foreach (var (value, responder) in new[] {
                    (low, horizontal ? ESnapLine.ResponderLeft : ESnapLine.ResponderTop),
                    (high, horizontal ? ESnapLine.ResponderRight : ESnapLine.ResponderBottom) })
                {
                    float adjusted = guide.Guide - value;
                    float distance = Math.Abs(adjusted - delta);
                    if (distance <= best && adjusted * delta > 0)
                    {
                        best = distance;
                        snapped = adjusted;
                        snappedTo = guide;
                        side = responder;
                    }
                }
            }

            if (snapped != delta)
            {
                DYMOSize size = _currentLabel.LabelSize;
                var payload = new SnapLinePayload { ResponderSnapLine = side, IsLabelEdge = snappedTo.IsLabelEdge };
                SnapLineOwner?.AddSnapLine(horizontal
                    ? new SnapLineViewModel(new DYMOPoint(snappedTo.Guide, 0), new DYMOPoint(snappedTo.Guide, size.Height), payload)
                    : new SnapLineViewModel(new DYMOPoint(0, snappedTo.Guide), new DYMOPoint(size.Width, snappedTo.Guide), payload));
            }
            return snapped;
        }

        /// <summary>
        /// Resizes the objects of the resizing frames by dragging the sides their thumb holds;
        /// no side passes the opposite one closer than MINIMUM_SIZE.
        /// </summary>
        /// <param name="deltaInches">The drag, in inches (Y down).</param>
        public void ResizeRequest(DYMOPoint deltaInches)
        {
            var frames = ResizingLOFs.Where(f => f.ThumbData != null).ToList();
            if (!CanChange || frames.Count == 0)
            {
                return;
            }

            BeginTransaction();
            foreach (var frame in frames)
            {
                ThumbData thumb = frame.ThumbData;
                DYMORect rect = frame.LabelObject.Layout.Rect;
                float dx = thumb.ResizeType == EThumbResizeType.Vertical ? 0 : deltaInches.X;
                float dy = thumb.ResizeType == EThumbResizeType.Horizontal ? 0 : deltaInches.Y;
                bool translate = thumb.ResizeMode == EResizeMode.TransformationAndTranslation;
                float left = rect.Left, top = rect.Top, right = rect.Right, bottom = rect.Bottom;

                if (translate && thumb.DragsLeft)
                    left = Math.Min(left + dx, right - MINIMUM_SIZE);
                else
                    right = Math.Max(right + dx, left + MINIMUM_SIZE);

                if (translate && thumb.DragsTop)
                    top = Math.Min(top + dy, bottom - MINIMUM_SIZE);
                else
                    bottom = Math.Max(bottom + dy, top + MINIMUM_SIZE);

                frame.LabelObject.Layout.Rect = new DYMORect(left, top, right - left, bottom - top);
            }
        }

        /// <summary>
        /// Ends a move or resize: its changes become one undo step, the snap lines go and frames
        /// that were moving or resizing are selected frames again.
        /// </summary>
        /// <param name="fromKeyboard">True after an arrow key move, which leaves the frames'
        /// state as it is.</param>
        public void DoneChanging(bool fromKeyboard)
        {
            if (!fromKeyboard)
            {
                foreach (var frame in MovingLOFs.Concat(ResizingLOFs).ToList())
                {
                    frame.SetState(EFrameState.Selected, true);
                }
            }
            SnapLineOwner?.ClearAllSnapLines();
            EndTransaction();
        }

        private void BeginTransaction()
        {
            if (_transaction == null)
            {
                _transaction = ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value.CreateTransaction();
            }
        }

        private void EndTransaction()
        {
            _transaction?.Dispose();
            _transaction = null;
        }

        #endregion

        #region zoom

        private void OnZoomToFit(object sender)
        {
            if (_renderer != null && _currentLabel != null)
            {
                ServiceLocator.Instance.CreateServiceFromInterface<IZoomService>().Value.ZoomLevel = _renderer.GetZoomToFitDelta();
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            EndTransaction();
            EventService.GetEvent<FrameStateChangedEvent>().Unsubscribe(_frameStateTicket);
            EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Unsubscribe(_selectionTicket);
            EventService.GetEvent<ZoomToFitEvent>().Unsubscribe(_zoomToFitTicket);
            EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Unsubscribe(_lockedLayoutTicket);
            if (_currentLabel != null)
            {
                _currentLabel.LabelChanged -= OnLabelChanged;
                _currentLabel.LayoutManager.LabelObjectsChanged -= OnLabelChanged;
            }
        }

        #endregion
    }
}
