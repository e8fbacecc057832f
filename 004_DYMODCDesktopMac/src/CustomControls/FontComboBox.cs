/*
 * Combo box of font family names in which each row is drawn in its own font. Initialization builds
 * the list from the fonts supported for the current language and adds one extra family for
 * Simplified Chinese. It then sorts the list and passes it, together with GenerateFontView as the
 * row factory, to the base data source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register("FontComboBox")]
	public class FontComboBox : GenericComboBox<string>
    {
        public event EventHandler FontNameChanged;

        public FontComboBox(CGRect rect) : base(rect)
        {
            LocalInitialize();
        }

        // Called when created from unmanaged code
        public FontComboBox(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export ("initWithCoder:")]
        public FontComboBox (NSCoder coder) : base (coder)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            this.WantsLayer = true;
            this.Layer.BorderWidth = 1;
            this.Layer.BorderColor = NSColor.LightGray.CGColor;
            this.Layer.BackgroundColor = NSColor.White.CGColor;


            // One entry per supported font, taken by family name; duplicate family names are not
            // removed.
            List<string> fonts = (DYMOSystemFonts.Instance.SupportedFontsForCurrentLanguage.Values.Select(f => f.FamilyName)).ToList();

            // Only an exact "zh-Hans" name for the default UI culture triggers the extra font.
            if (CultureInfo.DefaultThreadCurrentUICulture.Name == "zh-Hans") { 
                // add additional font
                fonts.Add("Noto Serif SC Light");
            }

            // Sorted after the addition so the extra font falls into alphabetical order with the
            // rest.
            fonts.Sort();

            SetDataSource(GenerateFontView, fonts);
        }

        private NSView GenerateFontView(string fontName)
        {
            NFloat fontSize = 13;
            NSTextField textLabel = new NSTextField()
            {
                Cell = new VerticallyCenteredTextFieldCell()
            };

            // Text and range come from the name before remapping, so a row reads "PT Sans Web" but
            // is rendered with the "PT Sans" font.
            NSMutableAttributedString attributedText = new NSMutableAttributedString(fontName);
            NSRange fullRange = new NSRange(0, fontName.Length);

            if (fontName == "PT Sans Web")
            {
                fontName = "PT Sans";
            }

            attributedText.BeginEditing();

            try
            {
                // If adding an attribute throws ArgumentNullException, for instance when no font
                // matches the name, the error is logged. The row then keeps the default font and
                // skips the cursor attribute.
                attributedText.AddAttribute(NSStringAttributeKey.Font, NSFont.FromFontName(fontName, fontSize), fullRange);
                attributedText.AddAttribute(NSStringAttributeKey.Cursor, NSCursor.ArrowCursor, fullRange);
            }
            catch (ArgumentNullException e)
            {
                DYMOLog.Error(e);
            }

            // Placed after the try/catch so BeginEditing is always paired with EndEditing, even
            // when an attribute fails.
            attributedText.EndEditing();

            textLabel.AttributedStringValue = attributedText;
            textLabel.Editable = false;
            textLabel.DrawsBackground = false;
            textLabel.Selectable = false;
            // The Aqua appearance keeps rows in the light style regardless of the system
            // appearance.
            textLabel.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);

            return textLabel;
        }
	}
}
