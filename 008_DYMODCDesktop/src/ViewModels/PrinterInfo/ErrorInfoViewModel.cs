/*
 * Exposes a printer's current error messages to the UI as a has-errors flag and a newline-joined
 * summary. It handles the error source's change event. When that same object also implements the
 * printer-info interface, it handles its connection event too, so errors count only while the
 * printer is connected. Dispose detaches whichever handlers were attached.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Public.Interfaces;
using System;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
#nullable enable
    public class ErrorInfoViewModel : BaseViewModel, IDisposable
    {
        #region Fields
        private readonly IPrinterError? _printerError;
        private readonly IPrinterInfo? _printerInfo;

        #endregion //Fields
        #region Constructors

        internal ErrorInfoViewModel(IPrinterError? printerError)
        {
            _printerError = printerError;

            if (_printerError != null)
                _printerError.PrinterErrorsChanged += OnPrinterErrorsChanged;

            // Connection info comes from the same object through a type test. If the test fails,
            // _printerInfo stays null and HasErrors is always false.
            if (_printerError is IPrinterInfo printerInfo)
            {
                _printerInfo = printerInfo;
                _printerInfo.IsConnectedChanged += OnPrinterConnectionChanged;
            }
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Needs both a live connection and at least one message; a null or empty array gives
        /// false.
        /// </summary>
        public bool HasErrors => _printerInfo is { IsConnected: true } && _printerError?.Errors?.Length > 0;

        /// <summary>
        /// Built regardless of the connection; for example, two messages come out on two lines.
        /// </summary>
        public string ErrorSummary => _printerError?.Errors != null ? string.Join(Environment.NewLine, _printerError.Errors) : string.Empty;

        #endregion // Properties
        #region Private

        private void OnPrinterErrorsChanged(object? sender, string[] e)
        {
            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(ErrorSummary));
        }
        private void OnPrinterConnectionChanged(object? sender, bool e)
        {
            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(ErrorSummary));
        }

        #endregion // Private

        #region IDisposable

        public void Dispose()
        {
            if (_printerError != null)
                _printerError.PrinterErrorsChanged -= OnPrinterErrorsChanged;

            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged -= OnPrinterConnectionChanged;

            GC.SuppressFinalize(this);
        }

        #endregion //IDisposable

    }
#nullable restore
}
