/*
 * Supplies a label collection view from Items, split into up to three sections by GroupType:
 * Detected, Consumable (headed "recent labels") and Library (headed "all labels"). Each data
 * method calls GetNumberOfSections again and applies the same section-to-group mapping. Any change
 * to the mapping has to be made in GetNumberofItems, GetItem and GetView together. Items must be
 * set before the view queries the source. Only Detected entries receive RollStatusRootVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using AppKit;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class MultipleLabelCollectionViewDataSource : NSCollectionViewDataSource {

        public event EventHandler<nint> NumberOfItemsChanged;

        private IEnumerable<MultipleLabelInfoWrapper> _items;
        public IEnumerable<MultipleLabelInfoWrapper> Items {
            get { return _items; }
            set {
                _items = value;
            }
        }

        private nint _lastNumberOfItems = -1;



        /// <summary>
        /// Decides whether a Detected section exists, and is handed only to items in that section.
        /// </summary>
        public RollStatusRootViewModel RollStatusRootVM { get; set; }

        public MultipleLabelCollectionViewDataSource() {
        }

        /// <summary>
        /// A null Items throws here; an empty sequence gives no sections at all.
        /// </summary>
        public override nint GetNumberOfSections(NSCollectionView collectionView) {
            if (!Items.Any()) {
                return 0;
            }
            // Need to check if a consumable is present before creating consumable group
            bool CanShowConsumables = false;

            if (RollStatusRootVM != null && RollStatusRootVM.IsSupported && RollStatusRootVM.CurrentConsumable != null) {
                CanShowConsumables = true;
            }
            bool consumablePresent = Items.Any(p => p.GroupType == ELabelGroupType.Consumable);

            // Worked cases. A supported VM with a current consumable plus some Consumable items
            // gives 3 sections: [Detected, Consumable, Library]. The VM alone gives 2: [Detected,
            // Library]. Consumable items alone give 2: [Consumable, Library]. Neither gives 1:
            // [Library].
            int numberOfSections = 1;
            if (CanShowConsumables) {
                numberOfSections++;
            }
            if (consumablePresent) {
                numberOfSections++;
            }

            return numberOfSections;
        }

        /// <summary>
        /// Each call filters and counts Items afresh, so a lazy sequence is enumerated again on
        /// every call.
        /// </summary>
        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            nint retVal = 0;

            var numberOfSections = GetNumberOfSections(collectionView);

            // The Detected count depends only on GroupType. If the VM check adds the section but
            // no item is Detected, section 0 is empty.
            if (numberOfSections == 3) {
                switch (section) {
                    case 0:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Detected);
                        break;

                    case 1:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Consumable);
                        break;

                    case 2:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Library);
                        break;
                }
            }
            else if (numberOfSections == 2) {

                // Need to see if it's [Consumable, Library] or [Detected, Library]
                if (Items.Any(p => p.GroupType == ELabelGroupType.Consumable)) {
                    switch (section) {
                        case 0:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Consumable);
                        break;

                        case 1:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Library);
                        break;
                    }
                }
                else {
                    switch (section) {
                        case 0:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Detected);
                        break;

                        case 1:
                        retVal = Items.Count(p => p.GroupType == ELabelGroupType.Library);
                        break;
                    }
                }
            }
            else {
                // With one section, only Library items are counted, matching what GetItem reads
                // here.
                retVal = Items.Count(p => p.GroupType == ELabelGroupType.Library);
            }

            return retVal;
        }

        /// <summary>
        /// indexPath.Item is a position within the section's group, taken in Items order. For
        /// example, with [Consumable, Library], the path (1, 3) selects the fourth Library item.
        /// </summary>
        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            bool consumablePresent = Items.Any(p => p.GroupType == ELabelGroupType.Consumable);
            var numOfSections = GetNumberOfSections(collectionView);
            // The identifier must be registered for MultipleLabelCollectionViewItem, because the
            // cast result is used below without a null check.
            MultipleLabelCollectionViewItem item = collectionView.MakeItem("multipleLabelItem", indexPath) as MultipleLabelCollectionViewItem;
            try {
                if (numOfSections == 3) {
                    switch (indexPath.Section) {
                        case 0:
                        item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Detected).ElementAt((int)indexPath.Item);
                        // Items that are not Detected get null rather than keeping a VM. This
                        // matters because MakeItem can hand back an item that was used before.
                        item.RollStatusRootVM = RollStatusRootVM;
                        break;

                        case 1:
                        item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Consumable).ElementAt((int)indexPath.Item);
                        item.RollStatusRootVM = null;
                        break;

                        case 2:
                        item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Library).ElementAt((int)indexPath.Item);
                        item.RollStatusRootVM = null;
                        break;
                    }
                }
                else if (numOfSections == 2) {
                    if (consumablePresent) {
                        switch (indexPath.Section) {
                            case 0:
                            item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Consumable).ElementAt((int)indexPath.Item);
                            item.RollStatusRootVM = null;
                            break;

                            case 1:
                            item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Library).ElementAt((int)indexPath.Item);
                            item.RollStatusRootVM = null;
                            break;
                        }
                    }
                    else {
                        switch (indexPath.Section) {
                            case 0:
                            item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Detected).ElementAt((int)indexPath.Item);
                            item.RollStatusRootVM = RollStatusRootVM;
                            break;

                            case 1:
                            item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Library).ElementAt((int)indexPath.Item);
                            item.RollStatusRootVM = null;
                            break;
                        }
                    }
                }
                else {
                    item.Wrapper = Items.Where(p => p.GroupType == ELabelGroupType.Library).ElementAt((int)indexPath.Item);
                    item.RollStatusRootVM = null;
                }
            }
            catch (ArgumentOutOfRangeException) {

            }
            return item;
        }

        /// <summary>
        /// Builds the header for each section. name is the supplementary view identifier, and
        /// displayText is the localized section title in upper case.
        /// </summary>
        public override NSView GetView(NSCollectionView collectionView, NSString kind, NSIndexPath indexPath) {


            var name = "allLabels";
            bool consumablePresent = Items.Any(p => p.GroupType == ELabelGroupType.Consumable);
            var numOfSections = GetNumberOfSections(collectionView);
            string displayText = "";

            if (numOfSections == 3) {
                switch (indexPath.Section) {
                    case 0:
                    name = "detectedLabels";
                    displayText = PaperSelectionLoc.DetectedLabels.ToUpper();
                    break;

                    case 1:
                    name = "recentLabels";
                    displayText = PaperSelectionLoc.RecentLabels.ToUpper();
                    break;

                    case 2:
                    name = "allLabels";
                    displayText = PaperSelectionLoc.AllLabels.ToUpper();
                    break;
                }
            }
            else if (numOfSections == 2) {

                if (consumablePresent) {
                    switch (indexPath.Section) {
                        case 0:
                        name = "recentLabels";
                        displayText = PaperSelectionLoc.RecentLabels.ToUpper();
                        break;

                        case 1:
                        name = "allLabels";
                        displayText = PaperSelectionLoc.AllLabels.ToUpper();
                        break;
                    }
                }
                else {
                    switch (indexPath.Section) {
                        case 0:
                        name = "detectedLabels";
                        displayText = PaperSelectionLoc.DetectedLabels.ToUpper();
                        break;

                        case 1:
                        name = "allLabels";
                        displayText = PaperSelectionLoc.AllLabels.ToUpper();
                        break;
                    }
                }
            }
            else {
                // With one section, name keeps its initial "allLabels" value.
                displayText = PaperSelectionLoc.AllLabels.ToUpper();
            }

            // Always asks for a section header, whatever kind is passed in. Each identifier must
            // be registered to produce an NSTextField.
            var item = collectionView.MakeSupplementaryView(NSCollectionElementKind.SectionHeader, name, indexPath) as NSTextField;
            // Sets a fresh cell on every call, and applies the style afterwards so the style acts
            // on that new cell.
            item.Cell = new VerticallyCenteredTextFieldCell();
            item.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine2, UIColors.UIMain, UIColors.TextColor);
            item.WantsLayer = true;
            item.Layer.BackgroundColor = UIColors.UIMain.CGColor;
            item.StringValue = displayText;

            return item;

        }
    }
}
