/*
 * Provides a bordered white drop-down of QR code types, each shown as a non-editable, vertically
 * centred text field holding the type's display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Drop-down listing the EQRCodeType values that have an entry form, in enum declaration order.
    /// </summary>
    [Register("QRTypeComboBox")]
    public class QRTypeComboBox
        : GenericComboBox<EQRCodeType>
    {
        #region Constructors

        public QRTypeComboBox(CoreGraphics.CGRect rect) : base(rect)
        {
            LocalInitialize();
        }

        public QRTypeComboBox (NativeHandle handle) : base (handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public QRTypeComboBox(NSCoder coder)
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

            // Built from the enum, less the types that no Mac entry form takes (the phone form is Voice).
            List<EQRCodeType> allQRTypes = Enum.GetValues(typeof(EQRCodeType)).OfType<EQRCodeType>().Except(new[] { EQRCodeType.Telephone, EQRCodeType.Wifi }).ToList();
            // Enum.GetValues returns values sorted by their underlying numbers, and Except keeps
            // that order while dropping duplicates, so aliased values appear only once.
            SetDataSource(this.GenerateQRTypeView, allQRTypes);
        }


        #endregion Constructors

        #region Methods

        NSView GenerateQRTypeView(EQRCodeType qrType)
        {
            NSTextField tf = new NSTextField();
            tf.Cell = new VerticallyCenteredTextFieldCell();

            // A type with no display name shows as an empty row rather than a null string.
            tf.StringValue = qrType.GetDisplayName() ?? "";
            tf.Editable = false;
            tf.DrawsBackground = false;
            tf.Selectable = false;
            // The Aqua appearance keeps the text dark on light whatever the system appearance is.
            tf.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);

            return tf;
        }

        #endregion Methods
    }
}
