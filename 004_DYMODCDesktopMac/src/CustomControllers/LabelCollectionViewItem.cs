/*
 * Shows one label as a collection view tile with a scaled preview and a zoom button. The Label
 * setter and AwakeFromNib both call Init, which hands the label to the viewer only after the view
 * is loaded, so the label may be assigned before or after the nib loads. Zoom clicks and double
 * clicks publish the label as PreviewLabelEvent or LabelDoubleClickedEvent through the event
 * service. Selection changes only the box border color.
 */
using System;
using AppKit;
using Foundation;
using DYMO.Application.Mac.Controllers;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
    [Register("LabelCollectionViewItem")]
    public class LabelCollectionViewItem : NSCollectionViewItem
    {
        #region Fields
        /// <summary>
        /// Kept here so the label can be assigned before the view exists; Init copies it to the
        /// viewer later.
        /// </summary>
        private ILabel<ILayoutManager> _label;
        #endregion

        #region Properties
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                base.Selected = value;
                // DYMO color border when selected, detail color otherwise, matching the initial
                // border from AwakeFromNib.
                _labelItemBox.BorderColor = value ? UIColors.DYMOColor : UIColors.UIDetailColor;
            }
        }

        public ILabel<ILayoutManager> Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                // Pushes the new label to the viewer immediately if the view is already loaded.
                Init();
            }
        }
        #endregion

        #region Outlets

        [Outlet]
        private NSBox _labelItemBox { get; set; }

        [Outlet]
        private LabelViewerControl _labelViewerControl { get; set; }

        [Outlet]
        private NSButton _zoomButton { get; set; }

        #endregion

        #region Constructors

        // Called when created from unmanaged code
        public LabelCollectionViewItem(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public LabelCollectionViewItem(NSCoder coder) : base(coder)
        {
        }
        
        // Call to load from the XIB/NIB file
        public LabelCollectionViewItem() : base("LabelCollectionViewItem", NSBundle.MainBundle)
        {
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            _labelItemBox.FillColor = UIColors.UIDetailColor;
            _labelItemBox.BorderColor = UIColors.UIDetailColor;
            // The preview is scaled to fit the tile rather than shown at its own size.
            _labelViewerControl.ScaleToFit = true;
            _zoomButton.Activated += _zoomButton_Activated;
            // Two clicks are needed; single clicks are not delayed, so normal selection still
            // works.
            _labelItemBox.AddGestureRecognizer(new NSClickGestureRecognizer(OnDoubleClick)
            {
                NumberOfClicksRequired = 2,
                DelaysPrimaryMouseButtonEvents = false
            });
            // Picks up a label that was assigned before the nib loaded.
            Init();
        }

        private void _zoomButton_Activated(object sender, EventArgs e)
        {
            // Publishes the current Label, which is null if none was assigned.
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<PreviewLabelEvent>().Publish(Label);
        }

        private void OnDoubleClick()
        {
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<LabelDoubleClickedEvent>().Publish(Label);
        }

        private void Init()
        {
            // Before the view loads the viewer outlet is not connected, so the label stays only in
            // _label until AwakeFromNib.
            if (ViewLoaded)
            {
                _labelViewerControl.Label = Label;
            }
        }

        /// <summary>
        /// Disposes each connected outlet and clears its reference, skipping those already null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_labelItemBox != null)
            {
                _labelItemBox.Dispose();
                _labelItemBox = null;
            }
            if (_labelViewerControl != null)
            {
                _labelViewerControl.Dispose();
                _labelViewerControl = null;
            }
            if (_zoomButton != null)
            {
                _zoomButton.Dispose();
                _zoomButton = null;
            }
        }
    }
}
