/*
 * Edits a label element's border through an ISupportsBorder context. The border's ShowBorder,
 * BorderThickness, BorderStyle and BorderColor are bound to a toggle, two combo boxes and a color
 * picker, and the color picker also receives the label. The toggle's Checked value drives the
 * layout view's Hidden state through an inverse converter. Each toggle change reports a signed
 * height change of 80 points through OnShowBorderValueChanged so the host can resize.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.Application.Mac.Styles;
using CoreGraphics;

namespace DYMO.DCDesktop.Mac.ViewControllers.Shared {
  [Register ("BorderEditingViewController")]
  public class BorderEditingViewController : BaseViewController {
    /// <summary>
    /// Held as the binding source. Replacing it clears the old bindings so the previous context
    /// stops being observed.
    /// </summary>
    private ISupportsBorder _borderContext;
    private ILabel<ILayoutManager> _label;

    /// <summary>
    /// Setting the context always clears bindings, and rebuilds them only for a non-null value.
    /// InitBindings also requires the view to be loaded, so a context set earlier is bound later
    /// through InitializeBindings.
    /// </summary>
    public ISupportsBorder BorderContext {
      get {
        return _borderContext;
      } set {
        _borderContext = value;
        
        ClearBindings();
        if(value != null) {
          InitBindings();
        }
      }
    }

    /// <summary>
    /// The value is forwarded to the color control only if its outlet is connected. ViewWillAppear
    /// forwards it again to cover a label set before the outlets existed.
    /// </summary>
    public ILabel<ILayoutManager> Label {
      get {
        return _label;
      } set {
        _label = value;
        if(_colorSelectionControl != null) {
          _colorSelectionControl.Label = value;
        }
      }
    }
        
    /// <summary>
    /// Receives +80 when the toggle turns on and -80 when it turns off.
    /// </summary>
    public Action<float> OnShowBorderValueChanged { get; set; }

    /// <summary>
    /// Returns -80 when the border is hidden and 0 when it is shown. It reads
    /// BorderContext.ShowBorder, so it needs a context to be set.
    /// </summary>
    public float HeightOfLayoutControlsView {
      get {
        if (!BorderContext.ShowBorder) {
          return -1f * _layoutViewExpandedHeight;
        } else {
          return 0f;
        }
      }
    }

    public BorderEditingViewController (NativeHandle handle) : base (handle) {
      Initialize();
    }
    
    [Export ("initWithCoder:")]
    public BorderEditingViewController (NSCoder coder) : base (coder) {
      Initialize();
    }
    
    public BorderEditingViewController () : base ("BorderEditing", NSBundle.MainBundle) {
      Initialize();
    }
    
    private void Initialize() {
    }
    
    protected override void SetControlProperties() {
      _showBorderTextField.StringValue = EditPropertiesLoc.ShowOutline;
      _showBorderTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
      _colorSelectionControl.Icon = "border-color-14";
      _colorSelectionControl.IsTransparentVisibility = false;
      _colorSelectionControl.PopOverPlacement = EPopOverPlacement.BottomRight;
      
      _showBorderToggleSwitch.OnValueChanged += (s, e) => {
        // With the switch checked this invokes the callback with 1 * 80 = 80; unchecked, with -1 *
        // 80 = -80.
        OnShowBorderValueChanged?.Invoke((_showBorderToggleSwitch.Checked ? 1 : -1) * _layoutViewExpandedHeight);
      };
    }
    
    protected override void InitializeBindings() {
      InitBindings();
    }

    public override void ViewWillAppear() {
      base.ViewWillAppear();
      
      if(Label != null) {
        _colorSelectionControl.Label = Label;
      }
    }

    /// <summary>
    /// ClearBindings runs first, so calling this method again from the BorderContext setter and
    /// from InitializeBindings never stacks duplicate bindings.
    /// </summary>
    private void InitBindings() {
      if(ViewLoaded && BorderContext != null) {
        ClearBindings();
        
        Bindings.Add(Binding<bool>.Create()
                      .FromSource(BorderContext, "ShowBorder")
                      .ToDestination(_showBorderToggleSwitch, "Checked")
                      .Bind());

        // The converter is given the combo box's own Items, so the float thickness is always
        // mapped to one of the listed width objects.
        Bindings.Add(Binding<FormattedBorderWidth>.Create()
                      .FromSource(BorderContext, "BorderThickness")
                      .ToDestination(_borderWidthComboBox, "SelectedItem")
                      .WithConverter(new FormattedBorderWidthConverter(_borderWidthComboBox.Items))
                      .Bind() );
        
        Bindings.Add(Binding<EDashPattern>.Create()
                      .FromSource(BorderContext, "BorderStyle")
                      .ToDestination(_dashPatternComboBox, "SelectedItem")
                      .Bind() );
                      
        Bindings.Add(Binding<DYMOColor>.Create()
                      .FromSource(BorderContext, "BorderColor")
                      .ToDestination(_colorSelectionControl, "CurrentSelectedColor")
                      .WithConverter(new BrushToColorConverter())
                      .Quiet()
                      .Bind());

        // The source is the switch rather than the context, so an unchecked switch hides the
        // width, style and color controls. The binding is one way, so the layout view never writes
        // back to the switch.
        Bindings.Add(Binding<bool>.Create()
                      .FromSource(_showBorderToggleSwitch, "Checked")
                      .ToDestination(_layoutView, "Hidden")
                      .WithConverter(new InverseBoolConverter())
                      .OneWay()
                      .Bind());
      }
    }

    [Outlet]
    private FormattedBorderWidthComboBox _borderWidthComboBox { get; set; }

    [Outlet]
    private ColorSelectionControl _colorSelectionControl { get; set; }

    [Outlet]
    private DashPatternComboBox _dashPatternComboBox { get; set; }

    [Outlet]
    private NSView _layoutView { get; set; }

    [Outlet]
    private NSTextField _showBorderTextField { get; set; }

    [Outlet]
    private ToggleSwitch _showBorderToggleSwitch { get; set; }

    private void ReleaseDesignerOutlets() {
      if(_borderWidthComboBox != null) {
        _borderWidthComboBox.Dispose();
        _borderWidthComboBox = null;
      }
      if(_colorSelectionControl != null) {
        _colorSelectionControl.Dispose();
        _colorSelectionControl = null;
      }
      if(_dashPatternComboBox != null) {
        _dashPatternComboBox.Dispose();
        _dashPatternComboBox = null;
      }
      if(_showBorderTextField != null) {
        _showBorderTextField.Dispose();
        _showBorderTextField = null;
      }
      if(_showBorderToggleSwitch != null) {
        _showBorderToggleSwitch.Dispose();
        _showBorderToggleSwitch = null;
      }
      if(_layoutView != null) {
        _layoutView.Dispose();
        _layoutView = null;
      }
    }
    
    /// <summary>
    /// Single height in points, used both for the callback's signed value and for
    /// HeightOfLayoutControlsView.
    /// </summary>
    static readonly float _layoutViewExpandedHeight = 80;

	}
}
