/*
 * Drives a two-page wizard for adding a network printer. SearchForPrintersCommand loops Zeroconf
 * (mDNS/DNS-SD) discovery for HTTP and PDL-datastream services until its cancellation token fires.
 * Each host found is turned into printer entries on the main thread and added once per display
 * name. The chosen printer and optional desired name gate NextCommand, which refuses names already
 * installed. Next cancels the search and installs the printer, moving the page flags from first
 * page through installing to complete, with HasError recording failure; Cancel and Dispose also
 * cancel the search.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Zeroconf;

namespace DYMO.DCDesktop.ViewModels
{
	[Storyboard("AddNetworkPrinter", "AddNetworkPrinter")]
	public class AddNetworkPrinterViewModel : BaseViewModelWithServices, IDisposable
	{
        /// <summary>
        /// Replaced on every search pass; cancelling the current one ends the search loop.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

		private INetworkPrinterHelper _helper;
		private IDiscoverNetworkPrintersHelpers _diiscoverPrintersHelpers;
		/// <summary>
		/// A snapshot of installed printer names taken in the constructor, which CanNext checks
		/// against; it is not refreshed afterwards.
		/// </summary>
		private IEnumerable<string> _printerNames;

		private EnumerableCollection<DiscoveredNetworkPrinter> _discoveredPrinters;
		public EnumerableCollection<DiscoveredNetworkPrinter> DiscoveredPrinters
		{
			get { return _discoveredPrinters; }
			set
            {
				_discoveredPrinters = value;
				OnPropertyChanged("DiscoveredPrinters");
			}
		}


		private DiscoveredNetworkPrinter _selectedPrinter;
		public DiscoveredNetworkPrinter SelectedPrinter
		{
			get
			{
				return _selectedPrinter;
			}
			set
			{
				_selectedPrinter = value;
				OnPropertyChanged("SelectedPrinter");
				// Both the command and the global manager are told to requery, so the Next button
				// re-runs CanNext after the selection changes.
				_nextCommand?.RaiseCanExecuteChanged();
				DYMOCommandManager.Instance.InvalidateRequerySuggested();
			}
		}

		private string _desiredPrinterName;
		public string DesiredPrinterName
        {
			get
            {
				return _desiredPrinterName;
			}
			set
            {
				_desiredPrinterName = value;
				OnPropertyChanged("DesiredPrinterName");
				_nextCommand?.RaiseCanExecuteChanged();
				DYMOCommandManager.Instance.InvalidateRequerySuggested();
			}
		}

		private bool _isOnFirstPage = true;
		public bool IsOnFirstPage
        {
			get
            {
				return _isOnFirstPage;
			}
			set
            {
				_isOnFirstPage = value;
				OnPropertyChanged("IsOnFirstPage");
			}
		}

		private bool _isInstalling;
		public bool IsInstalling
        {
			get
            {
				return _isInstalling;
			}
			set
            {
				_isInstalling = value;
				OnPropertyChanged("IsInstalling");
			}
		}

		private bool _isComplete;
		public bool IsComplete
        {
			get
            {
				return _isComplete;
			}
			set
            {
				_isComplete = value;
				OnPropertyChanged("IsComplete");
			}
		}

		private bool _hasError;
		public bool HasError
        {
			get
            {
				return _hasError;
			}
			set
            {
				_hasError = value;
				OnPropertyChanged("HasError");
			}
		}

		private bool _printersFound;
		public bool PrintersFound
        {
			get
            {
				return _printersFound;
			}
			set
            {
				_printersFound = value;
				OnPropertyChanged("PrintersFound");
			}
		}

		private DelegateCommand _cancelCommand;
		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel)); }
		}
		private void OnCancel()
        {
            // Null-conditional because the search may never have started.
            _cancellationTokenSource?.Cancel();
			UserInteractionService.CloseWindowWithDataContext(this, false);
		}

		/// <summary>
		/// Lock object guarding additions to DiscoveredPrinters.
		/// </summary>
		private object _printerSync = new object();

		private DelegateCommand _nextCommand;
		public ICommand NextCommand
		{
			get { return _nextCommand ?? (_nextCommand = new DelegateCommand(OnNext, CanNext)); }
		}
		private async void OnNext()
        {
            // Expects a search to have created the token source already.
            _cancellationTokenSource.Cancel();
			IsOnFirstPage = false;
			IsInstalling = true;
			var helper = ServiceLocator.Instance.CreateTypeFromInterface<INetworkPrinterHelper>();
			// IsInstalling stays true during the await. IsComplete is set afterwards whether or
			// not the install succeeded.
			var didSucceed = await helper.AddPrinterFromHost(SelectedPrinter, DesiredPrinterName);
			HasError = !didSucceed;
			IsInstalling = false;
			IsComplete = true;
		}

		private bool CanNext()
        {
			bool returnValue = false;
			if (SelectedPrinter != null)
			{
				// With an empty desired name the discovered name is used. For example, a selected
				// printer "Lab1" with "Lab1" already installed disables Next. The comparison is
				// case-sensitive.
				var name = (!string.IsNullOrEmpty(DesiredPrinterName)) ? DesiredPrinterName : SelectedPrinter.DisplayName;
				returnValue = !_printerNames.Contains(name);
			}
			return returnValue;
		}

		private DelegateCommand _searchForPrintersCommand;
		public ICommand SearchForPrintersCommand
		{
			get { return _searchForPrintersCommand ?? (_searchForPrintersCommand = new DelegateCommand(OnSearchForPrinters)); }
		}
		private async void OnSearchForPrinters()
        {
			var supportedServices = new List<string>() { "_http._tcp.local.", "_pdl-datastream._tcp.local." };

			var cancelled = false;
			while (!cancelled)
            {
                // A fresh source each pass, so a cancel reaches whichever scan is currently
                // running.
                _cancellationTokenSource = new CancellationTokenSource();
				try
				{
					// This delay takes no token, so cancellation is only observed inside
					// ResolveAsync. Each pass is a 1 s pause, then a 3 s scan retried up to 2
					// times, 2000 ms apart.
					await Task.Delay(1000);
					
					var hosts = await ZeroconfResolver.ResolveAsync(supportedServices, TimeSpan.FromSeconds(3), 2, 2000, null, _cancellationTokenSource.Token);
					foreach (var host in hosts)
					{
						// Only ever set to true, once any host answers.
						PrintersFound = true;
						OnPrinterFound(host);
					}
				}
				catch (Exception e) when ((e is TaskCanceledException) || (e is OperationCanceledException))
				{
					// Cancellation is the loop's only exit.
					cancelled = true;
				}
			}
        }
		public AddNetworkPrinterViewModel()
		{
			_helper = ServiceLocator.Instance.CreateTypeFromInterface<INetworkPrinterHelper>();
			_diiscoverPrintersHelpers = ServiceLocator.Instance.CreateTypeFromInterface<IDiscoverNetworkPrintersHelpers>();
			DiscoveredPrinters = new EnumerableCollection<DiscoveredNetworkPrinter>();
			_printerNames = _helper.GetInstalledPrinterNames();
		}

		private void OnPrinterFound(IZeroconfHost host)
        {
			// Additions are marshalled to the main thread because the UI binds to the collection.
			ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(
				() =>
				{
					lock (_printerSync)
					{
						var printers = _diiscoverPrintersHelpers.GetDiscoveredPrinters(host);
						foreach (var discoveredPrinter in printers)
						{
							// Hosts answer on every pass, so entries are matched by DisplayName
							// and only the first one seen is kept.
							if ((!DiscoveredPrinters.Any(p => p.DisplayName == discoveredPrinter.DisplayName)))
							{
								DiscoveredPrinters.Add(discoveredPrinter);
							}
						}
					}
				});
		}

		public void Dispose()
        {
            // Stops any running search when the dialog is disposed.
            _cancellationTokenSource?.Cancel();
		}
	}
}
