/*
 * Menu listing the objects on the current label, rebuilt from MainWindowViewModel.ObjectsOnLabel
 * whenever a view model is assigned or raises a change for that property. Choosing an entry runs
 * SelectObjectCommand with the object's name.
 */
using AppKit;
using Foundation;
using System;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Wrappers;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("SelectLabelObjectMenu")]
	public class SelectLabelObjectMenu : NSMenu
	{
		private MainWindowViewModel _viewModel;

		public MainWindowViewModel ViewModel
		{
			get
			{
				return _viewModel;
			}
			set
			{
				// Unsubscribes from the previous model so its changes no longer rebuild this menu.
				if (_viewModel != null)
				{
					_viewModel.PropertyChanged -= _viewModel_PropertyChanged;
				}
				if (value != null)
				{
					_viewModel = value;
					_viewModel.PropertyChanged += _viewModel_PropertyChanged;
					BuildMenuItems();
				}
			}
		}

		public SelectLabelObjectMenu (ObjCRuntime.NativeHandle handle) : base (handle)
		{
			
		}

		[Export ("initWithCoder:")]
		public SelectLabelObjectMenu (NSCoder coder) : base (coder)
		{

		}


		void _viewModel_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			
			// Only this property triggers a rebuild; other changes on the model are ignored.
			if (e.PropertyName == "ObjectsOnLabel")
			{
				BuildMenuItems();
			}
		}
		
		private void BuildMenuItems()
		{
			// Clears first so each rebuild mirrors the current list instead of adding to it.
			RemoveAllItems();
			foreach (LabelObjectSelectionWrapper lo in ViewModel.ObjectsOnLabel)
			{
				NSMenuItem item = new NSMenuItem();
				item.Title = lo.LabelObject.Name;
				item.Image = NSImage.ImageNamed(lo.IconName);
				// Each handler captures its own lo, so the command receives the name of the entry
				// that was chosen.
				item.Activated += (object sender, EventArgs args) =>
				{
					ViewModel.SelectObjectCommand.Execute(lo.LabelObject.Name);
				};
				AddItem(item);
			}

		}
	}
}
