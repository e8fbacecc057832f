using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Wrappers
{
    /// <summary>
    /// This class is built specifically for the "Default" behavior of a label object.
    /// We don't have to have specific knowledge about which setting this is. We are instead
    /// getting lucky in that we know the object we are proxying and we know the class that
    /// we are saving the this proxied object to.
    /// i.e. Right now we are only proxying a TextObject and only saving it to the TextDefaultSetting class.<para/>
    /// If any other object needs to be proxied, in addition to having a specific behavior, it might
    /// be better to create a new class of this type for the object in question.<para/>
    /// </summary>
    public class DefaultLabelObjectProxyPropertyChanger<T> : BaseLabelObjectProxyPropertyChanger<T> where T : ILabelObject
    {
        /// <summary>
        /// Sets up PreEventTicket and PostEventTicket by triggering EventService.
        /// </summary>
        public DefaultLabelObjectProxyPropertyChanger() 
        {
            // Subscribes to both the pre and post phases of a consumable change, so that saving
            // defaults can be paused while the consumable changes. The tickets are kept so that
            // Dispose can unsubscribe.
            PreEventTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(OnConsumableChangedPre, DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.Pre);
            PostEventTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(OnConsumableChangedPost, DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.Post);
        }

        private IDYMOEventService _eventService = null;
        private IDYMOEventService EventService
        {
            get
            {
                if(_eventService == null)
                {
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                }

                return _eventService;
            }
        }

        ILabelService _labelService = null;
        private ILabelService LabelService
        {
            get
            {
                if (_labelService == null)
                {
                    _labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
                }
                return _labelService;
            }
        }


        /// <summary>
        /// When a consumable is changed, we have to disable this proxy because if the user is changing consumable
        /// sizes, you don't want the consumable size to be saved in the "Default" behavior
        /// </summary>
        /// <param name="labelInfo"></param>
        void OnConsumableChangedPre(ILabelInfo<IPaperInfo> labelInfo)
        {
            // Detaches from ProxyObject so that edits made while changing the consumable are not
            // saved as defaults.
            this.UnSubscibeToEvents();
        }

        /// <summary>
        /// Once the consumable is changed, reapply this proxy's proxy object.
        /// </summary>
        /// <param name="labelInfo"></param>
        void OnConsumableChangedPost(ILabelInfo<IPaperInfo> labelInfo)
        {
            // Reattaches to the same ProxyObject once the consumable change has finished.
            this.SubscribeToEvents();
        }

        object PreEventTicket
        {
            get;
            set;
        }

        object PostEventTicket
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the preferences service to save all the new settings.
        /// </summary>
        IDesktopPreferenceService _prefService = null;
        IDesktopPreferenceService PreferenceService
        {
            get
            {
                if (_prefService == null)
                {
                    _prefService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
                }
                return _prefService;
            }
        }

        /// <summary>
        /// When the proxy object's content is changed, save that object back out as the new default object
        /// </summary>
        protected override void ProxyObject_ContentChanged(object sender, LabelObjectContentChangedEventArgs e)
        {
            // The event's object is cast to T, so the proxied object must be of type T.
            T defaultObject = (T)e.LabelObject;
         
            // Saved for the current label's LabelInfo, so the default is stored per label type.
            // This requires a current label to exist.
            PreferenceService.SaveDefaultLabelObject<T>(defaultObject, LabelService.CurrentLabel.LabelInfo);
        }

        public override void Dispose()
        {
            // Base disposal detaches from the proxy object first. After that, each ticket is
            // released once and set to null, so a repeated Dispose does nothing.
            base.Dispose();
            if (PreEventTicket != null)
            {
                EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(PreEventTicket);
                PreEventTicket = null;
            }
			
			if (PostEventTicket != null)
            {
                EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(PostEventTicket);
                PostEventTicket = null;
            }
        }
    }
}
