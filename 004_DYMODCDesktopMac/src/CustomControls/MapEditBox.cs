/*
 * Borderless box that hosts a MapEditTextView over a label object, sized to the object's frame and
 * filled with its background brush. Callers open, focus, resize and finally close the hosted view
 * through it.
 */
using AppKit;
using DYMO.Application.AllPlatforms.Helpers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("MapEditBox")]
    public class MapEditBox : NSBox
    {
        private MapEditTextView _mapEditBoxView;

        public MapEditBox()
        {
            BorderColor = NSColor.White;
            BorderType = NSBorderType.NoBorder;
            BorderWidth = 0;
            TitlePosition = NSTitlePosition.NoTitle;
            ContentViewMargins = new CoreGraphics.CGSize();
            WantsLayer = true;
        }

        /// <summary>
        /// Only this constructor creates the hosted text view; the parameterless one leaves it
        /// null.
        /// </summary>
        public MapEditBox(LabelEditControl.LabelObjectFrame lof) : this()
        {
            Frame = new CoreGraphics.CGRect(0, 0, lof.Frame.Width, lof.Frame.Height);
            Layer.BackgroundColor = MapEditBoxHelper.ToCGColor(lof.LabelObject.BackgroundBrush);
            _mapEditBoxView = new MapEditTextView(lof);
            AddSubview(_mapEditBoxView);
        }

        public void UpdateSizeByLabelObject(LabelEditControl.LabelObjectFrame lof)
        {
            Frame = new CoreGraphics.CGRect(0, 0, lof.Frame.Width, lof.Frame.Height);
            // The text view receives the new size as its original bounds.
            _mapEditBoxView.SetOriginalBounds(Frame.Size);
        }
        public void MakeFirstResponder(NSWindow window)
        {
            window.MakeFirstResponder(_mapEditBoxView);
        }
        public void SetOpen()
        {
            _mapEditBoxView.HighlightAllText();
            _mapEditBoxView.IgnoreResignResponder = true;
        }
        /// <summary>
        /// The view is removed from its superview, told to close, then dropped, and the null check
        /// makes a second call do nothing.
        /// </summary>
        public void CloseMapEditBox()
        {
            if (_mapEditBoxView != null)
            {
                _mapEditBoxView.RemoveFromSuperview();
                _mapEditBoxView.CloseMapEditBox();
                this._mapEditBoxView = null;
            }
        }
    }
}
