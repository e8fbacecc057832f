/*
 * Holds the label view's zoom factor, kept between 0.1 and 4. Each change that alters the value is
 * stored in the preferences under ZoomLevel and published as ZoomChangedEvent. IncrementZoom moves
 * to the neighbouring entry of ZoomSteps, and LoadZoomLevelFromPreference restores the stored
 * value through the same setter.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The zoom of the label view, kept in the preferences.
    /// </summary>
    [DYMOServiceExport(typeof(IZoomService))]
    public class ZoomService : IZoomService
    {
        #region constants

        private const string ZOOM_LEVEL_KEY = "ZoomLevel";

        /// <summary>
        /// The steps IncrementZoom moves through, the levels the zoom bar offers.
        /// </summary>
        private static readonly double[] ZoomSteps = { 0.1, 0.25, 0.5, 1, 1.5, 2, 3, 4 };

        #endregion

        #region fields

        /// <summary>
        /// Starts at 1, so loading a stored or default 1.0 writes nothing and publishes no event.
        /// </summary>
        private double _zoomLevel = 1;

        #endregion

        #region properties

        private IApplicationPreferenceHelper Preferences => ServiceLocator.Instance.CreateTypeFromInterface<IApplicationPreferenceHelper>();

        /// <summary>
        /// Kept between the first and last step.
        /// </summary>
        public double ZoomLevel
        {
            get => _zoomLevel;
            set
            {
                double level = Math.Min(ZoomSteps.Last(), Math.Max(ZoomSteps.First(), value));
                // Exact comparison: setting the current level, or a value clamped to it, skips the
                // write and the event.
                if (level == _zoomLevel)
                    return;
                _zoomLevel = level;
                Preferences.AddOrUpdateValue(ZOOM_LEVEL_KEY, level);
                ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<ZoomChangedEvent>().Publish(level);
            }
        }

        #endregion

        #region methods

        public void IncrementZoom(EZoomDirection direction)
        {
            // From 1.2, In picks 1.5 and Out picks 1. At 4, In finds no larger step and falls back
            // to 4, so the setter sees no change.
            ZoomLevel = direction == EZoomDirection.In
                ? ZoomSteps.Where(s => s > _zoomLevel).DefaultIfEmpty(ZoomSteps.Last()).First()
                : ZoomSteps.Where(s => s < _zoomLevel).DefaultIfEmpty(ZoomSteps.First()).Last();
        }

        public void LoadZoomLevelFromPreference()
        {
            ZoomLevel = Preferences.GetValueOrDefault(ZOOM_LEVEL_KEY, 1.0);
        }

        #endregion
    }
}
