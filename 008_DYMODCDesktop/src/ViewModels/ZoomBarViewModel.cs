/*
 * Backs the zoom toolbar with zoom-in, zoom-out and zoom-to-fit commands and two views of the
 * current zoom level. The level itself lives in the zoom service, which this class reads and
 * writes. Both properties are announced again when the zoom-changed event fires, so changes made
 * elsewhere reach the toolbar. Zoom to fit is published as an event instead of setting a level
 * directly.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using System.Collections.Generic;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    public class ZoomBarViewModel : BaseViewModelWithServices
    {
        #region Fields

        private DelegateCommand? _zoomOutCommand;

        private DelegateCommand? _zoomInCommand;

        private DelegateCommand? _zoomToFitCommand;

        #endregion // Fields

        #region ICommands

        /// <summary>
        /// Zoom out
        /// </summary>
        public ICommand ZoomOutCommand => _zoomOutCommand ??= new DelegateCommand(OnZoomOut);

        /// <summary>
        /// The step size is decided by the zoom service.
        /// </summary>
        private void OnZoomOut() => ZoomService.IncrementZoom(EZoomDirection.Out);

        /// <summary>
        /// Zoom in
        /// </summary>
        public ICommand ZoomInCommand => _zoomInCommand ??= new DelegateCommand(OnZoomIn);

        private void OnZoomIn() => ZoomService.IncrementZoom(EZoomDirection.In);

        /// <summary>
        /// Zoom to Fit/100%
        /// </summary>
        public ICommand ZoomToFitCommand => _zoomToFitCommand ??= new DelegateCommand(OnZoomToFit);

        /// <summary>
        /// Publishes with this instance as the payload; the fitted level is computed by whoever
        /// handles the event.
        /// </summary>
        private void OnZoomToFit() => EventService.GetEvent<ZoomToFitEvent>().Publish(this);

        #endregion // ICommands

        #region Properties

        /// <summary>
        /// /Gets or sets the current zoom if available as a nullable double.
        /// </summary>
        public double? ListCurrentZoom
        {
            // Returns null when the level is not a preset, using exact double equality. For
            // example, 0.75 gives null so the list shows no selection, while 1.5 is returned as
            // is.
            get => ZoomValues.Contains(CurrentZoom) ? CurrentZoom : (double?)null;
            set
            {
                // A null value, meaning no list selection, leaves the zoom unchanged but still
                // notifies.
                if (value.HasValue)
                    CurrentZoom = value.Value;

                OnPropertyChanged(nameof(ListCurrentZoom));
            }
        }

        /// <summary>
        /// Gets or sets the current zoom as real double
        /// </summary>
        public double CurrentZoom
        {
            get => ZoomService.ZoomLevel;
            set
            {
                // The value is written to the service, and both properties are notified because
                // the list view depends on this one.
                ZoomService.ZoomLevel = value;
                OnPropertyChanged(nameof(CurrentZoom));
                OnPropertyChanged(nameof(ListCurrentZoom));
            }
        }

        /// <summary>
        /// Gets the list of available zoom values
        /// </summary>
        public List<double> ZoomValues => _zoomValues;
        /// <summary>
        /// Preset levels offered in the list, where 1 is 100%; ListCurrentZoom matches against
        /// these exact values.
        /// </summary>
        private List<double> _zoomValues = new() { 0.1, 0.25, 0.5, 1, 1.5, 2, 3, 4 };

        #endregion // Properties

        #region Constructor

        public ZoomBarViewModel()
        {
            EventService.GetEvent<ZoomChangedEvent>().Subscribe(OnZoomChanged);
        }

        #endregion // Constructor

        #region Events

        private void OnZoomChanged(double obj)
        {
            // The new level in the argument is ignored; the getters re-read it from the service.
            OnMultiPropertyChanged(nameof(CurrentZoom), nameof(ListCurrentZoom));
        }

        #endregion // Events
    }
}
