/*
 * Runs the analytics-consent settings pane. All setup happens inside the InitializeBindings
 * override: it sets a layer background, fills and styles the labels from localized strings, and
 * binds the view model's AnalyticsEnabled flag to a toggle switch. Each call of that override adds
 * one more binding to Bindings.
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
	[Register(nameof(DataAnalyticsSettingsViewController))]
	public class DataAnalyticsSettingsViewController : BaseVMNoNewViewController<DataAnalyticsViewModel>
	{
		#region Constructors

		#region Constructors

		// Called when created from unmanaged code
		public DataAnalyticsSettingsViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public DataAnalyticsSettingsViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Builds the controller in code from the DataAnalyticsSettingsView resource in the main
		/// bundle. That name must match the resource for the outlets to be filled.
		/// </summary>
		public DataAnalyticsSettingsViewController() : base("DataAnalyticsSettingsView", NSBundle.MainBundle)
		{
			Initialize();
		}

		void Initialize()
		{

		}
		#endregion

		protected override void InitializeBindings()
		{
			// WantsLayer must come before the next line, which reads View.Layer and assumes a
			// layer is present.
			View!.WantsLayer = true;
			View.Layer!.BackgroundColor = UIColors.UIMain.CGColor;

			// Both steps read outlets, so they need the view resource to be loaded.
			ConfigureTextFields();
			ConfigureBindings();
		}

		private void ConfigureTextFields()
		{
			//======set appearance of all NSTextFields from StoryBoard
			_collectTextField.Cell = new VerticallyCenteredTextFieldCell();

			// The label beside the switch gets a fixed localized string here. Unlike the other
			// toggle panes, no binding changes it when the switch flips.
			_improveTitleTextField.StringValue = PreferencesLoc.ImproveProducts;

			_collectTextField.StringValue = PreferencesLoc.CollectData;
			_dataAnalyticsLongText.StringValue = PreferencesLoc.AnalyticsMessage;

			//set labels font  
			_improveTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);

			_collectTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
			_dataAnalyticsLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
		}

		private void ConfigureBindings()
		{
			// Links AnalyticsEnabled to the switch's Checked property with no OneWay call. It is
			// the pane's only binding.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.AnalyticsEnabled))
				.ToDestination(_collectToggleSwitch, "Checked")
				.Bind());
		}
		#endregion

		#region Outlets

		[Outlet]
		private NSTextField _collectTextField { get; set; }

		[Outlet]
		private ToggleSwitch _collectToggleSwitch { get; set; }

		[Outlet]
		private NSTextField _dataAnalyticsLongText { get; set; }

		[Outlet]
		private NSTextField _improveTitleTextField { get; set; }

		/// <summary>
		/// Disposes each outlet that is not null and then clears it, so a repeated call does
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_collectTextField != null)
			{
				_collectTextField.Dispose();
				_collectTextField = null;
			}

			if (_collectToggleSwitch != null)
			{
				_collectToggleSwitch.Dispose();
				_collectToggleSwitch = null;
			}

			if (_improveTitleTextField != null)
			{
				_improveTitleTextField.Dispose();
				_improveTitleTextField = null;
			}

			if (_dataAnalyticsLongText != null)
			{
				_dataAnalyticsLongText.Dispose();
				_dataAnalyticsLongText = null;
			}
		}
		#endregion
	}
}
