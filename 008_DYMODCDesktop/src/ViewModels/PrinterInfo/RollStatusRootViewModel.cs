/*
 * Adapts a printer communication object into roll state for views. It checks which interfaces the
 * object implements and relays its connection and roll-status events as plain events with null
 * arguments. Consumable, label count, SKU and validity are exposed through virtual properties that
 * side-specific subclasses override. It also owns the RollStatusViewModel instances it creates,
 * disposing them on release or on its own Dispose.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollStatusRootViewModel: IDisposable
    {
        public event EventHandler ConnectedChanged;
        public event EventHandler RollStatusChanged;

        /// <summary>
        /// Marked Conditional, so calls to it are compiled away unless the TESTLOG symbol is
        /// defined.
        /// </summary>
        [System.Diagnostics.Conditional("TESTLOG")]
        private void Log(string func)
        {
            var type = this is RollStatusLeftViewModel ? "Left" :
                       this is RollStatusRightViewModel ? "Right" : "Normal";
            var name = (this.PrinterInfo as BaseLegacyPrinterCommunication)?.PrinterName;
            System.Console.WriteLine($"RollStatusRootViewModel({GetHashCode()})[{type}][{name}]::{func}");
        }

        /// <summary>
        /// Every view model handed out by NewVM, kept so Dispose can dispose the rest.
        /// </summary>
        private List<RollStatusViewModel> _viewModels = new List<RollStatusViewModel>();

        public RollStatusRootViewModel(IPrinterCommunication printerCommunication)
        {
            PrinterCommunication = printerCommunication;

            // When the object implements IPrinterConnected, both connection events are hooked. If
            // both fire for one change, listeners get ConnectedChanged twice.
            if (this.PrinterInfo != null)
            {
                if (this.PrinterInfo is IPrinterConnected printer)
                {
                    printer.ConnectionChanged += OnConnectedChanged;
                }

                this.PrinterInfo.IsConnectedChanged += OnConnectedChanged;
            }

            if (IsSupported)
            {
                RollStatus.RollStatusChanged += OnRollStatusChanged;
            }
        }

        public RollStatusViewModel NewVM()
        {
            var vm = new RollStatusViewModel(this);
            _viewModels.Add(vm);
            return vm;
        }

        /// <summary>
        /// A view model not in the list is ignored and is not disposed.
        /// </summary>
        public void ReleaseVM(RollStatusViewModel vm)
        {
            if (!_viewModels.Contains(vm))
                return;

            _viewModels.Remove(vm);

            vm.Dispose();
        }

        /// <summary>
        /// Forwards the sender but drops the bool and passes null arguments.
        /// </summary>
        private void OnConnectedChanged(object sender, bool e)
        {
            ConnectedChanged?.Invoke(sender, null);
        }

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            RollStatusChanged?.Invoke(sender, null);
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions. PrinterCommunication is get-only, so the same
        /// interface checks give the same result here.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.PrinterInfo != null)
            {
                if (this.PrinterInfo is IPrinterConnected printer)
                {
                    printer.ConnectionChanged -= OnConnectedChanged;
                }
                this.PrinterInfo.IsConnectedChanged -= OnConnectedChanged;
            }

            if (IsSupported)
            {
                RollStatus.RollStatusChanged -= OnRollStatusChanged;
            }

            _viewModels.ForEach(vm => vm.Dispose());
            _viewModels.Clear();
        }

        public IPrinterCommunication PrinterCommunication { get; }
        public IPrinterInfo PrinterInfo => PrinterCommunication as IPrinterInfo;
        public IRollStatus RollStatus => PrinterCommunication as IRollStatus;

        public bool IsSupported => RollStatus != null;

        public bool IsConnected => this.PrinterInfo?.IsConnected == true;

        /// <summary>
        /// Only OK counts, and an unsupported roll is never valid.
        /// </summary>
        public bool IsRollValid
        {
            get
            {
                if (!IsSupported)
                    return false;

                return RollValidity == ERollValidity.OK;
            }
        }

        /// <summary>
        /// A null roll status gives null.
        /// </summary>
        public virtual ILabelInfo<IPaperInfo> CurrentConsumable =>
            RollStatus?.CurrentConsumable;

        /// <summary>
        /// Zero when there is no roll status, the same as an empty roll.
        /// </summary>
        public virtual int LabelsRemaining => RollStatus?.LabelsRemaining ?? 0;

        public virtual string SkuNumber => RollStatus?.SkuNumber;

        public virtual ERollValidity RollValidity => RollStatus?.RollValidity ?? ERollValidity.Unknown;
    }
}
