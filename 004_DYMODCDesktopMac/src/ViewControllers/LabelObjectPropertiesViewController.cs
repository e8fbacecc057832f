/*
 * Drives a property panel made of ten tab buttons and a swapped-in child editor controller for the
 * selected label object. InitializeBindings builds the tab array and binds each button press to
 * the view model's SelectCommand, passing an interface type or EditLabelPropertiesViewModel. When
 * a ViewSwapController child is present, it also builds a delegate that pairs each editor
 * controller with its view model. The view model's SelectedLabelObject is the shared state: a
 * one-way binding swaps the editor, and a PropertyChanged handler keeps the highlighted tab in
 * step. Help-tip events from EventService can publish a help bubble anchored to this view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AppKit;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Interfaces.Enums;
using DYMO.Application.Mac.Styles;
using Foundation;
using ObjCRuntime;
using CoreAnimation;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.LabelAPI.Framework;



namespace DYMO.DCDesktop.Mac.ViewControllers
{
	/// <summary>
	/// Registers the class with the Objective-C runtime under this name, so a nib or storyboard can
	/// instantiate it by that name.
	/// </summary>
	[Register ("LabelObjectPropertiesViewController")]
	public class LabelObjectPropertiesViewController : BaseVMViewController<LabelObjectPropertiesViewModel>
	{
		#region Outlets
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _addressButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _barcodeButton { get; set; }
		[Outlet]AppKit.NSBox _boxforSpace { get; set; }
		[Outlet]AppKit.NSView _contentView { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _counterButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _datetimeButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _imageButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _labelPropButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _lineButton { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _qrcodeButton { get; set; }
		[Outlet]AppKit.NSView _scrollViewContent { get; set; }
		[Outlet]AppKit.NSLayoutConstraint _scrollViewHeightConst { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _shapeButton { get; set; }
		[Outlet]AppKit.NSStackView _tabStackView { get; set; }
		[Outlet]DYMO.DCDesktop.Mac.CustomControls.TabButtonControl _textButton { get; set; }

		/// <summary>
		/// Disposes each non-null outlet and then nulls it, so a second call finds nothing left to
		/// dispose and does nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_addressButton != null) {
				_addressButton.Dispose ();
				_addressButton = null;
			}

			if (_barcodeButton != null) {
				_barcodeButton.Dispose ();
				_barcodeButton = null;
			}

			if (_boxforSpace != null) {
				_boxforSpace.Dispose ();
				_boxforSpace = null;
			}

			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}

			if (_counterButton != null) {
				_counterButton.Dispose ();
				_counterButton = null;
			}

			if (_datetimeButton != null) {
				_datetimeButton.Dispose ();
				_datetimeButton = null;
			}

			if (_imageButton != null) {
				_imageButton.Dispose ();
				_imageButton = null;
			}

			if (_labelPropButton != null) {
				_labelPropButton.Dispose ();
				_labelPropButton = null;
			}

			if (_lineButton != null) {
				_lineButton.Dispose ();
				_lineButton = null;
			}

			if (_qrcodeButton != null) {
				_qrcodeButton.Dispose ();
				_qrcodeButton = null;
			}

			if (_shapeButton != null) {
				_shapeButton.Dispose ();
				_shapeButton = null;
			}

			if (_tabStackView != null) {
				_tabStackView.Dispose ();
				_tabStackView = null;
			}

			if (_textButton != null) {
				_textButton.Dispose ();
				_textButton = null;
			}

			if (_scrollViewContent != null) {
				_scrollViewContent.Dispose ();
				_scrollViewContent = null;
			}

			if (_scrollViewHeightConst != null) {
				_scrollViewHeightConst.Dispose ();
				_scrollViewHeightConst = null;
			}
		}
		#endregion

		/// <summary>
		/// Filled by InitializeLaelPropertyTabControl. ViewDidAppear and ViewModel_PropertyChanged
		/// search it, so both depend on InitializeBindings having run first.
		/// </summary>
		DYMO.DCDesktop.Mac.CustomControls.TabButtonControl[] tabs;

		EventHandler TabChangedEvent;

		/// <summary>
		/// Re-evaluated on every read, so it reflects the current contents of LabelObjects. Entries
		/// of LabelObjects that are not LabelObjectEditHolder, such as
		/// EditLabelPropertiesViewModel, contribute nothing.
		/// </summary>
		private IEnumerable<ILabelObjectCapabilities> Capabilities => ViewModel.LabelObjects.OfType<LabelObjectEditHolder>().Select(x => x.Capabilities);

		#region Contructors
		/// <summary>
		/// Each of the three construction paths (native handle, coder, nib) calls Initialize, so
		/// the help-tip subscription exists however the controller is created.
		/// </summary>
		public LabelObjectPropertiesViewController (NativeHandle handle) : base (handle)
		{
			Initialize();
		}

		[Export ("initWithCoder:")]
		public LabelObjectPropertiesViewController (NSCoder coder) : base (coder)
		{
			Initialize();
		}

		/// <summary>
		/// Loads the nib named LabelObjectPropertiesView from the main bundle.
		/// </summary>
		public LabelObjectPropertiesViewController() : base("LabelObjectPropertiesView", NSBundle.MainBundle) {
			Initialize();
		}

		void Initialize() {
			EventService.GetEvent<CurrentHelpTipChangedEvent>().Subscribe(OnCurrentHelpTipChanged);
		}
		#endregion


		protected override void InitializeBindings() {

			// The tab control must be set up first because it fills the tabs array and hooks
			// PropertyChanged. The swap controller comes last and only acts if a
			// ViewSwapController child was already added.
			InitializeLaelPropertyTabControl();
			InitializeCommandBinding();
			InitializeSwapController();

			// Setting WantsLayer makes the view layer-backed, which gives it a Layer whose
			// background colour can be set on the next line.
			View.WantsLayer = true;
			View.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

		}
	
		public override void AddChildViewController(NSViewController childViewController) {
			base.AddChildViewController(childViewController);
			// Captures the swap child so that InitializeSwapController can configure it. Any other
			// kind of child is added without being remembered.
			if(childViewController is ViewSwapController) {
				Swapper = childViewController as ViewSwapController;
			}
		}

		public override void ViewDidAppear() {

			// This is the fallback when the selection is not a LabelObjectEditHolder. It matches
			// the value given to the label-properties tab, so that tab gets highlighted.
			string selectedLabelObjectTypeName = "EditLabelPropertiesViewModel";

			if (ViewModel.SelectedLabelObject is LabelObjectEditHolder selectedLabelObject)
            {
				selectedLabelObjectTypeName = selectedLabelObject.DefaultLabelObject.GetType().Name;
			}

			// The match is by substring, not equality, so a name contained in a tab's
			// SelectedValue is enough. First throws if no tab matches, so every possible type name
			// must be contained in some tab's value.
			var selected = tabs.First(t => t.SelectedValue.Contains(selectedLabelObjectTypeName));
			if (selected != null && !selected.IsSelected)
				selected.IsSelected = true;

			// Runs after the tab is synced, so a pending one-time text-object highlight is applied
			// each time the view appears.
			CheckIfTextObjectShouldBeSelected();
		}


		/// <summary>
		/// Each binding passes a type to the same SelectCommand, and that type decides which object
		/// the view model selects. The label-properties button passes the view-model type instead
		/// of a LabelAPI interface.
		/// </summary>
		void InitializeCommandBinding() {
			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_textButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.ITextObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_addressButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.IAddressObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_imageButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.IImageObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_shapeButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.IShapeObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_lineButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.ILineObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_barcodeButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.IBarcodeObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_qrcodeButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.IQRCodeObject))
			     .Bind());
			
			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_datetimeButton)
			     .Execute(ViewModel.SelectCommand)
			 	 .WithParameter(typeof(LabelAPI.Interfaces.IDateTimeObject))
			 	 .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_counterButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(LabelAPI.Interfaces.ICounterObject))
			     .Bind());

			Bindings.Add(CommandBinding.Create()
			     .WhenButtonPressed(_labelPropButton)
			     .Execute(ViewModel.SelectCommand)
			     .WithParameter(typeof(EditLabelPropertiesViewModel))
			     .Bind());


		}

		protected ViewSwapController Swapper { get; set; }
		/// <summary>
		/// Does nothing when no ViewSwapController child was added. If the swapper already has a
		/// delegate, the delegate is reused and only the selection binding is added again.
		/// </summary>
		protected void InitializeSwapController() {
			if (Swapper != null) {

				Swapper.ScrollContentViewHeightConst = _scrollViewHeightConst;

				if (Swapper.ViewSwapDelegate == null) {
					// Collects each holder's LabelObjectVM and then appends the label-properties
					// view models. Each editor below then takes the first view model of its own
					// type from this single list, or null if none exists.
					var all = ViewModel.LabelObjects.OfType<LabelObjectEditHolder>().Select(x => x.LabelObjectVM as BasePropertyNotify).ToList();
					IEnumerable<BasePropertyNotify> labelprops = ViewModel.LabelObjects.OfType<EditLabelPropertiesViewModel>().Cast<BasePropertyNotify>();
					all.AddRange(labelprops);

					var swapDelegate = new ViewSwapDelegate();
					// Points the delegate at the holder property that carries each object's view
					// model.
					swapDelegate.InnerPropertyName = "LabelObjectVM";

					var textController = (DesignPageViewControllers.LabelObjectControllers.TextObjectController)GetVC("TextObject", "TextObject");
					textController.ViewModel = all.OfType<TextLabelObjectViewModel>().FirstOrDefault();
					// GetCapabilities throws when no holder has this object type, so every one of
					// these object kinds must be present in LabelObjects before this runs.
					textController.Capabilities = GetCapabilities("ITextObject");
					swapDelegate.AddPair<TextLabelObjectViewModel>(all, textController);

					var addressController = (DesignPageViewControllers.LabelObjectControllers.AddressObjectController)GetVC("AddressObject", "AddressObject");
					addressController.ViewModel = all.OfType<AddressLabelObjectViewModel>().FirstOrDefault();
					addressController.Capabilities = GetCapabilities("IAddressObject");
					swapDelegate.AddPair<AddressLabelObjectViewModel>(all, addressController);

					var imageController = (DesignPageViewControllers.LabelObjectControllers.ImageObjectController)GetVC("ImageObject", "ImageObject");
					imageController.ViewModel = all.OfType<ImageLabelObjectViewModel>().FirstOrDefault();
					imageController.Capabilities = GetCapabilities("IImageObject");
					swapDelegate.AddPair<ImageLabelObjectViewModel>(all, imageController);

					var shapeController = (DesignPageViewControllers.LabelObjectControllers.ShapeObjectController)GetVC("ShapeObject", "ShapeObject");
					shapeController.ViewModel = all.OfType<ShapeLabelObjectViewModel>().FirstOrDefault();
					shapeController.Capabilities = GetCapabilities("IShapeObject");
					swapDelegate.AddPair<ShapeLabelObjectViewModel>(all, shapeController);

					var lineController = (DesignPageViewControllers.LabelObjectControllers.LineObjectController)GetVC("LineObject", "LineObject");
					lineController.ViewModel = all.OfType<LineLabelObjectViewModel>().FirstOrDefault();
					lineController.Capabilities = GetCapabilities("ILineObject");
					swapDelegate.AddPair<LineLabelObjectViewModel>(all, lineController);

					var barcodeController = (DesignPageViewControllers.LabelObjectControllers.BarcodeObjectController)GetVC("BarcodeObject", "BarcodeObject");
					barcodeController.ViewModel = all.OfType<BarcodeLabelObjectViewModel>().FirstOrDefault();
					barcodeController.Capabilities = GetCapabilities("IBarcodeObject");
					swapDelegate.AddPair<BarcodeLabelObjectViewModel>(all, barcodeController);

					var qrcodeController = (DesignPageViewControllers.LabelObjectControllers.QRCodeObjectController)GetVC("QRCodeObject", "QRCodeObject");
					qrcodeController.ViewModel = all.OfType<QRCodeLabelObjectViewModel>().FirstOrDefault();
					qrcodeController.Capabilities = GetCapabilities("IQRCodeObject");
					swapDelegate.AddPair<QRCodeLabelObjectViewModel>(all, qrcodeController);

					var datetimeController = (DesignPageViewControllers.LabelObjectControllers.DatetimeObjectController)GetVC("DatetimeObject", "DateTimeObject");
					datetimeController.ViewModel = all.OfType<DateTimeLabelObjectViewModel>().FirstOrDefault();
					datetimeController.Capabilities = GetCapabilities("IDateTimeObject");
					swapDelegate.AddPair<DateTimeLabelObjectViewModel>(all, datetimeController);

					var counterController = (DesignPageViewControllers.LabelObjectControllers.CounterObjectController)GetVC("CounterObject", "CounterObject");
					counterController.ViewModel = all.OfType<CounterLabelObjectViewModel>().FirstOrDefault();
					counterController.Capabilities = GetCapabilities("ICounterObject");
					swapDelegate.AddPair<CounterLabelObjectViewModel>(all, counterController);

					var labelPropController = (DesignPageViewControllers.LabelObjectControllers.LabelPropertiesController)GetVC("LabelProperties", "LabelProperties");
					labelPropController.ViewModel = all.OfType<EditLabelPropertiesViewModel>().FirstOrDefault();
					// Unlike the object editors, the label-properties controller is given no
					// capabilities.
					swapDelegate.AddPair<EditLabelPropertiesViewModel>(all, labelPropController);

					Swapper.ViewSwapDelegate = swapDelegate;
				}

				//bind selectedlabelobject to view swap controller
				Bindings.Add(Binding<NSViewController>.Create().FromSource(ViewModel, "SelectedLabelObject").ToDestination(Swapper, "CurrentViewController").WithConverter(new ViewSwapConverter(Swapper.ViewSwapDelegate)).OneWay().Bind());

			}
		}



		/// <summary>
		/// Returns the capabilities object matching the given object name
		/// </summary>
		ILabelObjectCapabilities GetCapabilities(string objectType) {
			// Compares the simple name of each holder's LabelObjectType with the given string, so
			// the string must be the bare interface name such as ITextObject. The first match
			// wins.
			foreach (var c in Capabilities) {
				if (c.LabelObjectType.Name == objectType) {
					return c;
				}
			}
			throw new Exception("Capabilities not found");
		}

		void InitializeLaelPropertyTabControl() {
			// The same array is handed to every button, so each button knows its siblings. Its
			// order is the order in which the tabs are searched.
			tabs = new[] {
				_textButton, _addressButton, _imageButton, _shapeButton, _lineButton, _barcodeButton, _qrcodeButton, _datetimeButton, _counterButton, _labelPropButton
			};

			_textButton.SetTabButton("text-20", nameof(LabelAPI.Interfaces.ITextObject), tabs);
			_addressButton.SetTabButton("address-20", nameof(LabelAPI.Interfaces.IAddressObject), tabs);
			_imageButton.SetTabButton("image-20", nameof(LabelAPI.Interfaces.IImageObject), tabs);
			_shapeButton.SetTabButton("shape-20", nameof(LabelAPI.Interfaces.IShapeObject), tabs);
			_lineButton.SetTabButton("line-20", nameof(LabelAPI.Interfaces.ILineObject), tabs);
			_barcodeButton.SetTabButton("barcode", nameof(LabelAPI.Interfaces.IBarcodeObject), tabs);
			_qrcodeButton.SetTabButton("qr-20", nameof(LabelAPI.Interfaces.IQRCodeObject), tabs);
			_datetimeButton.SetTabButton("datetime-20", nameof(LabelAPI.Interfaces.IDateTimeObject), tabs);
			_counterButton.SetTabButton("counter-20", nameof(LabelAPI.Interfaces.ICounterObject), tabs);
			// This tab's value is the view-model type name, the same string that ViewDidAppear and
			// ViewModel_PropertyChanged use for label-wide properties.
			_labelPropButton.SetTabButton("border", nameof(EditLabelPropertiesViewModel), tabs);

			_boxforSpace.BorderType = NSBorderType.NoBorder;
			_boxforSpace.BorderWidth = 0;
			_boxforSpace.FillColor = UIColors.Disabled;
			// Subscribed here rather than in the constructor because the handler searches tabs,
			// which exists only from this point on.
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == nameof(ViewModel.SelectedLabelObject)) {

				// Stays empty when the selection is neither type, for example null. In that case
				// the tab highlight is left unchanged.
				var selectedLabelObjectTypeName = "";


				// EditLabelPropertiesViewModel is tested first, so it is never treated as a
				// LabelObjectEditHolder even if it were one.
				if (ViewModel.SelectedLabelObject is EditLabelPropertiesViewModel) {
					selectedLabelObjectTypeName = "EditLabelPropertiesViewModel";
				} else if (ViewModel.SelectedLabelObject is LabelObjectEditHolder selectedLabelObject) {
					selectedLabelObjectTypeName = selectedLabelObject.DefaultLabelObject.GetType().Name;
				}

				if (!string.IsNullOrEmpty(selectedLabelObjectTypeName)) {
					//select and deselect tabs acordingly
					var selected = tabs.First(t => t.SelectedValue.Contains(selectedLabelObjectTypeName));
					if (selected != null && !selected.IsSelected)
						selected.IsSelected = true;
				}

				// Selecting an address object publishes the USPS service notice beside this view. It
				// has no HelpTipBundle.
				if (((ViewModel.SelectedLabelObject as LabelObjectEditHolder)?.LabelObjectVM) is AddressLabelObjectViewModel) {

					//show help tip
					EventService.GetEvent<MacHelpBubbleEvent>().Publish(new MacHelpBubbleInfo(null, View, EBubblePlacement.USPSService));
				}
			}

        }
		void CheckIfTextObjectShouldBeSelected() {
			// The as-cast yields null when the main window shows some other content controller,
			// and then nothing happens.
			var controller = MainWindowController.SharedInstance().ContentViewController as MainViewController;
            if (controller != null && controller.ViewModel.ShowFirstTextObjectSelected)
            {
                controller.ViewModel.DisplayFirstTextObjectHighlighted();
                // Clearing the flag after highlighting makes the first-text-object highlight
                // happen only once, until something sets the flag again.
                controller.ViewModel.ShowFirstTextObjectSelected = false;
            }
			
		}

		void OnCurrentHelpTipChanged(HelpTipBundle bundle) {
			// A null bundle is ignored.
			if (bundle == null) {
				return;
			}

			// Only the tip whose token name is ObjectProperties is shown here, as a bubble placed
			// to the right of this view. All other tips are left to other listeners.
			if (bundle.HelpTipToken.Name == "ObjectProperties") {
				EventService.GetEvent<MacHelpBubbleEvent>().Publish(new MacHelpBubbleInfo(bundle, View, EBubblePlacement.Right));
    		}
        }
	}
}
