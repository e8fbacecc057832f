/*
 * Holds the editor for one kind of label object and keeps it in step with the current selection.
 * Setting Capabilities creates the editor's view model from a default object of that kind. The
 * object is obtained from the preference service by reflection. A weak subscription to
 * CurrentLabelObjectsChangedEvent loads the matching selected objects into the view model, or
 * resets it to the default, and updates ContainsCurrentLabelObject. Suspend and Resume are passed
 * on to the view model. Dispose unsubscribes, and a later Resume can subscribe again.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Reflection;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Services;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using EventType = DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType;

#endregion


namespace DYMO.DCDesktop.ViewModels
{
    public class LabelObjectEditHolder : BaseViewModelWithServices, ISuspendable, IDisposable
    {
        private bool _containsCurrentLabelObject;

        public LabelObjectEditHolder()
        {
            // Guard against holding two subscriptions for the same instance.
            if (!ReferenceEquals(CurrentLabelObjectsChangedTicket, null))
                return;

            // The returned ticket is kept so Dispose can unsubscribe.
            CurrentLabelObjectsChangedTicket = EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged, EventType.Weak);
        }

        public void Resume()
        {
            // LabelObjectVM exists only after Capabilities has been set, so Resume and Suspend
            // require that.
            LabelObjectVM.Resume();

            //Do not duplicate
            if (!ReferenceEquals(CurrentLabelObjectsChangedTicket, null))
                return;

            // Reached after Dispose cleared the ticket, restoring event handling.
            CurrentLabelObjectsChangedTicket = EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged, EventType.Weak);
        }

        public void Suspend()
        {
            LabelObjectVM.Suspend();
        }

        protected void OnCurrentLabelObjectsChanged(IEnumerable<ILabelObject> selectedLabelObjects)
        {
            // Events arriving before Capabilities is set are ignored.
            if (LabelObjectVM == null)
                return;

            var newCurrentLabelObjects = new List<ILabelObject>();

            foreach (var labelObject in selectedLabelObjects)
            {
                // Null entries are skipped and only objects edited by this holder's view model
                // type are kept. Of three selected objects where two match, the view model
                // receives those two.
                if ((labelObject != null) && LabelObjectViewModelFactory.IsSameViewModelType(LabelObjectVM.GetType(), labelObject))
                {
                    newCurrentLabelObjects.Add(labelObject);
                }
            }

            if (newCurrentLabelObjects.Count == 0)
            {
                // With no matching object the editor falls back to defaults and reports that it
                // holds no current object.
                LabelObjectVM.ResetLabelObjectToDefault();
                ContainsCurrentLabelObject = false;
            }
            else
            {
                LabelObjectVM.SetLabelObjectFromService(newCurrentLabelObjects);
                ContainsCurrentLabelObject = true;
            }
        }

        public bool ContainsCurrentLabelObject
        {
            get
            {
                return _containsCurrentLabelObject;
            }

            private set
            {
                _containsCurrentLabelObject = value;
                OnPropertyChanged("ContainsCurrentLabelObject");
            }
        }

        protected object CurrentLabelObjectsChangedTicket { get; set; }

        private ILabelObjectCapabilities _capabilities;
        public ILabelObjectCapabilities Capabilities
        {
            get
            {
                return _capabilities;
            }

            set
            {
                _capabilities = value;

                // The field is assigned first because DefaultLabelObject reads Capabilities. Each
                // assignment replaces the view model.
                LabelObjectVM = LabelObjectViewModelFactory.Create(DefaultLabelObject);
            }
        }
        public ILabelObject DefaultLabelObject
        {
            get
            {
                var labelObjectType = Capabilities.LabelObjectType;
                // The object type is known only at runtime, so the generic parameterless
                // GetDefaultLabelObject is closed over it by reflection and invoked on the
                // preference service. Capabilities must be set before this is read.
                return (ILabelObject)typeof(DesktopPreferenceService)
                    .GetRuntimeMethod("GetDefaultLabelObject", new Type[0])
                    .MakeGenericMethod(labelObjectType)
                    .Invoke(DesktopPreferenceService, new object[0]);
            }
        }

        private ILabelObjectViewModel<ILabelObject> _labelObjectVM;
        public ILabelObjectViewModel<ILabelObject> LabelObjectVM
        {
            get
            {
                return _labelObjectVM;
            }
            set
            {
                _labelObjectVM = value;
            }
        }

        public void Dispose()
        {
            // Clearing the ticket makes a second Dispose do nothing and lets Resume subscribe
            // again.
            if (null != CurrentLabelObjectsChangedTicket)
            {
                EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Unsubscribe(CurrentLabelObjectsChangedTicket);
                CurrentLabelObjectsChangedTicket = null;
            }
        }
    }
}
