/*
 * Provides a bordered white drop-down of print-quality choices, each shown as a non-editable text
 * field holding the choice's display name. The choice list is rebuilt whenever ShowHighSpeedOption
 * is set, and HighSpeed is added as a fourth entry when it is true.
 */
using System.Collections.Generic;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.Misc;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("PrintQualityComboBox")]
    public class PrintQualityComboBox
        : GenericComboBox<EDesktopPrintQuality>
    {
        #region Constructors

        public PrintQualityComboBox(CoreGraphics.CGRect rect) : base(rect)
        {
            LocalInitialize();
        }

        public PrintQualityComboBox(NativeHandle handle): base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public PrintQualityComboBox(NSCoder coder)
            : base(coder)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            this.WantsLayer = true;

            this.Layer.BorderWidth = 1;
            this.Layer.BorderColor = NSColor.LightGray.CGColor;
            this.Layer.BackgroundColor = NSColor.White.CGColor;

            List<EDesktopPrintQuality> printQualityOptions = new List<EDesktopPrintQuality>
            {
                EDesktopPrintQuality.Text,
                EDesktopPrintQuality.Auto,
                EDesktopPrintQuality.Barcode
            };

            // During construction the backing field is still false, so only Text, Auto and Barcode
            // are offered until ShowHighSpeedOption is set to true.
            if (ShowHighSpeedOption)
            {
                printQualityOptions.Add(EDesktopPrintQuality.HighSpeed);
            }

            SetDataSource(this.GeneratePQTypeView, printQualityOptions);
        }


        #endregion Constructors

        #region Properties

        private bool _showHighSpeedOption;
        public bool ShowHighSpeedOption
        {
            get { return _showHighSpeedOption; }
            set
            {
                _showHighSpeedOption = value;
                // Re-runs the whole setup, layer styling included, and gives SetDataSource a fresh
                // list.
                LocalInitialize();
            }
        }

        #endregion Properties

        #region Methods

        NSView GeneratePQTypeView(EDesktopPrintQuality pq)
        {
            NSTextField tf = new NSTextField();
            tf.Cell = new VerticallyCenteredTextFieldCell();

            tf.StringValue = pq.GetDisplayName() ?? "";
            tf.Editable = false;
            tf.DrawsBackground = false;
            tf.Selectable = false;
            // Aqua is the light appearance, so the text draws dark on light even when the system
            // uses Dark Mode.
            tf.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);

            return tf;
        }

        #endregion Methods
    }
}
