/*
 * Provides the properties panel for a QR code label object. It binds the QR data type and barcode
 * size to combo boxes and swaps in an entry subview that matches the chosen QR type. Six entry
 * view models are created lazily and paired with their view controllers in a ViewSwapDelegate.
 * That delegate is installed on the child ViewSwapController once both the child controller and
 * the list exist. A one-way binding feeds each QRDataType change into CurrentQRCodeType. The
 * setter picks the matching entry view model, hands it the label object's data holder, resizes the
 * panel and shows the entry view. Opening or closing an expander grows or shrinks ViewHeight by
 * the height of its content.
 */
using System;
using System.Linq;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.ViewModels;
using System.Collections.Generic;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    [Register("QRCodeObjectController")]
    public class QRCodeObjectController : BaseVMNoNewViewController<QRCodeLabelObjectViewModel>
    {
        /// <summary>
        /// Supplies the display name shown in _qrcodeTitle; when it is null, the title is empty.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }
        private List<BasePropertyNotify> _dataHolderViewModels;
        /// <summary>
        /// Set from AddChildViewController; the entry views are swapped inside this controller.
        /// </summary>
        private ViewSwapController _mainViewSwap;
        private EQRCodeType _currentType;

        #region Constructors

        public QRCodeObjectController (ObjCRuntime.NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public QRCodeObjectController (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        public QRCodeObjectController () : base ("QRCodeObject", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize() {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds the six entry view models once, on first access. These same instances are given
        /// to the entry controllers and later receive the data holder, so replacing the list would
        /// break that link.
        /// </summary>
        public List<BasePropertyNotify> DataHolderViewModels
        {
            get
            {
                return _dataHolderViewModels
                    ?? (_dataHolderViewModels = new List<BasePropertyNotify>()
                    { 
                        new QRTextEntryViewModel(),
                        new QRPhoneEntryViewModel(),
                        new QREmailEntryViewModel(),
                        new QRSMSEntryViewModel(),
                        new QRVCardEntryViewModel(),
                        new QRWebPageEntryViewModel()
                    });
            }
        }

        /// <summary>
        /// Assigning the controller immediately tries to install the swap delegate; the guard in
        /// InitializeViewSwapBindings stops a second delegate from being built.
        /// </summary>
        protected ViewSwapController MainViewSwap
        {
            get
            {
                return _mainViewSwap;
            }
            set
            {
                _mainViewSwap = value;
                InitializeViewSwapBindings();
            }
        }

        public EQRCodeType CurrentQRCodeType
        {
            get
            {
                return _currentType;
            }
            // _currentType is stored first, so ChangeSwapViewDataHolder reads the new value for
            // its Telephone check. First throws InvalidOperationException if no BaseQRVM in the
            // list carries that type. The setter also needs MainViewSwap to be set, because
            // ChangeSwapViewDataHolder uses its delegate.
            set
            {
                _currentType = value;
                var vm = this.DataHolderViewModels.OfType<BaseQRVM>().First(v => v.QRCodeType == _currentType);
                ChangeSwapViewDataHolder(vm);
            }
        }
        #endregion

        #region BaseViewController Overrides
        public override void AddChildViewController(NSViewController childViewController)
        {
            base.AddChildViewController(childViewController);
            // Any child that is a ViewSwapController becomes MainViewSwap; a later one replaces an
            // earlier one.
            if(childViewController is ViewSwapController){
                MainViewSwap = (ViewSwapController)childViewController;
            }
        }

        /// <summary>
        /// The format expander starts open with the type combo box and entry container; the layout
        /// expander starts collapsed with the size combo box. Both report toggles to
        /// ExpanderValueChanged, which keeps ViewHeight in step.
        /// </summary>
        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            _qrcodeTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;

            _formatExpanderControl.HeaderText = EditPropertiesLoc.Format;
            _formatExpanderControl.ContentView = _comboBoxAndTextEntryContainer;
            _formatExpanderControl.OnValueChangeScroll += ExpanderValueChanged;
            _formatExpanderControl.IsExpanded = true;

            _layoutExpanderControl.HeaderText = EditPropertiesLoc.Layout;
            _layoutExpanderControl.ContentView = _qrSizeComboBox;
            _layoutExpanderControl.OnValueChangeScroll += ExpanderValueChanged;
            _layoutExpanderControl.IsExpanded = false;
        }

        /// <summary>
        /// Changes the swap view data holder.  Adjusts the view height.
        /// </summary>
        /// <param name="vm">Data holder view model.</param>
        private void ChangeSwapViewDataHolder(BaseQRVM vm)
        {
            // The converter looks up the entry view controller paired with vm in the swap
            // delegate.
            var conv = new ViewSwapConverter(MainViewSwap.ViewSwapDelegate);

            var targetView = conv.PropertyGetConverter(vm);

            // Entry edits then act on the label object's own data holder rather than on a separate
            // copy.
            vm.DataHolder = ViewModel.LabelObject.DataHolder;

            // Adjust view height when necessary
            const float MAX_HEIGHT = 500;
            const float SPACING = 85; // Whitespace on the bottom of the view
            const float FORMAT_LAYOUT_EXPANDERS_HEIGHT = 100;  

            // Example: a 400-high entry view gives 400+100+85 = 585, which is over 500, so
            // ViewHeight becomes 585. A 200-high view gives 385, so ViewHeight becomes 500, except
            // for Telephone, where ViewHeight keeps its current value.
            if (targetView.View.Frame.Size.Height + FORMAT_LAYOUT_EXPANDERS_HEIGHT + SPACING > MAX_HEIGHT)
            {
                ViewHeight = (float)targetView.View.Frame.Size.Height + FORMAT_LAYOUT_EXPANDERS_HEIGHT + SPACING;
            }
            else if (CurrentQRCodeType != EQRCodeType.Telephone)
            {
                ViewHeight = MAX_HEIGHT;
            }

            // The view is shown only after the height has been adjusted.
            MainViewSwap.CurrentViewController = targetView;
        }
        #endregion

        /// <summary>
        /// QRDataType is bound twice: two-way to the type combo box, and one-way with
        /// IgnoreComparison into CurrentQRCodeType, which drives the entry-view swap. The size
        /// combo box gets its data source before its binding, so the bound value can match a listed
        /// item.
        /// </summary>
        protected override void InitializeBindings()
        {
            Bindings.Add(Binding<LabelAPI.EQRCodeType>.Create()
                .FromSource(ViewModel, "LabelObject.QRDataType")
                .ToDestination(_qrTypeComboBox, "SelectedItem").Bind());
                
            // Bind the QR type to the property that selects the entry view
            Bindings.Add(Binding<LabelAPI.EQRCodeType>.Create()
                .FromSource(ViewModel, "LabelObject.QRDataType")
                .ToDestination(this, "CurrentQRCodeType")
                .IgnoreComparison().OneWay().Bind());

            // Covers the case where the swap controller was assigned before this point; the guard
            // makes the call do nothing once a delegate exists.
            InitializeViewSwapBindings();

            // _qrSizeComboBox
            _qrSizeComboBox.SetDataSource(GenerateQRSizeView, ViewModel.BarcodeSizes);
            Bindings.Add(Binding<LabelAPI.EBarcodeSize>.Create()
                .FromSource(ViewModel, "LabelObject.BarcodeSize")
                .ToDestination(_qrSizeComboBox, "SelectedItem")
                .Bind());
                
        }   

        protected void InitializeViewSwapBindings(){
            // Builds the delegate only when a swap controller is present and has none yet, so the
            // pairings are made a single time.
            if (MainViewSwap != null && MainViewSwap.ViewSwapDelegate == null){
                var swapDelegate = new ViewSwapDelegate();
                InitSwapDelegate<QRTextEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QRTextEntry", "QRTextEntryRegion"));
                InitSwapDelegate<QRPhoneEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QRPhoneEntry", "QRPhoneEntryRegion"));
                InitSwapDelegate<QREmailEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QREmailEntry", "QREmailEntryRegion"));
                InitSwapDelegate<QRSMSEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QRSMSEntry", "QRSMSEntryRegion"));
                InitSwapDelegate<QRVCardEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QRVCardEntry", "QRVCardEntryRegion"));
                InitSwapDelegate<QRWebPageEntryViewModel>(DataHolderViewModels, swapDelegate, GetVC("QRWebPageEntry", "QRWebPageEntryRegion"));

                MainViewSwap.ViewSwapDelegate = swapDelegate;
            }
        }
        /// <summary>
        /// Registers the view-model/controller pair. If the controller is typed for T, it also
        /// receives the list's own T instance as its ViewModel. The match is by exact type; with no
        /// match, the ViewModel is set to null.
        /// </summary>
        private void InitSwapDelegate<T>(IList<BasePropertyNotify> coll, ViewSwapDelegate swapDelegate, NSViewController controller) where T : BaseViewModel
        {
            swapDelegate.AddPair<T>(coll, controller);
            var vc = controller as BaseVMNoNewViewController<T>;

            if (vc != null)
            {
                var t = (T)DataHolderViewModels.FirstOrDefault(m => m.GetType() == typeof(T));
                vc.ViewModel = t;
            }
        }

        #region Image Generation Methods

        /// <summary>
        /// Generates view for bar code size selection combo box
        /// </summary>
        /// <param name="barcodeSize">Barcode size.</param>
        /// <returns>View used in the selection combo box</returns>
        private NSView GenerateQRSizeView(EBarcodeSize barcodeSize)
        {

            // Builds a read-only, non-selectable label with no background and a vertically centred
            // cell, forced to the Aqua appearance. The text is the size's display name, or empty
            // when that name is null.
            NSTextField textField = new NSTextField
            {
#pragma warning disable CS0618 // Type or member is obsolete
                Cell = new VerticallyCenteredTextFieldCell(),
                StringValue = DYMO.CrossPlatform.Common.DisplayAttributeHelper.GetDisplayName(barcodeSize) ?? string.Empty,
#pragma warning restore CS0618 // Type or member is obsolete
                Editable = false,
                DrawsBackground = false,
                Selectable = false,
                Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua)
            };
            return textField;
        }
        #endregion

        /// <summary>
        /// Example: expanding an expander whose content is 120 high adds 120 to ViewHeight, and
        /// collapsing it subtracts 120. Senders that are not ExpanderControl are ignored.
        /// </summary>
        private void ExpanderValueChanged(object sender, EventArgs e)
        {
            var expander = sender as ExpanderControl;

            if (expander != null)
            {
                ViewHeight = ViewHeight + (expander.IsExpanded ? 1 : -1) * (float)expander.ContentView.Frame.Size.Height;
            }
        }

        #region Outlets
        [Outlet]
        private NSStackView _comboBoxAndTextEntryContainer { get; set; }

        [Outlet]
        private ExpanderControl _formatExpanderControl { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpanderControl { get; set; }

        [Outlet]
        private TitleTextField _qrcodeTitle { get; set; }

        [Outlet]
        private BarcodeSizeComboBox _qrSizeComboBox { get; set; }

        [Outlet]
        private QRTypeComboBox _qrTypeComboBox { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, so a repeated call skips outlets that were
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_comboBoxAndTextEntryContainer != null)
            {
                _comboBoxAndTextEntryContainer.Dispose();
                _comboBoxAndTextEntryContainer = null;
            }

            if (_formatExpanderControl != null)
            {
                _formatExpanderControl.Dispose();
                _formatExpanderControl = null;
            }

            if (_layoutExpanderControl != null)
            {
                _layoutExpanderControl.Dispose();
                _layoutExpanderControl = null;
            }

            if (_qrcodeTitle != null)
            {
                _qrcodeTitle.Dispose();
                _qrcodeTitle = null;
            }

            if (_qrTypeComboBox != null)
            {
                _qrTypeComboBox.Dispose();
                _qrTypeComboBox = null;
            }

            if (_qrSizeComboBox != null)
            {
                _qrSizeComboBox.Dispose();
                _qrSizeComboBox = null;
            }
        }
        #endregion
    }
}
