/*
 * Collection view item that shows one error message. The write-only Error property copies its
 * value into the designer-connected label, and ReleaseDesignerOutlets disposes that label and
 * clears the reference.
 */
using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ErrorCollectionViewItem")]
    public class ErrorCollectionViewItem : NSCollectionViewItem
    {
        public ErrorCollectionViewItem() { }

        public string Error
        {
            set
            {
                _errorLabel.StringValue = value;
            }
        }

        private void ReleaseDesignerOutlets()
        {
            if (_errorLabel != null)
            {
                _errorLabel.Dispose();
                _errorLabel = null;
            }
        }

        [Outlet]
        private NSTextField _errorLabel { get; set; }
    }
}
