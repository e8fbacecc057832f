/*
 * Hosts an editable, scrollable text area for address column mappings: a scroll view whose clip
 * view and document view are tied together with Auto Layout constraints so the inner text view can
 * grow as lines are added. The formatted text lives on the inner AddressMapEditTextView, and this
 * box only passes it through. Edits clone the text, change the clone, assign it back and then ask
 * the text view to rebuild its display. Caret positions are translated through
 * FormattedTextNativeHelper between formatted-text positions and the view's character locations.
 * CloseAddressMapEditBox tears down and nulls both inner views, after which only the null-checked
 * members still do anything.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Helpers;
using DYMO.LabelAPI;
using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class AddressMapEditBox : MapEditBox
    {
        private NSScrollView _scrollView;
        private AddressMapEditTextView _addressMapEditTextView;
        /// <summary>
        /// Main window, taken from AppDelegate on the first SetFirstResponder call that finds it
        /// non-null, then reused.
        /// </summary>
        private NSWindow _myWindow;

        /// <summary>
        /// Passes through to the text view; after CloseAddressMapEditBox the getter returns null
        /// and the setter does nothing.
        /// </summary>
        public DYMOFormattedText FormattedText
        {
            get { return _addressMapEditTextView?.FormattedText; }
            set
            {
                if (_addressMapEditTextView != null)
                {
                    _addressMapEditTextView.FormattedText = value;
                }
            }
        }

        /// <summary>
        /// Sizes the box to the rectangle, then builds the scroll view and a text view of the same
        /// size and links them with constraints. The scroll view is added as the only subview last,
        /// once it is fully configured.
        /// </summary>
        public AddressMapEditBox(CGRect cGRect)
        {
            SetFrameSize(cGRect.Size);
            
             _scrollView = GetAddressMapEditBoxScrollView(cGRect);

             _addressMapEditTextView = new AddressMapEditTextView(cGRect.Size);
            
            SetupUI(_scrollView, _addressMapEditTextView);
            
            AddSubview(_scrollView);
        }

        public void SetFirstResponder()
        {
            // While the main window is still null, the field stays null, no responder change
            // happens, and the next call tries again.
            if (_myWindow == null)
            {
                _myWindow = AppDelegate.MainWindow;
            }
            _myWindow?.MakeFirstResponder(_addressMapEditTextView);
        }

        private void SetupUI(NSScrollView scrollView, AddressMapEditTextView textView)
        {
            // The clip view opts out of autoresizing-mask constraints so that only the explicit
            // constraints below position it.
            var clip = new NSClipView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };
            
            
            /*
              Autoresize Problems: this is the key to have the text field grow as user adds new lines.
              Basically we need to add constraints to the clip view based on the scrollview and
              to the text view based on the clip view.
              
              https://developer.apple.com/forums/thread/128156?answerId=384287022#384287022
            */
            
            // 1. Set the contentView property of the NSScrollView to a new instance of NSClipView.
            scrollView.ContentView = clip;
            
            // 2. Add constraints to the content clip view that equal the size of the scroll view.
            scrollView.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Leading, NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Leading, 1, 0));
            scrollView.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Top, NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Top, 1, 0));
            scrollView.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Trailing, NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Trailing, 1, 0));
            scrollView.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Bottom, NSLayoutRelation.Equal, scrollView, NSLayoutAttribute.Bottom, 1, 0));

            // 3. Prepare the text view to be laid out with constraints.
            textView.TranslatesAutoresizingMaskIntoConstraints = false;
            
            // 4. Add constraints to the text view that equal the size of the content clip view.
            clip.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Leading, NSLayoutRelation.Equal, textView, NSLayoutAttribute.Leading, 1, 0));
            clip.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Top, NSLayoutRelation.Equal, textView, NSLayoutAttribute.Top, 1, 0));
            clip.AddConstraint(NSLayoutConstraint.Create(clip, NSLayoutAttribute.Trailing, NSLayoutRelation.Equal, textView, NSLayoutAttribute.Trailing, 1, 0));


            /*
              Diable vertical autoresize on the text view and set the container size to an arbitrarily large number.
            */
            
            textView.TextContainer.ContainerSize = new CGSize(scrollView.ContentSize.Width - 10, NFloat.MaxValue);
            textView.TextContainer.WidthTracksTextView = true;
            textView.TextContainer.HeightTracksTextView = false;
            
            // The text view becomes the scroll view's document view, the content that the clip
            // view shows and scrolls.
            scrollView.DocumentView = textView;
        }

        /// <summary>
        /// Applies each column name, in list order, to a clone of the current text, then assigns
        /// the clone back and rebuilds the display. An empty list still reassigns a clone and
        /// rebuilds. Needs an open editor, because FormattedText is null after close.
        /// </summary>
        public void AddAutoAddressColumnMapping(List<string> listColumns)
        {
            DYMOFormattedText result = FormattedText.Clone() as DYMOFormattedText;
            
            foreach (string columnName in listColumns)
            {
                result.AddAutoAddressColumnMapping(columnName);
            }

            FormattedText = result;

            SetContentFromFormattedText();
        }
        
        /// <summary>
        /// Inserts a mapping for one column at the caret. The view's selection start is a character
        /// location, which GetPosition turns into a position inside the formatted text. The mapping
        /// is added there on a clone, the clone is assigned back and the display rebuilt. The caret
        /// then ends two characters past the old selection start, so a caret at 5 ends at 7.
        /// </summary>
        public void AddAddressColumnMapping(string columnName)
        {
            nint selectedLocation = _addressMapEditTextView.SelectedRange.Location; // Get selection location
            DYMOPosition location = FormattedTextNativeHelper.GetPosition(FormattedText, (int)selectedLocation);

            DYMOFormattedText formattedTextWithImages = FormattedText.Clone() as DYMOFormattedText;
            formattedTextWithImages.AddAddressColumnMapping(columnName, location);

            FormattedText = formattedTextWithImages;
            SetContentFromFormattedText();
            
            _addressMapEditTextView.SetSelectedRange(new NSRange(selectedLocation + 2, 0));
        }

        public void SetContentFromFormattedText()
        {
            _addressMapEditTextView.SetMapEditBoxFromFormattedText();
        }
        
        public void ResetContent()
        {
            _addressMapEditTextView?.InitializeFormattedText();
        }

        public void UpdateEditorSizeToContent()
        {
            _addressMapEditTextView.UpdateEditorSizeToContent();
        }

        /// <summary>
        /// Converts a location counted without images into a view location through ConvertLocation
        /// and puts an empty selection, a plain caret, there.
        /// </summary>
        public void SetLocation(int locationWithoutImages)
        {
            int location = FormattedTextNativeHelper.ConvertLocation(FormattedText, locationWithoutImages);
            _addressMapEditTextView.SetSelectedRange(new NSRange(location, 0));
        }
        /// <summary>
        /// Detaches and disposes the text view, then the scroll view, nulling each one; a second
        /// call does nothing. Members that use the text view without a null check must not be
        /// called afterwards.
        /// </summary>
        public void CloseAddressMapEditBox()
        {
            _addressMapEditTextView?.RemoveFromSuperview();
            _addressMapEditTextView?.Dispose();
            _addressMapEditTextView = null;

            _scrollView?.RemoveFromSuperview();
            _scrollView?.Dispose();
            _scrollView = null;
        }
        
        /// <summary>
        /// Builds the scroll view at the given rectangle with both scrollers, which hide when they
        /// are not needed, and no border. Scrolling locks to the main axis of each gesture.
        /// </summary>
        private NSScrollView GetAddressMapEditBoxScrollView(CGRect cGRect)
        {
            NSScrollView scrollView = new NSScrollView(cGRect);

            scrollView.SetFrameSize(cGRect.Size);
            scrollView.AutoresizesSubviews = true;
            scrollView.HasVerticalScroller = true;
            scrollView.HasHorizontalScroller = true;
            scrollView.AutomaticallyAdjustsContentInsets = true;
            scrollView.UsesPredominantAxisScrolling = true;
            scrollView.AutohidesScrollers = true;
            scrollView.BorderType = NSBorderType.NoBorder;
            
            return scrollView;
        }
    }
}
