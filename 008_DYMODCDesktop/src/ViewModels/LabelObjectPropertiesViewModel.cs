/*
 * Drives a tabbed property panel, with one LabelObjectEditHolder per potential label-object kind
 * from LabelObjectService and an EditLabelPropertiesViewModel appended last. The list is built on
 * first access, and the last tab is selected at that point. When the current label objects change,
 * the tab whose view model matches the first object's type is selected. With no match or an empty
 * selection, the last tab is selected, unless LabelsAndObjectsHelper says selection changes are
 * ignored. A new selection that is a holder publishes LabelObjectActiveTabChangedEvent with its
 * label object. SelectCommand chooses a tab by type.
 */
#region Using

using System.Linq;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Factories;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using System;

#endregion

namespace DYMO.DCDesktop.ViewModels
{
    public class LabelObjectPropertiesViewModel : BaseViewModelWithServices
    {
        private IEnumerableCollection<BasePropertyNotify> _labelObjects;
        private BasePropertyNotify _selectedLabelObject;

        private void OnSelectionChanged()
        {
            // Only holder tabs publish; selecting the label properties tab publishes nothing.
            var s = SelectedLabelObject as LabelObjectEditHolder;
            if (s != null)
                EventService.GetEvent< LabelObjectActiveTabChangedEvent>().Publish(s.LabelObjectVM.LabelObject);
        }

        public LabelObjectPropertiesViewModel()
        {
            EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged);
            
            EventService.GetEvent<LabelPropertiesCurrentLabelObjectsSelectedEvent>().Subscribe(OnLabelPropertiesCurrentLabelObjectsSelectedEvent);
        }

        IEnumerableCollection<BasePropertyNotify> GetPotentialLabelObjects()
        {
            var labelObjects = new EnumerableCollection<BasePropertyNotify>();

            foreach (var capabilities in LabelObjectService.PotentialLabelObjects)
            {
                var labelObjectVM = new LabelObjectEditHolder { Capabilities = capabilities };
                labelObjects.Add(labelObjectVM);
            }

            // Added last on purpose, because every fallback below selects LabelObjects.Last().
            labelObjects.Add(new EditLabelPropertiesViewModel());

            return labelObjects;
        }

        protected void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> objs)
        {
            LabelObjectEditHolder selectedLabelObject = null;

            // Only the first object's type decides the tab; an empty selection leaves null and
            // falls back to the last tab.
            if (objs.Count >= 1)
            {
                // Reading LabelObjects here builds the tab list on first use.
                selectedLabelObject = LabelObjects.OfType<LabelObjectEditHolder>().FirstOrDefault(
                    p => LabelObjectViewModelFactory.IsSameViewModelType(p.LabelObjectVM.GetType(), objs.First()));
            }

            // When this flag is set, the current tab is left unchanged.
            if (LabelsAndObjectsHelper.IsSelectionChangeIgnored)
                return;

            if (selectedLabelObject == null)
            {
                SelectedLabelObject = LabelObjects.Last();
            }
            else
            {
                SelectedLabelObject = selectedLabelObject;
            }
        }

        void OnLabelPropertiesCurrentLabelObjectsSelectedEvent(bool isSelected)
        {
            // Switches to the label properties tab, which is always last in the list.
            SelectedLabelObject = LabelObjects.Last();
        }
        
        public IEnumerableCollection<BasePropertyNotify> LabelObjects
        {
            get
            {
                if (_labelObjects == null)
                {
                    _labelObjects = GetPotentialLabelObjects();
                    // The initial selection is the non-holder tab, so nothing is published for it.
                    SelectedLabelObject = _labelObjects.Last();
                }

                return _labelObjects;
            }
        }


        public BasePropertyNotify SelectedLabelObject
        {
            get
            {
                return _selectedLabelObject;
            }
            set
            {
                // OnSelectionChanged runs only when SetField reports that the value changed, so
                // reselecting the same tab publishes nothing.
                if (SetField(ref _selectedLabelObject, value))
                {
                    OnSelectionChanged();
                }
            }
        }

        private CrossPlatform.Common.MVVM.DelegateCommand<Type> _selectCommand;

        public ICommand SelectCommand
        {
            get
            {
                if (_selectCommand == null)
                {
                    _selectCommand = new CrossPlatform.Common.MVVM.DelegateCommand<Type>(OnSelect);
                }

                return _selectCommand;
            }
        }

        void OnSelect(Type labelObjectInterfaceType)
        {
            // The label properties tab is matched by its own view model type. Any other type is
            // compared with each holder's LabelObjectType.
            if (labelObjectInterfaceType.Equals(typeof (EditLabelPropertiesViewModel)))
            {
                var item = LabelObjects.OfType<EditLabelPropertiesViewModel>().FirstOrDefault();
                if (item != null)
                {
                    SelectedLabelObject = item;
                    return;
                }
            }

            foreach(var item in LabelObjects.OfType<LabelObjectEditHolder>())
            {
                if (item.Capabilities.LabelObjectType.Equals(labelObjectInterfaceType))
                {
                    // Selects the holder itself, so the matching tab becomes the selected one.
                    SelectedLabelObject = item;
                    return;
                }
            }

            // A type that matches no tab is rejected with an exception instead of being ignored.
            throw new ArgumentException();
        }
    }
}
