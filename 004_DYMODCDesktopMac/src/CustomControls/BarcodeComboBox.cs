/*
 * Displays barcode types in a combo box drawn with a light grey one-point border on a white layer.
 * The caller supplies the types through SetValues. Each type is rendered by
 * GenerateBarcodeTypeView as a read-only, non-selectable text field showing the type's display
 * name.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register("BarcodeComboBox")]
	public class BarcodeComboBox : GenericComboBox<EBarcodeType>
	{
		public BarcodeComboBox(CGRect rect) : base(rect)
		{
			LocalInitialize();
		}

        public BarcodeComboBox(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

		[Export("initWithCoder:")]
		public BarcodeComboBox(NSCoder coder) : base(coder)
		{
			LocalInitialize();
		}

		private void LocalInitialize()
		{
			WantsLayer = true;
			Layer.BorderWidth = 1;
			Layer.BorderColor = NSColor.LightGray.CGColor;
			Layer.BackgroundColor = NSColor.White.CGColor;
		}

		public void SetValues(IEnumerable<EBarcodeType> values)
		{
			// GenerateBarcodeTypeView is handed over as the factory that builds the row view for
			// each value.
			SetDataSource(GenerateBarcodeTypeView, values);
		}

		private NSView GenerateBarcodeTypeView(EBarcodeType barcodeType)
		{
			// A null display name becomes an empty string. The Aqua appearance keeps each row
			// light even under a dark system appearance.
			return new NSTextField()
			{
				Cell = new VerticallyCenteredTextFieldCell(),
				StringValue = DisplayAttributeHelper.GetDisplayName(barcodeType) ?? "",
				Editable = false,
				DrawsBackground = false,
				Selectable = false,
				Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua),
			};
		}
	}
}
