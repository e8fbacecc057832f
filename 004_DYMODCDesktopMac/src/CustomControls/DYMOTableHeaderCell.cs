/*
 * Header cell that draws only its title text, in the headline font, and centres the title
 * vertically with a small downward offset. During selection or editing, the flag turns the
 * centring off so the field editor gets the unadjusted rect.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOTableHeaderCell")]
    public class DYMOTableHeaderCell : NSTableHeaderCell
    {
	    /// <summary>
	    /// True only while the base select or edit call runs, so the field editor gets the plain
	    /// title rect.
	    /// </summary>
	    private bool _isEditingOrSelecting;
	    
        [Export("initWithCoder:")]
        public DYMOTableHeaderCell(NSCoder coder) : base(coder)
        {
            Initialize();
        }
		
        public DYMOTableHeaderCell() 
        {
            Initialize();
        }

        public DYMOTableHeaderCell(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public DYMOTableHeaderCell(string title) : base(title)
        {
            Initialize();
        }

        private void Initialize()
        { 
        }

        /// <summary>
        /// Always returns the headline font, whatever font is set on the cell.
        /// </summary>
        public override NSFont Font
        {
	        get
	        {
		        return UIFonts.UIFont(EFontStyle.HeadlineStyle);
	        }
        }

        /// <summary>
        /// Skips the standard header background and border, so only the title is drawn.
        /// </summary>
        public override void DrawWithFrame(CGRect cellFrame, NSView inView)
        {
            DrawInteriorWithFrame(cellFrame, inView);
        }

        public override void DrawInteriorWithFrame(CGRect cellFrame, NSView inView)
        {
            var titleRect = TitleRectForBounds(cellFrame);
            AttributedStringValue.DrawInRect(titleRect);
        }

        /// <summary>
        /// Shrinks the title rect to the height the cell needs and centres it, then moves it 3
        /// points lower. A 30-high rect with an 18-high minimum gives yInset 12, height 18 and Y
        /// raised by 9.
        /// </summary>
        public override CGRect TitleRectForBounds(CGRect theRect)
        {
	        var titleRect = base.TitleRectForBounds(theRect);
	        if (!_isEditingOrSelecting)
	        {
		        var minimumHeight = CellSizeForBounds(theRect).Height;
		        var yInset = titleRect.Height - minimumHeight;
		        if (yInset > 0)
		        {
			        titleRect.Height -= yInset;
			        titleRect.Y += yInset / 2 + 3;
		        }
	        }

	        return titleRect;
        }

        public override void SelectWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, nint selStart, nint selLength)
        {
	        aRect = DrawingRectForBounds(aRect);
	        // The flag has to be set before the base call and cleared after it, because the base
	        // calls TitleRectForBounds.
	        _isEditingOrSelecting = true;
	        base.SelectWithFrame(aRect, inView, editor, delegateObject, selStart, selLength);
	        _isEditingOrSelecting = false;
        }

        public override void EditWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, NSEvent theEvent)
        {
	        aRect = DrawingRectForBounds(aRect);
	        _isEditingOrSelecting = true;

	        base.EditWithFrame(aRect, inView, editor, delegateObject, theEvent);
	        _isEditingOrSelecting = false;
        }
    }
}
