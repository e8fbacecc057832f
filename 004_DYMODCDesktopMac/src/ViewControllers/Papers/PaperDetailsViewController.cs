/*
 * Shows a paper selection button and a details panel, both driven by a PaperRegionViewModel.
 * ViewDidLoad attaches the menu item to the button, hides its label preview and opens its popup
 * above it. InitializeBindings then feeds roll status, the current label, display strings and
 * details mode from the view model to both controls, and keeps ViewDetails in sync with the
 * button's IsOpen. Assigning a new view model after the view has appeared clears and rebuilds
 * these bindings.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Papers
{
	[Register("PaperDetailsViewController")]
	public partial class PaperDetailsViewController : BaseVMNoNewViewController<PaperRegionViewModel>
	{
		public PaperDetailsViewController(NativeHandle handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public PaperDetailsViewController(NSCoder coder) : base(coder)
		{
		}

		public PaperDetailsViewController() : base("PaperDetails", NSBundle.MainBundle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			_paperSelectionButton.AddMenuItem(_menuItem);
			_paperSelectionButton.SetLabelPreviewVisibility(false);
			_paperSelectionButton.PopUpLocation = EPopUpLocation.Top;
		}


		/// <summary>
		/// Nothing is done here before the view has appeared. After that, the old bindings are
		/// cleared first so the controls stop following the previous view model.
		/// </summary>
		protected override void OnViewModelSet()
		{
			if (IsAlreadyAppeared)
			{
				ClearBindings();
				InitializeBindings();
			}
		}

		protected override void InitializeBindings()
		{
			Bindings.Add(Binding<RollStatusRootViewModel>.Create().FromSource(ViewModel, "RollStatusRootVM").ToDestination(_paperSelectionButton, "RollStatusRootVM").OneWay().Bind());
			Bindings.Add(Binding<RollStatusRootViewModel>.Create().FromSource(ViewModel, "RollStatusRootVM").ToDestination(_detailsView, "RollStatusRootVM").OneWay().Bind());
			// These bindings apply their updates on the main thread, which AppKit controls
			// require.
			Bindings.Add(Binding<ILabel<ILayoutManager>>.Create().FromSource(ViewModel, "CurrentLabelInfoWrapper.Label").ToDestination(_paperSelectionButton, "Label").OneWay().OnMainThread().Bind());
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, "CurrentLabelInfoWrapper.DisplayLongName").ToDestination(_paperSelectionButton, "DisplayLongName").OneWay().OnMainThread().Bind());
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, "CurrentLabelInfoWrapper.DisplayNameWrapper.Details").ToDestination(_paperSelectionButton, "Details").OneWay().OnMainThread().Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, "DetailsMode").ToDestination(_paperSelectionButton, "DetailsMode").OneWay().OnMainThread().Bind());
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, "DetailsMode").ToDestination(_detailsView, "DetailsMode").OneWay().OnMainThread().Bind());
			Bindings.Add(Binding<ILabelInfo<IPaperInfo>>.Create().FromSource(ViewModel, "CurrentLabelInfo").ToDestination(_paperSelectionButton, "CurrentLabelInfo").OneWay().IgnoreComparison().Bind());
			Bindings.Add(Binding<MultipleLabelInfoWrapper>.Create().FromSource(ViewModel, "DetailsLabelInfoWrapper").ToDestination(_detailsView, "SelectedWrapper").OneWay().Bind());
			Bindings.Add(Binding<System.Windows.Input.ICommand>.Create().FromSource(ViewModel, "SwitchToDetectedCommand").ToDestination(_paperSelectionButton, "SwitchLabelCommand").OneWay().Bind());
			// This binding is two-way, so opening or closing the popup also writes ViewDetails
			// back to the view model.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, "ViewDetails").ToDestination(_paperSelectionButton, "IsOpen").TwoWay().Bind());
			// These commands are assigned directly, so they are read once per binding pass; a
			// command replaced later on the same view model is not picked up.
			_paperSelectionButton.OpenClosePopupCommand = ViewModel.OpenClosePopupCommand;
			_detailsView.CancelCommand = ViewModel.CancelCommand;
			_detailsView.OKCommand = ViewModel.SetLabelCommand;
		}
	}
}
