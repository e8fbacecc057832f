/*
 * Displays one row of imported table text in a collection view. RowEntry may be assigned before or
 * after the nib has loaded. InitFromRow therefore runs from both the setter and AwakeFromNib, and
 * whichever of the two happens last fills in the text. The row and its box are painted in the
 * detail color.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.AddressBook.Models;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.Views
{   
    [Register("ImportedTableRowViewItem")]
    public class ImportedTableRowViewItem : NSCollectionViewItem
    {
        private ImportedTableRowItem _rowEntry;

        public ImportedTableRowItem RowEntry
        {
            get => _rowEntry;
            set
            {
                _rowEntry = value;
                InitFromRow();
            }
        }

        #region Constructors
        
        public ImportedTableRowViewItem(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ImportedTableRowViewItem(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the nib of the same name from the main bundle, which connects the outlets and
        /// triggers AwakeFromNib.
        /// </summary>
        public ImportedTableRowViewItem() : base("ImportedTableRowViewItem", NSBundle.MainBundle)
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

            // The view needs a backing layer before its layer background color can be set.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

            _contentBox.FillColor = UIColors.UIDetailColor;
            _contentBox.BorderColor = UIColors.UIDetailColor;
            
            _rowTextField.SetStyle(NSTextFieldExtension.EStyles.SmallBody);

            // Covers the case where RowEntry was set before the outlets existed, when the setter's
            // call did nothing.
            InitFromRow();
        }

        private void InitFromRow()
        {
            // The null checks let the setter run safely before the nib loads; in that case it does
            // nothing.
            if (RowEntry != null && _rowTextField != null)
            {
                _rowTextField.StringValue = RowEntry.TextValue;
            }
        }

        #region Outlets
        [Outlet]
        private NSView _contentView { get; set; }

        [Outlet]
        private NSBox _contentBox { get; set; }

        [Outlet]
        private NSTextField _rowTextField { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_contentView != null)
            {
                _contentView.Dispose();
                _contentView = null;
            }

            if (_contentBox != null)
            {
                _contentBox.Dispose();
                _contentBox = null;
            }

            if (_rowTextField != null)
            {
                _rowTextField.Dispose();
                _rowTextField = null;
            }
        }
        #endregion
    }
}
