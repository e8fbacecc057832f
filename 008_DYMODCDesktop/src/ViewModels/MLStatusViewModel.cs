/*
 * A status view model for a printer whose driver name is exactly "DYMO MobileLabeler". When the
 * printer's communication object implements IPrint, the constructor starts two background reads,
 * cutter exposure and Bluetooth discoverability, and stores the results through continuations. The
 * three IsBT flags work as a group. The constructor sets the one that matches the printer's
 * current mode. Setting any of them to true from a binding writes that mode back to the printer.
 * Every printer call shows a wait cursor and hides it in a finally block. The expose and hide
 * cutter commands are created on first access.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.Application.AllPlatforms.Interfaces;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("MLStatus", "MLStatus")]
    public class MLStatusViewModel : BaseViewModelWithServices
    {
        /// <summary>
        /// The printer this view model reads and configures. It is assigned once in the
        /// constructor, after the driver-name check.
        /// </summary>
        private readonly IPrinter _printer;
        public IPrinter Printer { get { return _printer; } }

        public MLStatusViewModel(IPrinter printer)
        {
            // The comparison is the ordinal, case-sensitive string operator. Any other driver name
            // fails construction before any field is set.
            if (printer.DriverName != "DYMO MobileLabeler") { throw new System.ArgumentException("Printer is not a MobileLabeler"); }
            _printer = printer;

            // Bluetooth Discoverablity
            if (_printer.PrinterCommunication is IPrint)
            {
                // Neither task is awaited, so the constructor returns before results arrive.
                // IsCutterExposed stays false until the continuation runs and its setter raises
                // the notification.
                GetIsCutterExposed()
                    .ContinueWith(p =>
                    {
                        this.IsCutterExposed = p.Result;
                    });
                GetDiscoverability().ContinueWith(t =>
                {
                    var ret = t.Result;
                    // A null discoverability leaves all three flags false and makes
                    // CanConnectToPrinter false.
                    if (ret != null)
                    {
                        // Only one flag becomes true and the other two keep their default of
                        // false. Any value other than General or Limited, such as
                        // NoDiscoverability, selects IsBTNotDiscoverable.
                        switch (ret)
                        {
                            case EBTDiscoverablity.General:
                                // The backing field is written instead of the property. Going
                                // through the setter would call UpdateDiscoverability and send the
                                // mode just read straight back to the printer.
                                _isBTGeneral = true;
                                OnPropertyChanged("IsBTGeneral");
                                break;
                            case EBTDiscoverablity.Limited:
                                _isBTLimited = true;
                                OnPropertyChanged("IsBTLimited");
                                break;
                            default:
                                _isBTNotDiscoverable = true;
                                OnPropertyChanged("IsBTNotDiscoverable");
                                break;
                        }
                    }
                    CanConnectToPrinter = ret != null;
                });
            }
            else
            {
                // Without IPrint, nothing is queried and connection stays unavailable.
                CanConnectToPrinter = false;
            }
        }

        /// <summary>
        /// Resolves a wait cursor from the service locator and runs the blocking cutter query on
        /// the thread pool. The finally block hides the cursor even if the query throws. The
        /// constructor's continuation consumes the bool result.
        /// </summary>
        async private Task<bool> GetIsCutterExposed()
        {
            IWaitCursor waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            waitCursor.ShowWaitCursor();
            try
            {
                return await Task.Run(() =>
                {
                    return (_printer.PrinterCommunication as ICutter).IsCutterExposed();
                });
            }
            finally
            {
                waitCursor.HiedeWaitCursor();
            }
        }

        private bool _isCutterExposed = false;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsCutterExposed
        {
            get { return _isCutterExposed; }
            set
            {
                _isCutterExposed = value;
                OnPropertyChanged("IsCutterExposed");
            }
        }

        /// <summary>
        /// Works like GetIsCutterExposed but reads the discoverability mode. The explicit nullable
        /// type argument lets the constructor treat null as "no mode read".
        /// </summary>
        async private Task<EBTDiscoverablity?> GetDiscoverability()
        {
            IWaitCursor waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            waitCursor.ShowWaitCursor();
            try
            {
                return await Task.Run<EBTDiscoverablity?>(() =>
                {
                    return (_printer.PrinterCommunication as IBTConfiguration).GetDiscoverablity();
                });
            }
            finally
            {
                waitCursor.HiedeWaitCursor();
            }
        }

        private bool _isBTGeneral;
        /// <summary>
        /// Setting true sends General to the printer. Setting false only updates the field and
        /// notifies, and nothing is sent.
        /// </summary>
        public bool IsBTGeneral
        {
            get { return _isBTGeneral; }
            set
            {
                _isBTGeneral = value;
                OnPropertyChanged("IsBTGeneral");

                if (value)
                {
                    UpdateDiscoverability(EBTDiscoverablity.General);
                }
            }
        }

        private bool _isBTLimited;
        public bool IsBTLimited
        {
            get { return _isBTLimited; }
            // The setter delegates to an async void method. The property returns as soon as the
            // printer write has been started, not when it has finished.
            set { SetIsLimited(value); }
        }

        async private void SetIsLimited(bool value)
        {
            // The field and the notification are updated before the await, so the UI reflects the
            // choice while the write is still running.
            _isBTLimited = value;
            OnPropertyChanged("IsBTLimited");
            if (value)
            {
                await UpdateDiscoverabilityAsync(EBTDiscoverablity.Limited);
            }
        }

        private bool _isBTNotDiscoverable;
        public bool IsBTNotDiscoverable
        {
            get { return _isBTNotDiscoverable; }
            set { SetIsBTNotDiscoverable(value); }
        }

        /// <summary>
        /// Mirrors SetIsLimited for NoDiscoverability. The field is updated first, and the printer
        /// is written only when the value is true.
        /// </summary>
        async private void SetIsBTNotDiscoverable(bool value)
        {
            _isBTNotDiscoverable = value;
            OnPropertyChanged("IsBTNotDiscoverable");
            if (value)
            {
                await UpdateDiscoverabilityAsync(EBTDiscoverablity.NoDiscoverability);
            }
        }

        private bool _canConnectToPrinter;
        public bool CanConnectToPrinter
        {
            get { return _canConnectToPrinter; }
            set
            {
                _canConnectToPrinter = value;
                OnPropertyChanged("CanConnectToPrinter");
            }
        }

        #region ExposeCutterCommand Command
        /// <summary>
        /// Command to expose the cutter.
        /// </summary>
        private DelegateCommand _exposeCutterCommand = null;

        /// <summary>
        /// Gets the command to expose the cutter.
        /// </summary>
        public ICommand ExposeCutterCommand
        {
            get
            {
                // Created lazily and cached, so every read returns the same command instance.
                return _exposeCutterCommand ?? (_exposeCutterCommand = new DelegateCommand(OnExposeCutter));
            }
        }

        /// <summary>
        /// Exposes the cutter.
        /// </summary>
        private void OnExposeCutter()
        {
            var cutter = (_printer.PrinterCommunication as ICutter);
            // If the communication object does not implement ICutter, the cast yields null and the
            // command does nothing.
            cutter?.ExposeCutter();
        }
        #endregion

        #region HideCutterCommand Command
        /// <summary>
        /// Command to hide the cutter.
        /// </summary>
        private DelegateCommand _hideCutterCommand = null;

        /// <summary>
        /// Gets the command to hide the cutter.
        /// </summary>
        public ICommand HideCutterCommand
        {
            get
            {
                return _hideCutterCommand ?? (_hideCutterCommand = new DelegateCommand(OnHideCutter));
            }
        }

        /// <summary>
        /// Hides the cutter.
        /// </summary>
        private void OnHideCutter()
        {
            (_printer.PrinterCommunication as ICutter).HideCutter();
        }
        #endregion

        /// <summary>
        /// An async void wrapper that lets the non-async IsBTGeneral setter start the write without
        /// awaiting it.
        /// </summary>
        async private void UpdateDiscoverability(EBTDiscoverablity disc)
        {
            await UpdateDiscoverabilityAsync(disc);
        }

        /// <summary>
        /// Shows a wait cursor and runs the write on the thread pool. Only the three known modes
        /// are forwarded. Any other enum value finishes without contacting the printer, and the
        /// cursor is still hidden in finally.
        /// </summary>
        async private Task UpdateDiscoverabilityAsync(EBTDiscoverablity disc)
        {
            IWaitCursor waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            waitCursor.ShowWaitCursor();
            try
            {
                await Task.Run(() =>
                {
                    var btConfiguration = _printer.PrinterCommunication as IBTConfiguration;
                    if (disc == EBTDiscoverablity.General)
                    {
                        btConfiguration.SetDiscoverablity(EBTDiscoverablity.General);
                    }
                    else if (disc == EBTDiscoverablity.Limited)
                    {
                        btConfiguration.SetDiscoverablity(EBTDiscoverablity.Limited);
                    }
                    else if (disc == EBTDiscoverablity.NoDiscoverability)
                    {
                        btConfiguration.SetDiscoverablity(EBTDiscoverablity.NoDiscoverability);
                    }
                });
            }
            finally
            {
                waitCursor.HiedeWaitCursor();
            }
        }
    }
}
