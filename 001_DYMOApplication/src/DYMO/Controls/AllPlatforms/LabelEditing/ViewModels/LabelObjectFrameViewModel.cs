using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.Controls.AllPlatforms.LabelEditing.MVVM.Implementation.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// One label object on the canvas: its state (selected, moving, resizing), the thumb it is
    /// resized with and whether its handles and edit box show. A change of state is published
    /// with FrameStateChangedEvent.
    /// </summary>
    public class LabelObjectFrameViewModel : BaseViewModel
    {
        #region fields

        private ILabelObject _labelObject;
        private ILabelObjectFrame _renderer;
        private EFrameState _state = EFrameState.Normal;
        private bool _handlesVisibility;
        private bool _isMapEditBoxOpened;

        #endregion

        public LabelObjectFrameViewModel(ILabelObject labelObject)
        {
            _labelObject = labelObject;
        }

        #region properties

        public ILabelObject LabelObject
        {
            get => _labelObject;
            set => SetField(ref _labelObject, value);
        }

        /// <summary>
        /// The view of the frame. It can move and resize unless the label's layout is locked.
        /// </summary>
        public ILabelObjectFrame Renderer
        {
            get => _renderer;
            set
            {
                _renderer = value;
                SetLockedLayout(ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.LockedLayout);
            }
        }

        public EFrameState State => _state;

        /// <summary>
        /// The thumb of the running resize (null when not resizing).
        /// </summary>
        public ThumbData ThumbData { get; private set; }

        /// <summary>
        /// True while the frame is selected, moving or resizing.
        /// </summary>
        public bool HandlesVisibility
        {
            get => _handlesVisibility;
            private set => SetField(ref _handlesVisibility, value);
        }

        public bool IsMapEditBoxOpened
        {
            get => _isMapEditBoxOpened;
            set => SetField(ref _isMapEditBoxOpened, value);
        }

        #endregion

        #region methods

        /// <summary>
        /// A locked layout: the view can neither move nor resize the frame.
        /// </summary>
        internal void SetLockedLayout(bool locked)
        {
            if (_renderer != null)
            {
                _renderer.SupportsMove = !locked;
                _renderer.SupportsResize = !locked;
            }
        }

        /// <summary>
        /// Sets the state and publishes the change; setting the state it has does nothing.
        /// </summary>
        /// <param name="multiSelect">True: the other frames keep their selection.</param>
        /// <param name="thumbData">The thumb of a resize.</param>
        public void SetState(EFrameState state, bool multiSelect, ThumbData thumbData = null)
        {
            ThumbData = state == EFrameState.Resizing ? thumbData : null;
            if (_state == state)
            {
                return;
            }

            _state = state;
            HandlesVisibility = HandlesVisibleAttribute.IsOn(state);
            OnPropertyChanged(nameof(State));
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value
                .GetEvent<FrameStateChangedEvent>()
                .Publish(new FrameStateChangedPayLoad { Sender = this, State = state, MultiSelect = multiSelect });
        }

        #endregion
    }
}
