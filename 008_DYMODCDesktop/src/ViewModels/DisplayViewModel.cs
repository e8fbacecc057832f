/*
 * Lets the user choose the screen DPI, 72 or 96, and shows a message box after a change. Changing
 * ScreenDPI marks the panel dirty, and when DPIChangedCommand runs on a dirty panel it shows one
 * OK box and clears the flag, so a repeat without a new value shows nothing. Initialize and Commit
 * translate between the stored value and the panel: a stored value of zero or less means the
 * Resolution default, and Commit stores zero when the choice equals that default.
 */
using System.Collections.Generic;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
    {
    public class DisplayViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.Display;
        public override string Message => PreferencesLoc.DisplayLongText;

        #region Public Properties

        public EMeasurementType Units => DesktopPreferenceService.CurrentMeasurementType;

        public static readonly List<float> DISPLAY_SETTING_DPIS = new List<float>() { 72f, 96f };

        public List<float> AvailableDPIs => DISPLAY_SETTING_DPIS;

        private bool _isDirty = false;

        private float _screenDPI;

        public float ScreenDPI
        {
            get => _screenDPI;
            set
            {
                if (_screenDPI != value)
                {
                    _screenDPI = value;
                    _isDirty = true;
                    OnPropertyChanged(nameof(ScreenDPI));
                }
            }
        }

        private DelegateCommand _dpiChangedCommand;

        public ICommand DPIChangedCommand => _dpiChangedCommand ?? (_dpiChangedCommand = new DelegateCommand(OnDPIChanged));

        private async void OnDPIChanged()
        {
            if (_isDirty)
            {
                await UserInteractionService.ShowOKBox(PreferencesLoc.DisplayMessageBoxTitle, PreferencesLoc.DisplayMessageBoxMessage);
                _isDirty = false;
            }
        }

        #endregion

        public override void Initialize()
        {
            // Default value.
            if (DesktopPreferenceService.ScreenDPI > 0)
            {
                _screenDPI = DesktopPreferenceService.ScreenDPI;
            }
            else
            {
                _screenDPI = new Resolution().DPI;
            }
            _isDirty = false;

            // This is raised by hand because the field was written directly, which skips the
            // setter and keeps the panel clean.
            OnPropertyChanged(nameof(ScreenDPI));
        }

        public override void Commit()
        {
            var defaultDPI = new Resolution().DPI;
            if (ScreenDPI == defaultDPI)
            {
                // Example: if Resolution reports 96 and 96 is chosen, zero is stored, and
                // Initialize later reads that back as the default.
                DesktopPreferenceService.ScreenDPI = 0;
            }
            else
            {
                DesktopPreferenceService.ScreenDPI = ScreenDPI;
            }
        }
    }
}
