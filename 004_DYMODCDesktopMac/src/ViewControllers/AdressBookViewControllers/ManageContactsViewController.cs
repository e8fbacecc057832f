/*
 * Runs a macOS contacts screen that shows one of several embedded child views: a contacts list,
 * one of two data-file import variants, and three cloud contact sources. PrepareForSegue stores
 * each embedded child controller as the storyboard loads it. InitializeBindings then passes the
 * matching sub-view-models from this screen's view model into those children, one way. The
 * segmented control picks which container is visible and writes the chosen mode back to the view
 * model. A bound import flag swaps the contacts container for the import container, and the
 * EnableOldDesign flag decides which of the two import variants is used.
 */
using DYMO.Application.Mac.ViewControllers;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using Foundation;
using ObjCRuntime;
using System;
using Plugin.Settings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    /// <summary>
    /// The registered name lets the Objective-C runtime and the storyboard create this class by
    /// name.
    /// </summary>
    [Register ("ManageContactsViewController")]
    public class ManageContactsViewController : BaseVMNoNewViewController<ManageContactViewModel>
    {
        #region private Fields

        /// <summary>
        /// These child controllers are assigned only in PrepareForSegue. InitializeBindings uses
        /// them as binding destinations, so the segues must have run before it does.
        /// </summary>
        private DYMOContactsViewController _dymoContactsVC;
        private ImportFromDataFileViewController _importFromDataFileVC;
        private GoogleContactsViewController _googleContactsVC;
        private OutlookContactsViewController _outlookContactsVC;
        private AppleContactsViewController _appleContactsVC;
        /// <summary>
        /// Bound only when EnableOldDesign is true; otherwise it receives no view model from this
        /// screen.
        /// </summary>
        private OldImportFromDataFileViewController _oldImportFromDataFileVC;

        /// <summary>
        /// Backing field for IsInImportingExcel, which mirrors the import view model's
        /// IsImportingExcel flag through a binding.
        /// </summary>
        private bool _isInImportingExcel;

        #endregion

        #region Constructor's controller

        /// <summary>
        /// Used by the runtime when it wraps an existing native object.
        /// </summary>
        public ManageContactsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Used when the controller is unarchived from a storyboard or nib.
        /// </summary>
        [Export ("initWithCoder:")]
        public ManageContactsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the nib named "ManageContactsView" from the main bundle.
        /// </summary>
        public ManageContactsViewController() : base("ManageContactsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// All three constructors call this, so setup shared by every creation path belongs here.
        /// </summary>
        void Initialize()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each binding copies a named source property to a named destination property in one
        /// direction only. The names are plain strings, so they must match the real property names
        /// on both sides.
        /// </summary>
        protected override void InitializeBindings()
        {
            Bindings.Add(
                Binding<DymoContactViewModel>.Create()
                .FromSource(ViewModel, "DymoVM")
                .ToDestination(_dymoContactsVC, "ViewModel")
                .OneWay()
                .Bind());

            Bindings.Add(
                Binding<ImportFromDataFileViewModel>.Create()
                .FromSource(ViewModel, "ImportFromDataFileVM")
                .ToDestination(_importFromDataFileVC, "ViewModel")
                .OneWay()
                .Bind());

            // The design flag is read once, here. The new import controller is bound above
            // whichever design is active.
            if (ViewModel.DymoVM.EnableOldDesign)
            {
                Bindings.Add(
                Binding<ImportFromDataFileViewModel>.Create()
                .FromSource(ViewModel, "ImportFromDataFileVM")
                .ToDestination(_oldImportFromDataFileVC, "ViewModel")
                .OneWay()
                .Bind());

                // The old import controller gets the contacts view model as well as the import
                // view model.
                Bindings.Add(
                Binding<DymoContactViewModel>.Create()
                .FromSource(ViewModel, "DymoVM")
                .ToDestination(_oldImportFromDataFileVC, "DymoVM")
                .OneWay()
                .Bind());
            }

            Bindings.Add(
                Binding<CloudContactsViewModel>.Create()
                .FromSource(ViewModel, "GoogleViewModel")
                .ToDestination(_googleContactsVC, "ViewModel")
                .OneWay()
                .Bind());

            Bindings.Add(
                Binding<CloudContactsViewModel>.Create()
                .FromSource(ViewModel, "OutlookViewModel")
                .ToDestination(_outlookContactsVC, "ViewModel")
                .OneWay()
                .Bind());

            Bindings.Add(
                Binding<CloudContactsViewModel>.Create()
                .FromSource(ViewModel, "AppleCloudViewModel")
                .ToDestination(_appleContactsVC, "ViewModel")
                .OneWay()
                .Bind());

            // IsFixing drives the segmented control's DisableItems property.
            Bindings.Add(
                Binding<bool>.Create()
                .FromSource(ViewModel, "IsFixing")
                .ToDestination(_optionsSegmentedControl, "DisableItems")
                .OneWay()
                .Bind());

            // The destination is this controller's public IsInImportingExcel property, so every
            // change to the import flag runs its setter and swaps the visible containers.
            Bindings.Add(
                Binding<bool>.Create()
                .FromSource(ViewModel.ImportFromDataFileVM, "IsImportingExcel")
                .ToDestination(this, "IsInImportingExcel")
                .OneWay()
                .Bind());
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            // The view is in its window only from here on.
            View.Window.Title = ManageContactsLoc.ManageContacts;
            View.Window.TitleVisibility = NSWindowTitleVisibility.Visible;
            // OR-ing in Closable keeps the window's existing style bits and only adds the close
            // button.
            View.Window.StyleMask = View.Window.StyleMask | NSWindowStyle.Closable;

            // Resetting on each appearance makes the window open with the import container hidden
            // and the contacts container shown.
            ResetImportFromDataFileProperties();
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();

            // The import state is reset before the close command runs, so the next appearance does
            // not start mid-import.
            ResetImportFromDataFileProperties();
            
            ViewModel.CloseCommand.Execute(null);
        }

        /// <summary>
        /// Setting IsInImportingExcel runs its setter, which shows the contacts container and hides
        /// the active import container. The explicit hide that follows repeats this for the active
        /// design. Only this controller's property is set, not the view model's flag.
        /// </summary>
        private void ResetImportFromDataFileProperties()
        {
            IsInImportingExcel = false;
            if (ViewModel.DymoVM.EnableOldDesign)
            {
                _oldImportFromDataFileContainerView.Hidden = true;
            }
            else
            {
                _importFromDataFileContainerView.Hidden = true;
            }
        }

        protected override void SetControlProperties()
        {
            // The view must be layer-backed before a layer background colour can be set.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _optionsSegmentedControl.OnValueChanged += OptionChanged;
        }

        /// <summary>
        /// The identifiers must match the storyboard's segue identifiers. A controller of an
        /// unexpected type becomes null through the as cast, and any other identifier is ignored.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            switch (segue.Identifier)
            {
                case "DYMOContactsSegue":
                    _dymoContactsVC = segue.DestinationController as DYMOContactsViewController;
                    break;

                case "GoogleContactsSegue":
                    _googleContactsVC = segue.DestinationController as GoogleContactsViewController;
                    break;

                case "OutlookContactsSegue":
                    _outlookContactsVC = segue.DestinationController as OutlookContactsViewController;
                    break;

                case "AppleContactsSegue":
                    _appleContactsVC = segue.DestinationController as AppleContactsViewController;
                    break;

                case "ImportFromDataFileSegue":
                    _importFromDataFileVC = segue.DestinationController as ImportFromDataFileViewController;
                    break;

                case "OldImportFromDataFileSegue":
                    _oldImportFromDataFileVC = segue.DestinationController as OldImportFromDataFileViewController;
                    break;
            }
        }

        /// <summary>
        /// Public so the binding can set it by name. The setter reapplies container visibility even
        /// when the value is unchanged.
        /// </summary>
        public bool IsInImportingExcel
        {
            get => _isInImportingExcel;
            set
            {
                _isInImportingExcel = value;
                ImportFromDataFileContainerViewHandle(value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each of the four known modes shows exactly one container and hides both import
        /// containers. Any other value leaves visibility as it was, but it is still written to
        /// ViewModel.Mode.
        /// </summary>
        private void OptionChanged(object sender, EventArgs e)
        {
            switch (_optionsSegmentedControl.SelectedValueItem)
            {
                case EContactMode.DYMOContacts:
                    _dymoContactsContainerView.Hidden = false;
                    _oldImportFromDataFileContainerView.Hidden = true;
                    _importFromDataFileContainerView.Hidden = true;
                    _googleContactsContainerView.Hidden = true;
                    _outlookContactsContainerView.Hidden = true;
                    _appleContactsContainerView.Hidden = true;
                    break;
                case EContactMode.Google:
                    _dymoContactsContainerView.Hidden = true;
                    _oldImportFromDataFileContainerView.Hidden = true;
                    _importFromDataFileContainerView.Hidden = true;
                    _googleContactsContainerView.Hidden = false;
                    _outlookContactsContainerView.Hidden = true;
                    _appleContactsContainerView.Hidden = true;
                    break;
                case EContactMode.Outlook:
                    _dymoContactsContainerView.Hidden = true;
                    _oldImportFromDataFileContainerView.Hidden = true;
                    _importFromDataFileContainerView.Hidden = true;
                    _googleContactsContainerView.Hidden = true;
                    _outlookContactsContainerView.Hidden = false;
                    _appleContactsContainerView.Hidden = true;
                    break;
                case EContactMode.Apple:
                    _dymoContactsContainerView.Hidden = true;
                    _oldImportFromDataFileContainerView.Hidden = true;
                    _importFromDataFileContainerView.Hidden = true;
                    _googleContactsContainerView.Hidden = true;
                    _outlookContactsContainerView.Hidden = true;
                    _appleContactsContainerView.Hidden = false;
                    break;

            }

            // The mode is stored after visibility has been updated, so the view model never sees a
            // mode whose container has not been shown.
            ViewModel.Mode = _optionsSegmentedControl.SelectedValueItem;

            // After the switch, the contacts container is visible and the import container hidden
            // only in the DYMOContacts case. Example: the user is importing, switches to Google,
            // then back to DYMO contacts. The check passes and the flag is cleared, and through
            // the binding IsInImportingExcel becomes false and keeps the import container hidden.
            if(ViewModel.DymoVM.EnableOldDesign)
            {
                if (!_dymoContactsContainerView.Hidden && _oldImportFromDataFileContainerView.Hidden)
                {
                    ViewModel.ImportFromDataFileVM.IsImportingExcel = false;
                }
            }
            else
            {
                if (!_dymoContactsContainerView.Hidden && _importFromDataFileContainerView.Hidden)
                {
                    ViewModel.ImportFromDataFileVM.IsImportingExcel = false;
                }
            }
        }

        /// <summary>
        /// Sets the import container visible exactly when importing and the contacts container the
        /// opposite. For true, the import container is shown and the contacts container hidden; for
        /// false, the reverse. The null checks skip outlets that are not connected, or that were
        /// released by ReleaseDesignerOutlets.
        /// </summary>
        private void ImportFromDataFileContainerViewHandle(bool isImportingFromExcel)
        {
            if (ViewModel.DymoVM.EnableOldDesign)
            {
                if (_oldImportFromDataFileContainerView != null)
                {
                    _oldImportFromDataFileContainerView.Hidden = !isImportingFromExcel;
                }
            }
            else
            {
                if (_importFromDataFileContainerView != null)
                {
                    _importFromDataFileContainerView.Hidden = !isImportingFromExcel;
                }
            }

            if (_dymoContactsContainerView != null)
            {
                _dymoContactsContainerView.Hidden = isImportingFromExcel;
            }
        }

        #endregion

        #region Outlets

        /// <summary>
        /// Outlets are connected by the storyboard or nib by property name, so renaming one without
        /// updating the interface file leaves it null.
        /// </summary>
        [Outlet]
        private NSView _appleContactsContainerView { get; set; }

        [Outlet]
        private NSView _dymoContactsContainerView { get; set; }

        [Outlet]
        private NSView _googleContactsContainerView { get; set; }

        [Outlet]
        private NSView _importFromDataFileContainerView { get; set; }

        [Outlet]
        private NSView _oldImportFromDataFileContainerView { get; set; }

        [Outlet]
        private AddressOptionsSegmentControl _optionsSegmentedControl { get; set; }

        [Outlet]
        private NSView _outlookContactsContainerView { get; set; }

        /// <summary>
        /// Disposes each connected outlet and sets it to null. After this call, the null checks in
        /// ImportFromDataFileContainerViewHandle skip those views.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_oldImportFromDataFileContainerView != null)
            {
                _oldImportFromDataFileContainerView.Dispose();
                _oldImportFromDataFileContainerView = null;
            }

            if (_appleContactsContainerView != null)
            {
                _appleContactsContainerView.Dispose();
                _appleContactsContainerView = null;
            }

            if (_dymoContactsContainerView != null)
            {
                _dymoContactsContainerView.Dispose();
                _dymoContactsContainerView = null;
            }

            if (_googleContactsContainerView != null)
            {
                _googleContactsContainerView.Dispose();
                _googleContactsContainerView = null;
            }

            if (_importFromDataFileContainerView != null)
            {
                _importFromDataFileContainerView.Dispose();
                _importFromDataFileContainerView = null;
            }

            if (_optionsSegmentedControl != null)
            {
                _optionsSegmentedControl.Dispose();
                _optionsSegmentedControl = null;
            }

            if (_outlookContactsContainerView != null)
            {
                _outlookContactsContainerView.Dispose();
                _outlookContactsContainerView = null;
            }
        }

        #endregion
    }
}
