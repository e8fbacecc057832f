/*
 * Presents a printer's battery to the UI as a charge level, a percentage string, a critical flag,
 * a ten-step status icon and an availability flag. The constructor reads the current level and
 * charging state once. After that it keeps them current through the battery's level-changed event
 * and the printer's connection-changed event. Each private setter raises notifications only when
 * the value really changes, and it also notifies the derived properties that read that value.
 * Dispose detaches both handlers.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;
using System;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
#nullable enable
    public class BatteryInfoViewModel : BaseViewModel, IDisposable
    {
        #region Variables
        /// <summary>
        /// Kept so Dispose can detach the handler; stays null when no battery was supplied.
        /// </summary>
        private readonly IBattery? _battery;
        private readonly LabelAPI.Helpers.IPrinterInfo? _printerInfo;
        private int _level;
        private bool _isCharging;
        private bool _isAvailable;
        #endregion //Variables

        #region Constructors

        /// <summary>
        /// Values that are never set keep their field defaults, so the view reads 0 and false until
        /// the constructor assigns them.
        /// </summary>
        public BatteryInfoViewModel(IBattery battery, bool isBatteryAvailable, LabelAPI.Helpers.IPrinterInfo printerInfo)
        {
            _battery = battery;
            _printerInfo = printerInfo;

            // With a missing source, or when the caller reports no battery, all values stay at
            // their inactive state and no handler is attached, so nothing here ever changes
            // afterwards.
            if (_battery == null || _printerInfo == null || !isBatteryAvailable)
            {
                IsAvailable = false;
                Level = 0;
                IsCharging = false;
                return;
            }

            // The initial state is read directly because the event handler only runs on later
            // changes.
            Level = _battery.BatteryLevel;
            IsCharging = _battery.IsCharging;
            this._battery.BatteryLevelChanged += OnBatteryLevelChanged;

            // Availability follows the printer's connection and not the battery, so a disconnected
            // printer hides the battery readout.
            IsAvailable = _printerInfo.IsConnected;
            _printerInfo.IsConnectedChanged += OnConnectedChanged;
        }

        #endregion //Constructors
       
        #region Properties

        public bool IsAvailable
        {
            get => _isAvailable;
            private set
            {
                // Skipping equal values avoids redundant notifications when an event repeats the
                // same state.
                if (value == _isAvailable)
                    return;

                _isAvailable = value;
                OnPropertyChanged(nameof(IsAvailable));
            }
        }

        public int Level
        {
            get => _level;
            private set
            {
                if (value == _level)
                    return;

                // LevelPercentage, IsCritical and Status are all computed from the level, so each
                // is notified here. Any new property derived from Level must be added to this
                // list, or bindings to it will go stale.
                _level = value;
                OnPropertyChanged(nameof(Level));
                OnPropertyChanged(nameof(LevelPercentage));
                OnPropertyChanged(nameof(IsCritical));
                OnPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// The raw level fills the localized format's placeholder; for example, 42 is passed as the
        /// number 42.
        /// </summary>
        public String LevelPercentage => String.Format(PrinterSelectionLoc.BatteryPercentage, _level);

        /// <summary>
        /// Strictly below 25 counts as critical, so 24 is critical and 25 is not.
        /// </summary>
        public bool IsCritical => Level < 25;

        public BatteryStatusIcon Status
        {
            get
            {
                // Charging takes priority, so the level is ignored while the battery charges.
                if (IsCharging)
                    return BatteryStatusIcon.Charging;

                // Each icon covers ten points. For example, 35 matches <= 39 and gives Battery3,
                // and 9 or any negative value gives Battery0. Any value of 90 or more, including
                // values over 100, gives Battery9.
                switch (Level)
                {
                    case <= 9: return BatteryStatusIcon.Battery0;
                    case <= 19: return BatteryStatusIcon.Battery1;
                    case <= 29: return BatteryStatusIcon.Battery2;
                    case <= 39: return BatteryStatusIcon.Battery3;
                    case <= 49: return BatteryStatusIcon.Battery4;
                    case <= 59: return BatteryStatusIcon.Battery5;
                    case <= 69: return BatteryStatusIcon.Battery6;
                    case <= 79: return BatteryStatusIcon.Battery7;
                    case <= 89: return BatteryStatusIcon.Battery8;
                    default: return BatteryStatusIcon.Battery9;
                }
            }
        }

        public bool IsCharging
        {
            get => _isCharging;
            private set
            {
                if (value == _isCharging)
                    return;

                _isCharging = value;
                OnPropertyChanged(nameof(IsCharging));
                // Status depends on the charging flag as well, so it is refreshed too.
                OnPropertyChanged(nameof(Status));
            }
        }

        #endregion //Properties
        
        #region Private

        private void OnConnectedChanged(object? sender, bool e)
        {
            // The event argument is ignored and the connection state is re-read from the printer.
            IsAvailable = _printerInfo.IsConnected;
        }

        private void OnBatteryLevelChanged(object? sender, int e)
        {
            // Both values are re-read on a level change; the charging state has no separate event
            // in this class.
            Level = this._battery.BatteryLevel;
            IsCharging = this._battery.IsCharging;
        }

        #endregion Private

        #region IDisposable
        public void Dispose()
        {
            // Null checks cover sources that were passed as null.
            if (_battery != null)
                this._battery.BatteryLevelChanged -= OnBatteryLevelChanged;

            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged -= OnConnectedChanged;

            GC.SuppressFinalize(this);
        }

        #endregion IDisposable
    }

#nullable restore
}
