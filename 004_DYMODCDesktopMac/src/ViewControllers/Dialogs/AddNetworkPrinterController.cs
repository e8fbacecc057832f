using System;
using System.ComponentModel;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Helpers;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
	/// <summary>
	/// Dialog that scans for network printers, lets the user pick and name one, then shows
	/// installation progress and the result.
	/// </summary>
	[Register("AddNetworkPrinterController")]
	public class AddNetworkPrinterController : BaseVMNoNewViewController<AddNetworkPrinterViewModel>
	{
		private bool _isInstalling;
		private bool _isComplete;

		/// <summary>
		/// Set through a binding from the view model; the progress text needs SelectedPrinter to be
		/// non-null whenever installing turns true.
		/// </summary>
		public bool IsInstalling
		{
			get
			{
				return _isInstalling;
			}
			set
			{
				_isInstalling = value;

				if (value)
				{
					// The installing text names the selected printer, so it is built at the moment
					// installing starts.
					_instructionsTextField.StringValue =
						string.Format(InstallationPageLoc.Install_Progress_1, ViewModel.SelectedPrinter.DisplayName);
					_progressIndicator.StartAnimation(this);
				}
				else
				{
					_progressIndicator.StopAnimation(this);
				}
			}
		}

		/// <summary>
		/// Only the change to true updates the text; setting it to false leaves the last message in
		/// place.
		/// </summary>
		public bool IsComplete
		{
			get
			{
				return _isComplete;
			}
			set
			{
				_isComplete = value;

				if (value)
				{
					// HasError is read when completion is reported, so it must be set before
					// IsComplete becomes true.
					_instructionsTextField.StringValue =
						ViewModel.HasError
							? InstallationPageLoc.Install_Error_1
							: string.Format(InstallationPageLoc.Install_Success_1, ViewModel.SelectedPrinter.DisplayName);
				}
			}
		}

		#region Constructors

		// Called when created from unmanaged code
		public AddNetworkPrinterController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public AddNetworkPrinterController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public AddNetworkPrinterController() : base("AddNetworkPrinter", NSBundle.MainBundle)
		{
			Initialize();
		}
		#endregion


		#region Override Methods

		void Initialize()
		{
		}

		protected override void SetControlProperties()
		{
			_mainView.WantsLayer = true;
			_mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;
			_mainView.Layer.CornerRadius = 5;
			
			_printersCollectionView.RegisterNib(
				new NSNib("NetworkPrinterCollectionViewItem", NSBundle.MainBundle),
				"networkPrinterItem");

			// The collection view does not keep a strong hold on its delegate, so this delegate is
			// kept alive only as long as something else refers to it.
			CollectionViewChangedDelegate collDelegate = new CollectionViewChangedDelegate();
			collDelegate.SelectionChanged += CollDelegate_SelectionChanged;
			_printersCollectionView.Delegate = collDelegate;

			// The data source is built over the live DiscoveredPrinters collection and is replaced
			// whenever that collection changes.
			_printersCollectionView.DataSource = new NetworkPrinterDataSource(ViewModel.DiscoveredPrinters);
			ViewModel.DiscoveredPrinters.CollectionChanged += DiscoveredPrinters_CollectionChanged;

			_scanningTextField.StringValue = PrinterSelectPageLoc.NoPrinters;
			_scanningTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body, UIColors.Transparent, UIColors.TextColor);

			_titleTextField.StringValue = MainWindowLoc.Window_Caption;
			_titleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title);

			_instructionsTextField.StringValue = PrinterSelectPageLoc.PrinterInstructions;
			_instructionsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);

			_availableTitleTextField.StringValue = PrinterSelectPageLoc.AvailablePrinters;
			_availableTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);

			_nextButton.Text = MainWindowLoc.Footer_Next;
			_nextButton.Style = DYMOButton.EDYMOButtonStyle.Primary;

			_cancelButton.Text = MainWindowLoc.Footer_Cancel;
			_cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;

			_finishedButton.Text = MainWindowLoc.Footer_Finish;
			_finishedButton.Style = DYMOButton.EDYMOButtonStyle.Primary;

			_changePrinterTitleTextField.StringValue = PrinterSelectPageLoc.PrinterNameHint;
			_changePrinterDescTextField.StringValue = PrinterSelectPageLoc.PrinterNameTooltip;
		}

		protected override void InitializeBindings()
		{
			// The "no printers" label is hidden as soon as any printer is found.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.PrintersFound)
											 .ToDestination(_scanningTextField, a => a.Hidden)
											 .OneWay()
											 .Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.IsInstalling)
											 .ToDestination(this, a => a.IsInstalling)
											 .OneWay()
											 .Bind());
			// InverseBoolConverter shows the progress panel while installing and hides it
			// otherwise; the views for the finished step and the first page follow the same rule.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.IsInstalling)
											 .ToDestination(_inProgressView, a => a.Hidden)
											 .WithConverter(new InverseBoolConverter())
											 .OneWay()
											 .Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.IsComplete)
											 .ToDestination(this, a => a.IsComplete)
											 .OneWay()
											 .Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.IsComplete)
											 .ToDestination(_finishedView, a => a.Hidden)
											 .WithConverter(new InverseBoolConverter())
											 .OneWay()
											 .Bind());
			// This binding is two-way so the view model always holds the name typed into the
			// field. A plain text field tells of typing only through its Changed event.
			Bindings.Add(Binding<string>.Create().FromSource(_printerNameTextField, a => a.StringValue)
											.ToDestination(ViewModel, a => a.DesiredPrinterName)
											.OnSourceEvent(_printerNameTextField, "Changed")
											.Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_nextButton)
										 .Execute(ViewModel.NextCommand)
										 .Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelButton)
										 .Execute(ViewModel.CancelCommand)
										 .Bind());
			// Finish and Cancel both run CancelCommand, which closes the dialog.
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_finishedButton)
										 .Execute(ViewModel.CancelCommand)
										 .Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, a => a.IsOnFirstPage)
											 .ToDestination(_printerSelectView, a => a.Hidden)
											 .WithConverter(new InverseBoolConverter())
											 .OneWay()
											 .Bind());
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			View.Window.MakeTransparent();
			// The printer scan starts every time the dialog appears, not only on the first load.
			ViewModel.SearchForPrintersCommand.Execute(null);
		}

		private void CollDelegate_SelectionChanged(object sender, EventArgs e)
		{
			// A change to the selection updates SelectedPrinter; an empty selection clears it to
			// null.
			var selectedItems = _printersCollectionView.SelectionIndexPaths;

			if (selectedItems.Count == 0)
			{
				ViewModel.SelectedPrinter = null;
			}
			else
			{
				// Only the first selected index is used, so if several items are selected, the
				// others are ignored.
				var path = selectedItems.First() as NSIndexPath;

				// Work out the printer
				if (_printersCollectionView.GetItem(path.Item) is NetworkPrinterCollectionViewItem item)
				{
					ViewModel.SelectedPrinter = item.Printer;
				}
			}

			// Command states are checked again so the Next button reflects the new selection.
			DYMOCommandManager.Instance.InvalidateRequerySuggested();
		}

		private void DiscoveredPrinters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Replacing the data source makes the collection view reload with the current list of
			// printers.
			_printersCollectionView.DataSource = new NetworkPrinterDataSource(ViewModel.DiscoveredPrinters);
		}
		#endregion


		#region Outlets

		[Outlet]
		NSTextField _availableTitleTextField { get; set; }

		[Outlet]
		DYMOButton _cancelButton { get; set; }

		[Outlet]
		NSTextField _changePrinterDescTextField { get; set; }

		[Outlet]
		NSTextField _changePrinterTitleTextField { get; set; }

		[Outlet]
		DYMOButton _finishedButton { get; set; }

		[Outlet]
		NSView _finishedView { get; set; }

		[Outlet]
		NSView _inProgressView { get; set; }

		[Outlet]
		NSTextField _instructionsTextField { get; set; }

		[Outlet]
		NSView _mainView { get; set; }

		[Outlet]
		DYMOButton _nextButton { get; set; }

		[Outlet]
		NSTextField _printerNameTextField { get; set; }

		[Outlet]
		NSCollectionView _printersCollectionView { get; set; }

		[Outlet]
		NSView _printerSelectView { get; set; }

		[Outlet]
		NSProgressIndicator _progressIndicator { get; set; }

		[Outlet]
		NSTextField _scanningTextField { get; set; }

		[Outlet]
		NSTextField _titleTextField { get; set; }

		void ReleaseDesignerOutlets()
		{
			if (_availableTitleTextField != null)
			{
				_availableTitleTextField.Dispose();
				_availableTitleTextField = null;
			}

			if (_cancelButton != null)
			{
				_cancelButton.Dispose();
				_cancelButton = null;
			}

			if (_changePrinterDescTextField != null)
			{
				_changePrinterDescTextField.Dispose();
				_changePrinterDescTextField = null;
			}

			if (_changePrinterTitleTextField != null)
			{
				_changePrinterTitleTextField.Dispose();
				_changePrinterTitleTextField = null;
			}

			if (_finishedButton != null)
			{
				_finishedButton.Dispose();
				_finishedButton = null;
			}

			if (_finishedView != null)
			{
				_finishedView.Dispose();
				_finishedView = null;
			}

			if (_inProgressView != null)
			{
				_inProgressView.Dispose();
				_inProgressView = null;
			}

			if (_instructionsTextField != null)
			{
				_instructionsTextField.Dispose();
				_instructionsTextField = null;
			}

			if (_mainView != null)
			{
				_mainView.Dispose();
				_mainView = null;
			}

			if (_nextButton != null)
			{
				_nextButton.Dispose();
				_nextButton = null;
			}

			if (_printerNameTextField != null)
			{
				_printerNameTextField.Dispose();
				_printerNameTextField = null;
			}

			if (_printersCollectionView != null)
			{
				_printersCollectionView.Dispose();
				_printersCollectionView = null;
			}

			if (_printerSelectView != null)
			{
				_printerSelectView.Dispose();
				_printerSelectView = null;
			}

			if (_progressIndicator != null)
			{
				_progressIndicator.Dispose();
				_progressIndicator = null;
			}

			if (_scanningTextField != null)
			{
				_scanningTextField.Dispose();
				_scanningTextField = null;
			}

			if (_titleTextField != null)
			{
				_titleTextField.Dispose();
				_titleTextField = null;
			}
		}

		#endregion
	}
}
