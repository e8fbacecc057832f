/*
 * Controller for the dialog that shows a detected label. It shows a scaled preview of the label,
 * its long display name, a details string and a roll status view. All of these are filled from a
 * LabelDetectedViewModel through one-way bindings. Binding paths start at LabelWrapper and walk
 * into its members, so the view follows whatever wrapper the view model exposes. Outlets are
 * connected from the "LabelDetected" nib and can be disposed and cleared as a group.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;
using System.Diagnostics.CodeAnalysis;

namespace DYMO.DCDesktop.Mac.Storyboards.Dialogs
{
	/// <summary>
	/// Exposes the class to Objective-C under this name, so the nib can instantiate it.
	/// </summary>
	[Register("LabelDetectedController")]
	public class LabelDetectedController : BaseVMNoNewViewController<LabelDetectedViewModel>
	{
		#region construct and destruct

		#region native initializers
		public LabelDetectedController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public LabelDetectedController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// This constructor loads the interface from the "LabelDetected" nib in the main bundle.
		/// </summary>
		public LabelDetectedController() : base("LabelDetected", NSBundle.MainBundle)
		{
			Initialize();
		}

		private void Initialize()
		{

		}
		#endregion

		#endregion

		#region protected functions

		protected override void SetControlProperties()
		{
			// The preview shrinks or grows to fit the control, unlike the fixed-size preview
			// dialog.
			_labelViewerControl.ScaleToFit = true;
			_nameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
			_nameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body, UIColors.Transparent, UIColors.TextColor);
			_nameTextField.LineBreakMode = NSLineBreakMode.TruncatingTail;
		}

		protected override void InitializeBindings()
		{
			// Without a view model there is nothing to bind, so no bindings are created.
			if (ViewModel == null)
				return;
			// The source path resolves LabelWrapper first and then its Label, and the result is
			// pushed into the viewer's Label property.
			Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
				.FromSource(ViewModel, nameof(LabelDetectedViewModel.LabelWrapper) + "." + nameof(ILabelWrapper.Label))
				.ToDestination(_labelViewerControl, nameof(LabelViewerControl.Label))
				.OneWay()
				.Bind());

			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, nameof(LabelDetectedViewModel.LabelWrapper) + "." + nameof(ILabelWrapper.DisplayLongName))
				.ToDestination(_nameTextField, "StringValue")
				.OneWay()
				.Bind());

			// This path goes three levels deep, through LabelWrapper and DisplayNameWrapper to
			// Details.
			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, nameof(LabelDetectedViewModel.LabelWrapper) + "." + nameof(ILabelWrapper.DisplayNameWrapper) + "." + nameof(ILabelDisplayNameWrapper.Details))
				.ToDestination(_detailsTextField, "StringValue")
				.OneWay()
				.Bind());

			// Unlike the other three bindings, this one is marked OnMainThread. The roll status
			// view model is handed over whole to the view's ViewModel property.
			Bindings.Add(Binding<DCDesktop.ViewModels.PrinterInfo.RollStatusViewModel>.Create()
							.FromSource(ViewModel, nameof(LabelDetectedViewModel.RollStatusVM))
							.ToDestination(_rollStatusView, "ViewModel")
							.OneWay()
							.OnMainThread()
							.Bind());
		}
		#endregion

		#region outlets

		[Outlet]
		private NSTextField _detailsTextField { get; set; }

		[Outlet]
		private LabelViewerControl _labelViewerControl { get; set; }

		[Outlet]
		private NSTextField _nameTextField { get; set; }

		[Outlet]
		private RollStatusView _rollStatusView { get; set; }

		/// <summary>
		/// Each outlet is disposed and set to null independently, so outlets that were never
		/// connected are skipped.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_detailsTextField != null)
			{
				_detailsTextField.Dispose();
				_detailsTextField = null;
			}

			if (_labelViewerControl != null)
			{
				_labelViewerControl.Dispose();
				_labelViewerControl = null;
			}

			if (_nameTextField != null)
			{
				_nameTextField.Dispose();
				_nameTextField = null;
			}

			if (_rollStatusView != null)
			{
				_rollStatusView.Dispose();
				_rollStatusView = null;
			}
		}

		#endregion
	}
}
