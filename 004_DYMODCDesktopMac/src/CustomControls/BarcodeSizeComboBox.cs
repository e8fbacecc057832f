/*
 * Displays barcode sizes in a combo box styled with a grey border on a white layer. Unlike the
 * barcode type box, it fills its own list during construction. Five sizes are placed into an
 * EnumerableCollection, copied to a list and handed to SetDataSource with GenerateBarcodeSizeView
 * as the row factory.
 */
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register("BarcodeSizeComboBox")]
	public class BarcodeSizeComboBox : GenericComboBox<EBarcodeSize>
	{
		public BarcodeSizeComboBox(CGRect rect) : base(rect)
		{
			LocalInitialize();
		}

        public BarcodeSizeComboBox(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

		[Export("initWithCoder:")]
		public BarcodeSizeComboBox(NSCoder coder) : base(coder)
		{
			LocalInitialize();
		}

		private void LocalInitialize()
		{
			WantsLayer = true;
			Layer.BorderWidth = 1;
			Layer.BorderColor = NSColor.LightGray.CGColor;
			Layer.BackgroundColor = NSColor.White.CGColor;

			// The sizes are named one by one instead of being enumerated, so only these five are
			// offered. A further EBarcodeSize value would not appear unless it is added here.
			var collection = new EnumerableCollection<EBarcodeSize>();
			collection.Add(EBarcodeSize.Small);
			collection.Add(EBarcodeSize.Large);
			collection.Add(EBarcodeSize.Tiny);
			collection.Add(EBarcodeSize.Medium);
			collection.Add(EBarcodeSize.Hidden);
			var barcodeSizes = collection.ToList();

			SetDataSource(GenerateBarcodeSizeView, barcodeSizes);
		}

		private NSView GenerateBarcodeSizeView(EBarcodeSize barcodeSize)
		{
			// Rows are read-only text with the size's display name, or empty text when that name
			// is null, drawn in the light Aqua appearance.
			return new NSTextField()
			{
				Cell = new VerticallyCenteredTextFieldCell(),
				StringValue = DisplayAttributeHelper.GetDisplayName(barcodeSize) ?? "",
				Editable = false,
				DrawsBackground = false,
				Selectable = false,
				Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua),
			};		
		}
	}
}
