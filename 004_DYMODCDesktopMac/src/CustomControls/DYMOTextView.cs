/*
 * Text view that announces through the event service when it is clicked, and that replaces its
 * whole content in one text storage editing batch.
 */
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOTextView")]
    public class DYMOTextView : NSTextView
    {
        private IDYMOEventService _eventService;
        /// <summary>
        /// Resolved on first use and then cached.
        /// </summary>
        protected IDYMOEventService EventService
        {
            get { return _eventService ?? (_eventService = ServiceLocator.Instance
	            .CreateServiceFromInterface<IDYMOEventService>().Value); }
        }

        public DYMOTextView()
        {
            Initialize();
        }

        public DYMOTextView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithFrame:")]
        public DYMOTextView(CoreGraphics.CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            // Published after the base click handling, with the value true.
            EventService.GetEvent<AddressMapEditBoxGotFocusEvent>().Publish(true);
        }

        public void TextViewClearStringValue()
        {
            TextViewSetStringValue(new NSMutableAttributedString());
        }
        
        /// <summary>
        /// Replaces all the text and left-aligns the full new range. Doing both inside BeginEditing
        /// and EndEditing makes them one change.
        /// </summary>
        public void TextViewSetStringValue(NSMutableAttributedString mutableAttributedString)
        {
            TextStorage.BeginEditing();
            TextStorage.SetString(mutableAttributedString);

            TextStorage.SetAlignment(NSTextAlignment.Left,
                new NSRange(0, TextStorage.Length));
            
            TextStorage.EndEditing();
        }
	}
}
