/*
 * Keeps a list of selection wrappers for the current label's objects in step with the rest of the
 * app through the event service. Reading ObjectsOnLabel rebuilds the list from the label's layout
 * manager, keeps each known object's selection and name-error flags, and recomputes the select-all
 * state. The label-objects-changed subscription makes bound views read it again. Checking or
 * unchecking items, or the select-all box, publishes select or unselect events with the names
 * involved. Bulk and external changes raise a shared flag so the per-item updates they make
 * publish nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Printers;
using DYMO.DCDesktop.Wrappers;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
	[Storyboard("SelectObjects", "SelectObjects")]
	public class SelectObjectsViewModel : BaseViewModelWithServices
	{
		/// <summary>
		/// Set only by the second constructor. When true, every published select or unselect is
		/// followed by a LabelPropertiesCurrentLabelObjectsSelectedEvent carrying true.
		/// </summary>
		private readonly bool _isFromLabelProperties;

		#region public SelectObjectsViewModel()

		public SelectObjectsViewModel()
		{
			// The payload is ignored. The notification makes bindings call the ObjectsOnLabel
			// getter, which rebuilds the list.
			EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(_ =>
			{
				OnPropertyChanged("ObjectsOnLabel");
			});
		}

		public SelectObjectsViewModel(bool isFromLabelProperties) : this()
		{
			_isFromLabelProperties = isFromLabelProperties;
		}

		#endregion

		#region OK command

		private DelegateCommand _okCommand;

		public ICommand OKCommand => _okCommand ?? (_okCommand = new DelegateCommand(() => { UserInteractionService.CloseActiveWindow(false); }));

		#endregion

		#region Item checked command

		private DelegateCommand<string> _itemCheckedCommand;

		public ICommand ItemCheckedCommand => _itemCheckedCommand ?? (_itemCheckedCommand = new DelegateCommand<string>(OnItemChecked));

		public void OnItemChecked(string labelObjectName)
		{
			// Select-all is set through the field rather than the property, so its setter does not
			// select every item and publish a second time. IsAllObjectsSelected is also true when
			// the list is null.
			if (IsAllObjectsSelected)
			{
				_selectAllChecked = true;
				OnPropertyChanged(nameof(SelectAllChecked));
			}

			PublishSelectLabelObjectsEvent(labelObjectName);
		}
		#endregion

		#region Item unchecked command

		#region ItemUncheckedCommand

		private DelegateCommand<string> _itemUncheckedCommand;

		public ICommand ItemUncheckedCommand => _itemUncheckedCommand ?? (_itemUncheckedCommand = new DelegateCommand<string>(OnItemUnchecked));

		public void OnItemUnchecked(string labelObjectName)
		{
			// Any unchecked item clears select-all through the field, which skips the setter that
			// would otherwise unselect every item.
			_selectAllChecked = false;
			OnPropertyChanged(nameof(SelectAllChecked));

			PublishUnSelectLabelObjectsEvent(labelObjectName);
		}

		#endregion
		#endregion

		#region Publish event

		private void PublishSelectLabelObjectsEvent(string labelObjectName)
		{
			PublishSelectOrUnSelectLabelObjectsEvent(labelObjectName, true);
		}

		private void PublishUnSelectLabelObjectsEvent(string labelObjectName)
		{
			PublishSelectOrUnSelectLabelObjectsEvent(labelObjectName, false);
		}

		private void PublishSelectOrUnSelectLabelObjectsEvent(string labelObjectName, bool selected)
		{
			// This flag is raised by ChangeSelection, ChangeSelectionFromSelectDialog and the
			// select-all setter, so wrapper changes they make in bulk publish nothing from this
			// method.
			if (!_doNotPublishSelectLabelObjectsEvent)
			{
				ISet<string> names;

				// A blank name means a bulk change, and every name whose IsSelected equals the
				// flag is sent. For example, after select-all is unchecked every wrapper is false,
				// so the unselect event carries every name.
				if (string.IsNullOrWhiteSpace(labelObjectName))
					names = GetSelectedOrUnSelectedObjectNames(selected);
				else
					names = new HashSet<string> { labelObjectName };

				if (selected)
					EventService.GetEvent<SelectLabelObjectsEvent>().Publish(names);
				else
					EventService.GetEvent<UnSelectLabelObjectsEvent>().Publish(names);

				if (_isFromLabelProperties)
				{
					EventService.GetEvent<LabelPropertiesCurrentLabelObjectsSelectedEvent>().Publish(true);
				}
			}
		}
		#endregion

		#region SelectAllChecked

		private bool _selectAllChecked;

		public bool SelectAllChecked
		{
			get => _selectAllChecked;
			set
			{
				// SetField's result guards this block, so setting the same value again neither
				// changes items nor publishes.
				if (SetField(ref _selectAllChecked, value, nameof(SelectAllChecked)))
				{
					_doNotPublishSelectLabelObjectsEvent = true;
					try
					{
						ChangeAllSelection(value);
					}
					finally
					{
						_doNotPublishSelectLabelObjectsEvent = false;
					}

					// One event carrying all names is published after the loop instead of one
					// event per item.
					if (_selectAllChecked)
					{
						PublishSelectLabelObjectsEvent(string.Empty);
					}
					else
					{
						PublishUnSelectLabelObjectsEvent(string.Empty);
					}
				}
			}
		}
		#endregion

		#region Object on label

		/// <summary>
		/// When true, the getter returns the last built list unchanged, which is null if no list
		/// was ever built.
		/// </summary>
		public bool SkipReloadObjectsOnLabel;
		private List<LabelObjectSelectionWrapper> _objectsOnLabel;

		public IReadOnlyCollection<LabelObjectSelectionWrapper> ObjectsOnLabel
		{
			get
			{
				if (SkipReloadObjectsOnLabel)
					return _objectsOnLabel;

				EnumerableCollection<ILabelObject> currentLabelObjects = LabelObjectService.CurrentLabelObjects;
				var objects = new List<LabelObjectSelectionWrapper>();
				var isAllObjectSelected = false;

				// With no current label the list is empty and select-all is false. Otherwise
				// select-all starts true only if the layout has objects, and any unselected
				// wrapper clears it. For example, A selected and B not gives false. If every
				// object is skipped as storage, it stays true with an empty list.
				if (LabelService.CurrentLabel != null)
				{
					if (LabelService.CurrentLabel.LayoutManager.LabelObjects.Count > 0)
					{
						isAllObjectSelected = true;
					}
					foreach (ILabelObject lo in LabelService.CurrentLabel.LayoutManager.LabelObjects)
					{
						if (DowStorageLabelHelper.IsDowStorageLabel(lo.Name)) continue;
						var wrapper = new LabelObjectSelectionWrapper(lo);

						// An object found by name in the previous list keeps its checkbox and
						// name-error state. Only new objects take their selection from the label
						// object service's current objects.
						var labelObjectWrapper = _objectsOnLabel?.FirstOrDefault(a => a.LabelObject.Name == lo.Name);
						if (labelObjectWrapper != null)
						{
							wrapper.IsSelected = labelObjectWrapper.IsSelected;
							wrapper.ObjectNameHasError = labelObjectWrapper.ObjectNameHasError;
						}
						else
						{
							wrapper.IsSelected = currentLabelObjects.Contains(lo);
						}

						isAllObjectSelected = isAllObjectSelected && wrapper.IsSelected;
						objects.Add(wrapper);
					}
				}
				_objectsOnLabel = objects;
				//avoid publish the single select event here
				_selectAllChecked = isAllObjectSelected;
				// Only the notification is raised for the directly set field, so the checkbox
				// refreshes without ChangeAllSelection running.
				OnPropertyChanged(nameof(SelectAllChecked));

				return _objectsOnLabel;
			}
		}
		#endregion

		#region Select objects dialog

		private bool _doNotPublishSelectLabelObjectsEvent;

		/// <summary>
		/// False when the list has not been built yet.
		/// </summary>
		public bool HaveAnyObjectNameHasError => _objectsOnLabel?.Any(a => a.ObjectNameHasError == true) == true;

		/// <summary>
		/// Sets IsSelected on each wrapper without publishing anything. Callers decide whether to
		/// suppress events or publish them.
		/// </summary>
		public void ChangeAllSelection(bool isSelected)
		{
			if (_objectsOnLabel == null)
				return;
			foreach (LabelObjectSelectionWrapper objItem in _objectsOnLabel)
			{
				objItem.IsSelected = isSelected;
			}
		}


		/// <summary>
		/// Updates one wrapper by name with publishing suppressed. An unknown name changes nothing.
		/// </summary>
		public void ChangeSelection(string name, bool isSelected)
		{
			_doNotPublishSelectLabelObjectsEvent = true;
			try
			{
				SetIsSelectOnItem(name, isSelected);
			}
			finally
			{
				_doNotPublishSelectLabelObjectsEvent = false;
			}
		}

		/// <summary>
		/// Instead of select or unselect events, publishes one LabelObjectSelectDialogChangedEvent
		/// holding every selected label object, collected after the named wrapper is updated.
		/// </summary>
		public void ChangeSelectionFromSelectDialog(string name, bool isSelected)
		{
			_doNotPublishSelectLabelObjectsEvent = true;
			try
			{
				SetIsSelectOnItem(name, isSelected);

				//publish event for selecting objects dialog used in properties page
				var labelObjects = new EnumerableCollection<ILabelObject>();
				foreach (ILabelObject lo in _objectsOnLabel.Where(lo => lo.IsSelected).Select(lo => lo.LabelObject))
				{
					labelObjects.Add(lo);
				}

				EventService.GetEvent<LabelObjectSelectDialogChangedEvent>().Publish(labelObjects);
			}
			finally
			{
				_doNotPublishSelectLabelObjectsEvent = false;
			}

		}

		private void SetIsSelectOnItem(string name, bool isSelected)
		{
			var wrapper = _objectsOnLabel?.FirstOrDefault(lo => lo.LabelObject.Name == name);
			if (wrapper != null)
			{
				wrapper.IsSelected = isSelected;
			}

		}

		public void ObjectNameValidation()
		{
			if (_objectsOnLabel == null)
				return;
			
			// Names are compared after trimming, so "Text1" and "Text1 " count as duplicates and
			// both are flagged. Every other wrapper has its error flag cleared.
			List<string> groupG = _objectsOnLabel.GroupBy(x => x.LabelObject.Name.Trim()).Where(g => g.Count() > 1).Select(n => n.Key).ToList();

			foreach (var wrapper in _objectsOnLabel)
			{
				if (groupG.Contains(wrapper.LabelObject.Name.Trim()))
				{
					wrapper.ObjectNameHasError = true;
				}
				else
				{
					wrapper.ObjectNameHasError = false;
				}
			}
		}

		/// <summary>
		/// Returns the names of wrappers whose IsSelected matches the argument. Because a set is
		/// returned, duplicate names collapse to one entry.
		/// </summary>
		public ISet<string> GetSelectedOrUnSelectedObjectNames(bool selected = true)
		{
			if (_objectsOnLabel == null)
				return new HashSet<string>();
			return new HashSet<string>(_objectsOnLabel.Where(p => p.IsSelected == selected).Select(p => p.LabelObject.Name));
		}


		/// <summary>
		/// True for a null or empty list, and also when no wrapper is unselected.
		/// </summary>
		public bool IsAllObjectsSelected => _objectsOnLabel?.Any(a => a.IsSelected == false) != true;
		public int ObjectCount => _objectsOnLabel?.Count() ?? 0;

		public void ObjectsOnLabelOnPropertyChanged()
		{
			OnPropertyChanged("ObjectsOnLabel");
		}
		#endregion

		#region From Properties Page
		//Reset the IsSelect in the List Object area when using the Properties page GUI to select the objects
		public void ResetObjectIsSelect(EnumerableCollection<ILabelObject> selectedLabelObjects)
		{
			// Unlike the getter, this copies no state from the earlier list. Selection comes only
			// from name matches in the given collection.
			if (LabelService.CurrentLabel?.LayoutManager?.LabelObjects == null)
				return;

			var objects = new List<LabelObjectSelectionWrapper>();
			bool isAllObjectSelected = LabelService.CurrentLabel.LayoutManager.LabelObjects.Count > 0;

			foreach (ILabelObject lo in LabelService.CurrentLabel.LayoutManager.LabelObjects)
			{
				if (DowStorageLabelHelper.IsDowStorageLabel(lo.Name)) continue;
				var wrapper = new LabelObjectSelectionWrapper(lo);

				if (selectedLabelObjects.FirstOrDefault(a => a.Name == lo.Name) != null)
				{
					wrapper.IsSelected = true;
				}
				else
				{
					wrapper.IsSelected = false;
					// Clearing the flag here already makes the later AND false, so either line
					// alone decides the result.
					isAllObjectSelected = false;
				}

				isAllObjectSelected = isAllObjectSelected && wrapper.IsSelected;
				objects.Add(wrapper);

			}
			//avoid publish single select event
			_selectAllChecked = isAllObjectSelected;
			// No change notification is raised for either field, so bound views update only when
			// something later notifies them.
			_objectsOnLabel = objects;

		}
		#endregion
	}

}
