/*
 * Runs a dialog that announces available updates. It fills its labels and buttons from localized
 * strings and from the view model's first available update. It binds the "do not show" checkbox to
 * the view model and forwards each button click to a view model command. InitializeBindings clears
 * the old click handlers before it adds new ones, so each button keeps one subscription. The
 * window's title bar is removed every time the view is about to appear.
 */
using System;
using System.Linq;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Misc.Updates;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs;

[Register ("AvailableUpdatesViewController")]
public class AvailableUpdatesViewController : BaseVMNoNewViewController<AvailableUpdatesViewModel>
{
	#region Views

	[Outlet]
	AppKit.NSButton _learnmoreButton { get; set; }

	[Outlet]
	AppKit.NSTextField _titleLabel { get; set; }

	[Outlet]
	AppKit.NSTextField _disconnectPrintersMessage { get; set; }

	[Outlet]
	DYMOButton _updateButton { get; set; }

	[Outlet]
	AppKit.NSTextField _versionLabel { get; set; }

	[Outlet]
	DYMOCheckBox _doNotShowCheckBox { get; set; }

	[Outlet]
	AppKit.NSButton _closeButton { get; set; }

	/// <summary>
	/// Disposes each outlet that is set and then nulls it, so calling this again skips outlets that
	/// were already released.
	/// </summary>
	void ReleaseDesignerOutlets ()
	{
		if (_titleLabel != null) {
			_titleLabel.Dispose ();
			_titleLabel = null;
		}

		if (_disconnectPrintersMessage != null) {
			_disconnectPrintersMessage.Dispose ();
			_disconnectPrintersMessage = null;
		}

		if (_updateButton != null) {
			_updateButton.Dispose ();
			_updateButton = null;
		}

		if (_versionLabel != null) {
			_versionLabel.Dispose ();
			_versionLabel = null;
		}

		if (_learnmoreButton != null) {
			_learnmoreButton.Dispose ();
			_learnmoreButton = null;
		}

		if (_doNotShowCheckBox != null) {
			_doNotShowCheckBox.Dispose ();
			_doNotShowCheckBox = null;
		}

		if (_closeButton != null) {
			_closeButton.Dispose ();
			_closeButton = null;
		}
	}

	#endregion
	#region Constructors

	public AvailableUpdatesViewController (NativeHandle handle) : base (handle)
	{
		this.Initialize ();
	}

	[Export ("initWithCoder:")]
	public AvailableUpdatesViewController (NSCoder coder) : base (coder)
	{
		this.Initialize ();
	}

	public AvailableUpdatesViewController () : base ("AvailableUpdates", NSBundle.MainBundle)
	{
		this.Initialize ();
	}

	// Shared initialization code
	void Initialize ()
	{
	}

	#endregion

	/// <summary>
	/// Removing a handler that was never added does nothing for a C# event, so this is harmless on
	/// the first call from InitializeBindings. It does need all three buttons to be non-null.
	/// </summary>
	protected override void ClearBindings()
	{
		base.ClearBindings();

		_closeButton.Activated -= CloseButton_Activated;
		_learnmoreButton.Activated -= LearnmoreButton_Activated;
		_updateButton.Activated -= UpdateButton_Activated;
	}

	protected override void InitializeBindings()
	{
		// Clearing first stops a repeated call from subscribing the click handlers twice, which
		// would run each command twice per click.
		ClearBindings();

		InitializeControlSettings();
		InitializeCommandActions();
		
		// OnDestinationEvent names IsCheckedChanged as the checkbox event this binding listens to,
		// in addition to setting IsChecked from DoNotShow.
		Bindings.Add(Binding<bool>.Create()
			.FromSource(ViewModel, nameof(ViewModel.DoNotShow))
			.ToDestination(_doNotShowCheckBox, nameof (_doNotShowCheckBox.IsChecked)).OnDestinationEvent(_doNotShowCheckBox, nameof(_doNotShowCheckBox.IsCheckedChanged))
			.Bind());
		
		// The value is inverted, so the checkbox is hidden when CanShowDoNotShow is false.
		Bindings.Add(Binding<bool>.Create()
			.FromSource(ViewModel, nameof(ViewModel.CanShowDoNotShow))
			.ToDestination(_doNotShowCheckBox, nameof (_doNotShowCheckBox.Hidden))
			.WithConverter(new InverseBoolConverter())
			.Bind());
	}

	private void InitializeControlSettings()
	{
		View.WantsLayer = true;
		View.Layer.BackgroundColor = NSColor.White.CGColor;

		_titleLabel.StringValue = UpdateLoc.UpdatesAvailable;
		_titleLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);

		_updateButton.Text = UpdateLoc.Update;
		_updateButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
		_updateButton.SizeToFit ();

		// Only the first entry's name is shown. AvailableUpdates must hold at least one update by
		// the time the view is set up.
		_versionLabel.StringValue = ViewModel.AvailableUpdates.FirstOrDefault ().UpdateName;
		_versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);

		_learnmoreButton.WantsLayer = true;
		_learnmoreButton.Layer.BackgroundColor = UIColors.Transparent.CGColor;
		_learnmoreButton.Title = UpdateLoc.LearnMore;

		_doNotShowCheckBox.Text = UpdateLoc.DoNotShow;
		// The checkbox is reset here before the DoNotShow binding is created in
		// InitializeBindings.
		_doNotShowCheckBox.IsChecked = false;

		_disconnectPrintersMessage.StringValue = UpdateLoc.DisconnectPrintersMessage;
		_disconnectPrintersMessage.SetLabelStyle (NSTextFieldExtension.EStyles.Body);

		// The title is rebuilt as an attributed string with the brand color and the small body
		// font. The range covers the whole string: for example, a 10-character title gets range
		// (0, 10).
		NSMutableAttributedString learnMoreTitle = new NSMutableAttributedString (UpdateLoc.LearnMore);
		NSRange learnMoreTitleRange = new NSRange (0, UpdateLoc.LearnMore.Length);

		learnMoreTitle.BeginEditing();
		learnMoreTitle.AddAttribute(NSStringAttributeKey.ForegroundColor, UIColors.DYMOColor, learnMoreTitleRange);
		learnMoreTitle.AddAttribute(NSStringAttributeKey.Font, UIFonts.UIFont(EFontStyle.SmallBodyNormalStyle), learnMoreTitleRange);
		learnMoreTitle.EndEditing();

		_learnmoreButton.AttributedTitle = learnMoreTitle;
	}

	private void InitializeCommandActions()
	{
		_closeButton.Activated += CloseButton_Activated;
		_learnmoreButton.Activated += LearnmoreButton_Activated;
		_updateButton.Activated += UpdateButton_Activated;
	}

	public override void ViewWillAppear()
	{
		base.ViewWillAppear();

		View.Window.RemoveTitlebar();
	}

	#region Control Actions

	private void CloseButton_Activated(object sender, EventArgs e)
	{
		ViewModel.CloseCommand.Execute(null);
	}

	private void LearnmoreButton_Activated(object sender, EventArgs e)
	{
		// The first available update is passed as the command parameter, so at least one entry
		// must exist when the button is clicked.
		ViewModel.LearnMoreCommand.Execute(ViewModel.AvailableUpdates.First ());
	}

	private void UpdateButton_Activated(object sender, EventArgs e)
	{
		// No parameter is passed; the view model's UpdateAllCommand decides which updates to
		// apply.
		ViewModel.UpdateAllCommand.Execute(null);
	}

	#endregion
}
