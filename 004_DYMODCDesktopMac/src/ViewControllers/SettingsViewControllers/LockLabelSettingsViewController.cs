/*
 * Runs the lock-label-layout settings pane. InitializeBindings sets the background, fills and
 * styles the labels, and binds the view model's Locked flag to a toggle switch and its
 * LockedMessage to a state label. The state text passes through no converter, so the wording for
 * each lock state comes from the view model. Each call of InitializeBindings adds two more
 * bindings.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
	[Register(nameof(LockLabelSettingsViewController))]
	public class LockLabelSettingsViewController : BaseVMNoNewViewController<LockLabelLayoutViewModel>
	{
		#region Constructors

		#region Constructors

		// Called when created from unmanaged code
		public LockLabelSettingsViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public LockLabelSettingsViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Builds the controller in code from the LockLabelSettingsView resource in the main
		/// bundle. The outlets are filled only if that name matches.
		/// </summary>
		public LockLabelSettingsViewController() : base("LockLabelSettingsView", NSBundle.MainBundle)
		{
			Initialize();
		}

		void Initialize()
		{

		}
		#endregion

		protected override void InitializeBindings()
		{
			// WantsLayer must precede the next line, which reads View.Layer and assumes a layer
			// exists.
			View!.WantsLayer = true;
			View.Layer!.BackgroundColor = UIColors.UIMain.CGColor;

			ConfigureTextFields();
			ConfigureBindings();
		}

		private void ConfigureTextFields()
		{
			//set appearance of all NSTextFields from StoryBoard
			_lockStateTextField.Cell = new VerticallyCenteredTextFieldCell();

			// The state label gets no fixed text here, because LockedMessage supplies it through
			// the binding.
			_lockLabelTitleTextField.StringValue = PreferencesLoc.LockLabelLayout;

			_lockLabelLongText.StringValue = PreferencesLoc.LockLabelLayoutLongText;

			//set labels font  
			_lockLabelTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
			_lockStateTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
			_lockLabelLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
		}

		private void ConfigureBindings()
		{
			// Links Locked to the switch's Checked property with no OneWay call, unlike the
			// message binding.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.Locked))
				.ToDestination(_lockLabelToggleSwitch, "Checked")
				.Bind());

			// OneWay means only the view model's LockedMessage sets the state label, and edits to
			// the label never flow back.
			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.LockedMessage))
				.ToDestination(_lockStateTextField, "StringValue")
				.OneWay()
				.Bind());
		}
		#endregion

		#region Outlets

		[Outlet]
		private NSTextField _lockLabelLongText { get; set; }

		[Outlet]
		private NSTextField _lockLabelTitleTextField { get; set; }

		[Outlet]
		private ToggleSwitch _lockLabelToggleSwitch { get; set; }

		[Outlet]
		private NSTextField _lockStateTextField { get; set; }

		/// <summary>
		/// Disposes each outlet that is not null and clears it, so a repeated call does nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_lockLabelTitleTextField != null)
			{
				_lockLabelTitleTextField.Dispose();
				_lockLabelTitleTextField = null;
			}

			if (_lockLabelToggleSwitch != null)
			{
				_lockLabelToggleSwitch.Dispose();
				_lockLabelToggleSwitch = null;
			}

			if (_lockStateTextField != null)
			{
				_lockStateTextField.Dispose();
				_lockStateTextField = null;
			}

			if (_lockLabelLongText != null)
			{
				_lockLabelLongText.Dispose();
				_lockLabelLongText = null;
			}
		}
		#endregion
	}
}
