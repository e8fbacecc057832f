/*
 * Lists one recent data file, showing its display name, timestamp and a fixed icon. Setting
 * DataFileWrapper fills the labels once the view is loaded, and AwakeFromNib repeats the fill for
 * wrappers set earlier. A single click selects this item and clears the selection on the other
 * visible items through code. A double click publishes RecentDataFileDoubleClickedEvent with the
 * wrapper through the event service. Selection switches the content view's layer background
 * between the detail and main colors.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("RecentDataFileCollectionViewItem")]
    public class RecentDataFileCollectionViewItem : NSCollectionViewItem
    {
        private DataFileWrapper _dataFileWrapper;

        #region Properties
        public DataFileWrapper DataFileWrapper
        {
            get => _dataFileWrapper;
            set
            {
                _dataFileWrapper = value;
                InitFromWrapper();
            }
        }

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                // This needs _contentView.Layer to exist. OnSingleClicked switches the layer on
                // before it sets Selected.
                _contentView.Layer.BackgroundColor = value ? UIColors.UIDetailColor.CGColor : UIColors.UIMain.CGColor;
            }
        }
        #endregion

        #region Constructors

        public RecentDataFileCollectionViewItem(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RecentDataFileCollectionViewItem(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public RecentDataFileCollectionViewItem() : base("RecentDataFileCollectionViewItem", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            _Contentbox.FillColor = UIColors.UIDetailColor;
            _Contentbox.BorderColor = UIColors.UIDetailColor;

            // The timestamp uses the disabled body style, which draws it muted next to the file
            // name.
            _filenameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent);
            _timestampTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyDisable, UIColors.Transparent);

            // Both recognizers have DelaysPrimaryMouseButtonEvents set to false, so the mouse
            // events they watch still reach the view without waiting for the gesture to resolve.
            _Contentbox.AddGestureRecognizer(new NSClickGestureRecognizer(OnSingleClicked) { NumberOfClicksRequired = 1, DelaysPrimaryMouseButtonEvents = false});
            _Contentbox.AddGestureRecognizer(new NSClickGestureRecognizer(OnDoubleClicked) { NumberOfClicksRequired = 2, DelaysPrimaryMouseButtonEvents = false });

            InitFromWrapper();
        }

        #region Event Handling
        private void OnSingleClicked()
        {
            _contentView.WantsLayer = true;
            var collectionView = CollectionView;
            if (collectionView != null)
            {
                // Only on-screen items are cleared. Items that are not currently visible keep
                // whatever Selected state they had.
                foreach (var item in collectionView.VisibleItems)
                {
                    if (item != this && item.Selected)
                        item.Selected = false;
                }
            }
            // Selected is set here directly rather than through the collection view's selection.
            Selected = true;
        }

        private void OnDoubleClicked()
        {
            // Publishes the wrapper as the event payload, including when it is null.
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<RecentDataFileDoubleClickedEvent>()
                .Publish(DataFileWrapper);
        }
        #endregion

        private void InitFromWrapper()
        {
            // ViewLoaded guards against a wrapper assigned before the outlets are connected;
            // AwakeFromNib calls this method again to fill them.
            if (ViewLoaded && DataFileWrapper != null)
            {
                _filenameTextField.StringValue = DataFileWrapper.DisplayName;
                _timestampTextField.StringValue = DataFileWrapper.Timestamp;
                // Every entry shows the same named icon, whatever its file type.
                _iconImgView.Image = NSImage.ImageNamed("excel-file-copy");
            }
        }

        #region Outlets
        [Outlet]
        private NSBox _Contentbox { get; set; }

        [Outlet]
        private NSView _contentView { get; set; }

        [Outlet]
        private NSTextField _filenameTextField { get; set; }

        [Outlet]
        private NSImageView _iconImgView { get; set; }

        [Outlet]
        private NSTextField _timestampTextField { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_Contentbox != null)
            {
                _Contentbox.Dispose();
                _Contentbox = null;
            }

            if (_contentView != null)
            {
                _contentView.Dispose();
                _contentView = null;
            }

            if (_iconImgView != null)
            {
                _iconImgView.Dispose();
                _iconImgView = null;
            }

            if (_filenameTextField != null)
            {
                _filenameTextField.Dispose();
                _filenameTextField = null;
            }

            if (_timestampTextField != null)
            {
                _timestampTextField.Dispose();
                _timestampTextField = null;
            }
        }
        #endregion
    }
}
