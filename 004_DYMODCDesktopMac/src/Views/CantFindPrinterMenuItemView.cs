/*
 * A selectable menu item view that opens a language-specific printer troubleshooting web page when
 * clicked. The page is opened through a process helper taken from the service locator.
 * CantFindPrinterMenuItem passes in the owning menu item after loading its nib. The view overrides
 * its unselected color with the detail color.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.Application.Mac.Styles;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Misc;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("CantFindPrinterMenuItemView")]
    public partial class CantFindPrinterMenuItemView : BaseSelectableMenuItemView
    {
        public CantFindPrinterMenuItemView (NativeHandle handle) : base (handle)
        {
        }

        [Export("initWithFrame:")]
        public CantFindPrinterMenuItemView (CGRect frameRect) : base (frameRect)
        {
        }
        
        /// <summary>
        /// Stores the item in the inherited MenuItem property.
        /// </summary>
        public void SetMenuItem (NSMenuItem item) 
        {
            MenuItem = item;
        }
        
        protected override NSColor NotSelectedColor 
        {
            get 
            {
                return UIColors.UIDetailColor;
            }
        }
        
        protected override void OnClick () 
        {
            // The base click handling runs before the page is opened.
            base.OnClick ();
            IProcessHelper processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            // GetLangSpecificURL turns this template, which holds a {0} slot, into the address
            // handed to the process helper.
            var printerTroubleshootingURL = PrinterUserGuideWrapper.GetLangSpecificURL("https://mediaserver.example/dls/DCDesktop/win/{0}/Content/Printing/PrinterTroubleshooting.htm", false, "");
            processHelper.StartProcess(printerTroubleshootingURL, false);
        }
    }
}
