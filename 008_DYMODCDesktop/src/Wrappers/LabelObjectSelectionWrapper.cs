/*
 * Wraps a label object for a selectable list, tracking selection, a name-error flag and in-place
 * renaming. EditCommand publishes a name-editing event, remembers the current name and enters edit
 * mode. DoneEditingCommand restores a blank name, leaves edit mode and publishes a name-edited
 * event only if the name really changed. The two event types at the end carry the wrapper itself
 * as payload.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System.Reflection;
using System.Windows.Input;

namespace DYMO.DCDesktop.Wrappers
{
    public class LabelObjectSelectionWrapper: BasePropertyNotify
    {
        private bool _isSelected = false;
        private bool _objectNameHasError = false;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool ObjectNameHasError
        {
            get
            {
                return _objectNameHasError;
            }
            set
            {
                _objectNameHasError = value;
                OnPropertyChanged("ObjectNameHasError");
            }
        }

        public ILabelObject LabelObject
        {
            get;
            private set;
        }

        public string IconName
        {
            get
            {
                // Reads the icon from the DYMOLabelObjectExportAttribute on the object's concrete
                // type, so that type must carry the attribute or this throws.
                return LabelObject.GetType().GetTypeInfo().GetCustomAttribute<DYMOLabelObjectExportAttribute>().IconName;
            }
        }

        public LabelObjectSelectionWrapper(ILabelObject labelObject)
        {
            LabelObject = labelObject;
        }

        private bool _isEditing = false;

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                _isEditing = value;
                OnPropertyChanged("IsEditing");
            }
        }

        private string OriginalName;

        private DelegateCommand _editCommand;

        public ICommand EditCommand
        {
            get
            {
                // Created on first read and reused, so bindings always get the same command
                // instance.
                return _editCommand ?? (_editCommand = new DelegateCommand(OnEdit));
            }
        }

        void OnEdit()
        {
            // Published before the name is captured, so handlers see the wrapper while it is not
            // yet in edit mode.
            this.EventService.GetEvent<LabelObjectNameEditingEvent>().Publish(this);
            OriginalName = LabelObject.Name;
            IsEditing = true;
        }

        private DelegateCommand _doneEditingCommand;

        public ICommand DoneEditingCommand
        {
            get
            {
                return _doneEditingCommand ?? (_doneEditingCommand = new DelegateCommand(OnDoneEditing));
            }
        }

        void OnDoneEditing()
        {
            // A blank or whitespace name is undone: an original of Text1 cleared to spaces goes
            // back to Text1, and no edited event follows.
            if(string.IsNullOrWhiteSpace(LabelObject.Name))
            {
                LabelObject.Name = OriginalName;
            }

            IsEditing = false;

            // OriginalName is set only in OnEdit, so this comparison relies on OnEdit having run
            // first.
            if(LabelObject.Name != OriginalName)
            {
                this.EventService.GetEvent<LabelObjectNameEditedEvent>().Publish(this);
            }
        }

        IDYMOEventService _eventService = null;
        protected IDYMOEventService EventService
        {
            get
            {
                return _eventService ?? (_eventService = DYMO.CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);
            }
        }

        public override string ToString()
        {
            // Null-safe, so a wrapper without an object shows nothing instead of throwing.
            return LabelObject?.Name;
        }
    }

    public class LabelObjectNameEditedEvent : DYMO.CrossPlatform.Services.ServiceImplementations.EventService.DYMOEvent<LabelObjectSelectionWrapper>
    {

    }

    public class LabelObjectNameEditingEvent : DYMO.CrossPlatform.Services.ServiceImplementations.EventService.DYMOEvent<LabelObjectSelectionWrapper>
    {

    }
}
