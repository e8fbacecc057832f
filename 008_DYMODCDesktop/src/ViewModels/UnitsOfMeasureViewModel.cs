/*
 * Stores the chosen measurement type as one enum and exposes it as two booleans, IsEnglish and
 * IsMetric, for a pair of exclusive options. Initialize loads the enum and Commit saves it.
 */
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class UnitsOfMeasureViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.UnitsOfMeasure;

        public override string Message => PreferencesLoc.UnitsOfMeasureLongText;

        #region Public Properties

        private EMeasurementType currentMeasurement;

        public bool IsEnglish
        {
            get => currentMeasurement.Equals(EMeasurementType.English);
            set
            {
                // A false assignment is ignored; only setting an option to true switches the enum,
                // and then both flags are notified because one became true and the other false.
                if (!value)
                    return;

                currentMeasurement = EMeasurementType.English;
                OnPropertyChanged(nameof(IsEnglish));
                OnPropertyChanged(nameof(IsMetric));
            }
        }
        public bool IsMetric
        {
            get => currentMeasurement.Equals(EMeasurementType.Metric);
            set
            {
                if (!value)
                    return;

                currentMeasurement = EMeasurementType.Metric;
                OnPropertyChanged(nameof(IsMetric));
                OnPropertyChanged(nameof(IsEnglish));
            }
        }

        #endregion  
        #region Tasks

        public override void Initialize()
        {
            currentMeasurement = DesktopPreferenceService.CurrentMeasurementType;
            // The enum is set through the field, so both flags are notified by hand; a stored type
            // that is neither English nor Metric leaves both false.
            OnPropertyChanged(nameof(IsMetric));
            OnPropertyChanged(nameof(IsEnglish));
        }

        public override void Commit()
        {
            DesktopPreferenceService.CurrentMeasurementType = currentMeasurement;
        }
        #endregion

    }
}
