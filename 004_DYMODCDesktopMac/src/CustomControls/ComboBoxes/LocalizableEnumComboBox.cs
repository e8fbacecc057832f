/*
 * Generic combo box that fills itself with the values of an enum type and shows each one as a
 * non-editable text field holding the value's display name. Every constructor calls
 * LocalInitialize, so the full list of values is set however the control is created.
 * UpdateDataSource replaces that list with a chosen subset, using the same view builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.CrossPlatform.Common;

namespace DYMO.DCDesktop.Mac.CustomControls.ComboBoxes
{
  public class LocalizableEnumComboBox<EnumType> : GenericComboBox<EnumType> where EnumType : struct, IConvertible
  {
    public LocalizableEnumComboBox(CGRect rect) : base(rect)
    {
      LocalInitialize();
    }
    public LocalizableEnumComboBox(ObjCRuntime.NativeHandle handle) : base(handle)
    {
      LocalInitialize();
    }
    [Export("initWithCoder:")]
    public LocalizableEnumComboBox(Foundation.NSCoder coder) : base(coder)
    {
      LocalInitialize();
    }

    protected void LocalInitialize()
    {
      SetDefaultDataSource();
    }
    
    protected virtual void SetDefaultDataSource()
    {
      // Enum.GetValues returns the values sorted by their underlying numbers; OfType turns the
      // untyped array into EnumType items.
      List<EnumType> values = Enum.GetValues(typeof(EnumType)).OfType<EnumType>().ToList();
      SetDataSource(GenerateView, values);
    }

    public void UpdateDataSource(IEnumerable<EnumType> values)
    {
      SetDataSource(GenerateView, values);
    }

    private NSView GenerateView(EnumType enumValue)
    {
      // A null display name shows as an empty string.
      return new NSTextField()
      {
        Cell = new VerticallyCenteredTextFieldCell(),
        StringValue = enumValue.GetDisplayName() ?? "",
        Editable = false,
        DrawsBackground = false,
        Selectable = false,
        Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua),
      };
    }
  }
}
