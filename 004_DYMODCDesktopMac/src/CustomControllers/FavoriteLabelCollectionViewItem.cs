/*
 * Shows one favorite label as a collection view tile with its name, a rendered preview, a favorite
 * star and a zoom button. Setting FavoriteLabelWrapper, toggling IsFavorite and AwakeFromNib all
 * go through InitFromWrapper, which fills the outlets only once the view is loaded and a wrapper
 * exists. Because of that guard, the wrapper may be assigned before or after the nib loads. Zoom
 * clicks and double clicks on the box are not handled here: each publishes the wrapper through the
 * event service. Selection changes only the box border color.
 */
using System;
using System.Xml;
using AppKit;
using Foundation;
using DYMO.Application.Mac.Controllers;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
    [Register("FavoriteLabelCollectionViewItem")]
    public class FavoriteLabelCollectionViewItem : NSCollectionViewItem
    {
        #region Fields
        private FavoriteLabelWrapper _favoriteLabelWrapper;
        /// <summary>
        /// Static, so one LabelHelper is shared by every item; InitFromWrapper uses it to open the
        /// wrapper's Item into a label for the viewer.
        /// </summary>
        private static LabelHelper _labelHelper = new LabelHelper();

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
                // Selection is shown only through the border: DYMO color when selected, otherwise
                // the detail color that AwakeFromNib also uses for the unselected state.
                _labelItemBox.BorderColor = value ? UIColors.DYMOColor : UIColors.UIDetailColor;
            }
        }

        public FavoriteLabelWrapper FavoriteLabelWrapper
        {
            get
            {
                return _favoriteLabelWrapper;
            }
            set
            {
                _favoriteLabelWrapper = value;
                // Refreshes at once; if the view is not loaded yet, InitFromWrapper does nothing
                // and AwakeFromNib repeats it later.
                InitFromWrapper();
            }
        }

        public bool IsFavorite
        {
            get
            {
                // Reads through the wrapper, so a wrapper must be assigned before this is used.
                return FavoriteLabelWrapper.IsFavorite;
            }
            set
            {
                FavoriteLabelWrapper.IsFavorite = value;
                // Re-running InitFromWrapper redraws the star for the new state, and also reopens
                // the label and resets the name.
                InitFromWrapper();
            }
        }

        #endregion

        #region Outlets

        [Outlet]
        private NSButton _favoriteButton { get; set; }

        [Outlet]
        private NSBox _labelItemBox { get; set; }

        [Outlet]
        private NSTextField _labelNameTextField { get; set; }

        [Outlet]
        private LabelViewerControl _labelViewerControl { get; set; }

        [Outlet]
        private NSButton _zoomButton { get; set; }

        #endregion

        #region Constructors

        // Called when created from unmanaged code
        public FavoriteLabelCollectionViewItem(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public FavoriteLabelCollectionViewItem(NSCoder coder) : base(coder)
        {
        }
        
        // Call to load from the XIB/NIB file
        public FavoriteLabelCollectionViewItem() : base("FavoriteLabelCollectionViewItem", NSBundle.MainBundle)
        {
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // The box starts with the detail color for both fill and border, which is the same
            // border as the unselected state.
            _labelItemBox.FillColor = UIColors.UIDetailColor;
            _labelItemBox.BorderColor = UIColors.UIDetailColor;
            _labelNameTextField.TextColor = UIColors.TextColor;
            _labelNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent);
            _labelViewerControl.ScaleToFit = true;
            _zoomButton.Activated += _zoomButton_Activated;
            // Two clicks are needed, and DelaysPrimaryMouseButtonEvents is false so single clicks
            // reach the collection view without waiting for this recognizer to fail.
            _labelItemBox.AddGestureRecognizer(new NSClickGestureRecognizer(OnDoubleClicked)
            {
                NumberOfClicksRequired = 2,
                DelaysPrimaryMouseButtonEvents = false
            });
            // Covers a wrapper that was assigned before the nib finished loading.
            InitFromWrapper();
        }

        private void _zoomButton_Activated(object sender, EventArgs e)
        {
            // Publishes PreviewFavoriteLabelEvent with the current wrapper; subscribers decide
            // what to show.
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<PreviewFavoriteLabelEvent>().Publish(FavoriteLabelWrapper);
        }

        private void OnDoubleClicked()
        {
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<FavoriteLabelDoubleClickedEvent>().Publish(FavoriteLabelWrapper);
        }

        private void InitFromWrapper()
        {
            try
            {
                // Without this guard the outlets would not be connected yet, and there would be no
                // data to show.
                if (ViewLoaded && FavoriteLabelWrapper != null)
                {
                    _labelNameTextField.StringValue = FavoriteLabelWrapper.DisplayName;
                    _labelViewerControl.Label = _labelHelper.OpenLabel(FavoriteLabelWrapper.Item);
                    // Filled star for favorites, outline star otherwise.
                    _favoriteButton.Image = FavoriteLabelWrapper.IsFavorite ? NSImage.ImageNamed("favorite-filled-14") : NSImage.ImageNamed("favorite-14");
                }
            }
            catch (XmlException ex)
            {
                // A label that fails to parse is logged and skipped; the name set just before
                // keeps its new value while the viewer keeps its previous label.
                DYMOLog.Error(ex);
            }
        }

        [Action("FavoriteButtonClicked:")]
        private void FavoriteButtonClicked(NSObject sender)
        {
            // Goes through IsFavorite so the wrapper is updated and the star is redrawn in one
            // step.
            IsFavorite = !IsFavorite;
        }

        /// <summary>
        /// Disposes each connected outlet and clears its reference; outlets that are already null
        /// are skipped.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_labelItemBox != null)
            {
                _labelItemBox.Dispose();
                _labelItemBox = null;
            }
            if (_favoriteButton != null)
            {
                _favoriteButton.Dispose();
                _favoriteButton = null;
            }
            if (_zoomButton != null)
            {
                _zoomButton.Dispose();
                _zoomButton = null;
            }
            if (_labelViewerControl != null)
            {
                _labelViewerControl.Dispose();
                _labelViewerControl = null;
            }
            if (_labelNameTextField != null)
            {
                _labelNameTextField.Dispose();
                _labelNameTextField = null;
            }
        }
    }
}
