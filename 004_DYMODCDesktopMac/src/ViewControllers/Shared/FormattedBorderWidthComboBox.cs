/*
 * Lets a combo box show border widths as localized point strings while the model stores plain
 * floats. Each width is wrapped with a DisplayName. The converter maps a float to the wrapper with
 * the same Width, or the nearest one, and maps back by returning Width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Shared {
  // HACK: no way to bind names to non string values, thus have to format these values before apply
  public class FormattedBorderWidth {
    /// <summary>
    /// Built from an int but stored as a float, so equality against a model float is exact for
    /// small whole numbers.
    /// </summary>
    public float Width { get; private set; }
    
    public FormattedBorderWidth(int width) {
      Width = width;
    }
    
    public string DisplayName => string.Format(EditPropertiesLoc.Points, Width);
  }

  /// <summary>
  /// Get direction: the model float becomes a list item. Set direction: the item becomes its Width.
  /// </summary>
  public class FormattedBorderWidthConverter : IValueConverter<FormattedBorderWidth> {
    private IEnumerable<FormattedBorderWidth> _widths;
    
    public FormattedBorderWidthConverter(IEnumerable<FormattedBorderWidth> widths) {
      _widths = widths;
    }
    
    public Func<object, FormattedBorderWidth> PropertyGetConverter {
      get {
        return (obj) => {
          // obj must be a boxed float; a boxed double or int would throw on unboxing.
          FormattedBorderWidth formattedWidth = _widths.Where(w => w.Width == (float) obj).FirstOrDefault();
          if(formattedWidth == null) {
            // This shouldn't happen, but will in some cases - when shared label is brought from other DLS
            // find closest match
            formattedWidth = _widths.First();
            
            // Nearest-match scan with a strict less-than, so ties keep the earlier item. Over
            // widths 1, 3, 5, 7, a value of 4 gives 3, a value of 2 gives 1, and a value of 10
            // gives 7. An empty width list makes First throw.
            float minDiff = 10000;
            foreach(FormattedBorderWidth fw in _widths) {
              float diff = Math.Abs(fw.Width - (float) obj);
              if(diff < minDiff) {
                minDiff = diff;
                formattedWidth = fw;
              }
            }
          }
          
          return formattedWidth;
        };
      }
    }
    
    public Func<FormattedBorderWidth, object> PropertySetConverter {
      get {
        return (FormattedBorderWidth f) => {
          return f.Width;
        };
      }
    }
  }

  [Register ("FormattedBorderWidthComboBox")]
  public class FormattedBorderWidthComboBox : GenericComboBox<FormattedBorderWidth> {
    public FormattedBorderWidthComboBox (CGRect rect) : base (rect)
    {
    }
    
    public FormattedBorderWidthComboBox (NativeHandle handle) : base (handle)
    {
    }
    
    /// <summary>
    /// Only the nib path fills the list. Combo boxes created from a rect or a handle start with no
    /// widths.
    /// </summary>
    [Export ("initWithCoder:")]
    public FormattedBorderWidthComboBox (NSCoder coder) : base (coder) 
    {
      LocalIntialize();
    }

    private void LocalIntialize() {
      List<FormattedBorderWidth> widths = new List<FormattedBorderWidth>() {
        new FormattedBorderWidth(1),
        new FormattedBorderWidth(3),
        new FormattedBorderWidth(5),
        new FormattedBorderWidth(7)
      };
      
      // Items are displayed through their DisplayName property, for example a localized "3 pt"
      // style string for width 3.
      SetDataSource("DisplayName", widths);
    }
  }
}
