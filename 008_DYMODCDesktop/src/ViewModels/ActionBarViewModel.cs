using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Commands;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.DCDesktop.ViewModels
{
	public class ActionBarViewModel : BaseViewModelWithServices
    {
        /// <summary>
        /// This list is simple used to bind to combobox items
        /// </summary>
        private IEnumerable<ILabelObjectCapabilities> _labelObjects;

		/// <summary>
		/// This holds the last selected item of the combobox
		/// </summary>
		private ILabelObjectCapabilities _selectedLabelObject;

		public ActionBarViewModel()
        {
			// The lock state starts from the user's preference each time this view model is built.
			LabelService.LockedLayout = DesktopPreferenceService.StartWithLayoutLocked;

			// Alignment and arrange availability depend on the current objects, so the bound flags
			// are refreshed whenever they change.
			EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe((p) => OnMultiPropertyChanged("CanAlignObjects", "CanAlignToLabel", "CanArrange"));
			EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Subscribe((p) => OnPropertyChanged("LayoutLocked"));
		}

		public bool CanAlignObjects
		{
			get
			{
				return ApplicationCommands.Instance.AlignObjectsLeftCommand.CanExecute(null);
			}
		}
		
		public bool CanAlignToLabel
		{
			get
            {
				return ApplicationCommands.Instance.AlignLabelLeftCommand.CanExecute(null);
			}
		}
		
		public bool CanArrange
		{
			get
            {
				return ApplicationCommands.Instance.BringForwardCommand.CanExecute(null);
			}
		}

		/// <summary>
		/// Potential label objects to add.
		/// </summary>
		public IEnumerable<ILabelObjectCapabilities> LabelObjects
        {
			get
            {
				if (_labelObjects == null)
                {
					_labelObjects = LabelObjectService.PotentialLabelObjects;
				}
				return _labelObjects;
			}
		}

		public ILabelObjectCapabilities SelectedLabelObject
		{
			get
            {
				return _selectedLabelObject;
			}
			set
            {
				// A null value is ignored so that clearing the combobox below does not add another
				// object.
				if (value == null)
					return;

				// deselect any selected objects
				EventService.GetEvent<SelectAllLabelObjectsEvent>().Publish(false);

				// hold the last selected value
				_selectedLabelObject = value;

				// The object must be added before the lookup below, which takes the last object in
				// the layout as the one just added.
				AddObjectToLabel();

				// Text and address objects are matched by interface type name and open ready for
				// typing.
				if (_selectedLabelObject.LabelObjectType.Name == "ITextObject" ||
					_selectedLabelObject.LabelObjectType.Name == "IAddressObject")
				{
					IEnumerable<ILabelObject> objectList = LabelService.CurrentLabel.LayoutManager.LabelObjects;

					ILabelObject addedObject = objectList.LastOrDefault();

					//set that object to start in editing or typeable mode
					EventService.GetEvent<SetTextObjectAsTypeableEvent>().Publish(addedObject.Name);
				}

				OnPropertyChanged("SelectedLabelObject");

				// cleared the selected object so that it can be selected a second time in case the user cleared the first insertion.
				_selectedLabelObject = null;
				// Resetting to null lets the same entry be picked again; the null it sends back is
				// dropped by the check at the top.
				OnPropertyChanged("SelectedLabelObject");
			}
		}

		public bool LayoutLocked
        {
			get
            {
				return LabelService.LockedLayout;
			}
			set
            {
				LabelService.LockedLayout = value;
				OnPropertyChanged("LayoutLocked");
				// Locking the layout changes whether the align and arrange commands can run, so
				// those flags are raised again.
				OnMultiPropertyChanged("CanAlignObjects", "CanAlignToLabel", "CanArrange");
			}
		}

        private void AddObjectToLabel()
        {
			Type labelObject = SelectedLabelObject.LabelObjectType;

			ApplicationCommands.Instance.AddLabelObjectCommand.Execute(labelObject);      
        }
    }
}
