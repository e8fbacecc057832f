/*
 * Hosts a single-line URL editor for a QR web page object inside a bordered box.
 * SetControlProperties builds a QRMapEditTextView around the view model, sizes it to the box and
 * makes it the box's content. After each formatted-text change, the border color is set from the
 * view model's DataHolder validity. There are no bindings, so the editor works only through the
 * view model it receives.
 */
using Foundation;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QRWebPageEntryViewController")]
    public class QRWebPageEntryViewController : BaseVMNoNewViewController<QRWebPageEntryViewModel>
	{
		private QRMapEditTextView _qrMapEditTextView;

		[Outlet]
		private AppKit.NSBox _boxControl { get; set; }

		[Outlet]
		private AppKit.NSTextField _labelText { get; set; }

		#region Constructors

		public QRWebPageEntryViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
			Initialize();
		}

		[Export("initWithCoder:")]
		public QRWebPageEntryViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public QRWebPageEntryViewController() : base("QRWebPageEntryViewControllerView", NSBundle.MainBundle)
		{
			Initialize();
		}

        void Initialize()
        {
        }

        #endregion

        protected override void SetControlProperties()
        {
			_labelText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
			_labelText.StringValue = EditPropertiesLoc.URL;
			// The editor gets the view model directly, and is built here rather than in Initialize
			// because ViewModel is needed.
			_qrMapEditTextView = new QRMapEditTextView(ViewModel);
			// Seeds the editor's bounds from the box frame so it fits the space the nib gives it.
			_qrMapEditTextView.SetOriginalBounds(_boxControl.Frame.Size);
			_qrMapEditTextView.WantsLayer = true;
			_qrMapEditTextView.TextContainerInset = new CoreGraphics.CGSize(4, 4);
			_qrMapEditTextView.MaxNumberOfLines = 1;
			_qrMapEditTextView.FormattedTextChanged += QrMapEditTextViewOnFormattedTextChanged;
			_boxControl.ContentView = _qrMapEditTextView;
			_boxControl.WantsLayer = true;
			// The box layer is enabled first so its border width and color can be set.
			_boxControl.Layer.BorderWidth = 1;
		}

		protected override void InitializeBindings()
		{
		}

		private void QrMapEditTextViewOnFormattedTextChanged(object sender, ITextObject textObject)
		{
			// The border uses the normal border color while the text is valid and the negative
			// color while it is invalid.
			_boxControl.Layer.BorderColor = ViewModel.DataHolder.IsValid ? UIColors.BorderBrush.CGColor : UIColors.Negative.CGColor;
		}

		private void ReleaseDesignerOutlets()
		{
			if (_labelText != null)
			{
				_labelText.Dispose();
				_labelText = null;
			}

			if (_boxControl != null)
			{
				_boxControl.Dispose();
				_boxControl = null;
			}
		}
	}
}
