/*
 * Shows the name of a label application in a collection view cell. The name is drawn grey when the
 * application is disabled, and clicks on a disabled item are dropped. Selection fills the box with
 * the brand color instead of drawing a border.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Models;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("LabelApplicationCollectionViewItem")]
    public class LabelApplicationCollectionViewItem : NSCollectionViewItem
    {
        private LabelApplicationItem _labelApplicationItem;

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                // The fill is set from value, not from a read of Selected, so it follows the
                // requested state.
                _mainBox.FillColor = value ? UIColors.DYMOColor : UIColors.Transparent;
                // Selection always resets the text to the normal text color, which also overwrites
                // the disabled grey set in the LabelApplicationItem setter.
                _textField.TextColor = UIColors.TextColor;
            }
        }

        public LabelApplicationItem LabelApplicationItem
        {
            get => _labelApplicationItem;
            set
            {
                _labelApplicationItem = value;
                // The item must be non-null, and the nib must already be loaded, because the
                // setter writes straight to _textField.
                _textField.StringValue = value.Name;
                _textField.TextColor = value.IsEnabled ? UIColors.TextColor : UIColors.Disabled;
            }
        }

        /// <summary>
        /// Dropping the mouse-down for a disabled item means the base class never receives the
        /// click, so the click cannot select the item.
        /// </summary>
        public override void MouseDown(NSEvent theEvent)
        {
            if (LabelApplicationItem.IsEnabled)
                base.MouseDown(theEvent);
        }

        #region Constructors

        public LabelApplicationCollectionViewItem(NativeHandle handle) : base(handle)
        {
        }
        [Export("initWithCoder:")]
        public LabelApplicationCollectionViewItem(NSCoder coder) : base(coder)
        {
        }

        public LabelApplicationCollectionViewItem() : base("LabelApplicationCollectionViewItem", NSBundle.MainBundle)
        {
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            _textField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
            // Long names are cut off at the end with an ellipsis rather than wrapped.
            _textField.LineBreakMode = NSLineBreakMode.TruncatingTail;
            
            _mainBox.FillColor = UIColors.Transparent;
        }

        #region Outlets
        [Outlet]
        private NSBox _mainBox { get; set; }

        [Outlet]
        private NSTextField _textField { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_textField != null)
            {
                _textField.Dispose();
                _textField = null;
            }

            if (_mainBox != null)
            {
                _mainBox.Dispose();
                _mainBox = null;
            }
        }
        #endregion
    }
}
