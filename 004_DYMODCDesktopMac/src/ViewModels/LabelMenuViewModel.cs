using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	[SuppressMessage("ReSharper", "UnusedMember.Global")]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	public class LabelMenuViewModel : BaseViewModelWithServices
	{
		#region private fields

		private DelegateCommand _selectCommand;

		#endregion	

		#region public properties

		public ICommand SelectCommand => _selectCommand = _selectCommand ?? new DelegateCommand(OnSelect);

		#endregion

		#region private functions

		/// <summary>
		/// Shows the selection dialog over the canvas, then publishes the names of the checked
		/// objects.
		/// </summary>
		private async void OnSelect()
		{
			SelectObjectsViewModel vm = new SelectObjectsViewModel();
			var window = AppDelegate.MainWindow;
			// 256 is the x left edge of the canvas in a 1534px wide window
			// If the window is set to be wider or narrower, the canvas moves, but theingLeft margin is the same
			var left = window.Frame.Left + 256;
			// This won't adjust to a new Window HEIGHT, but the canvas stays center vertically, the y is adjusted here.
			var top = window.Frame.Top + (window.Frame.Height / 2) - 165; // 330 is the height of the ModalHost
																		  // Rebel ticket #13331 - make the modal appear on top of the visible canvas not just top level of OS X Window
			await UserInteractionService.ShowDialogWindow(vm, new LabelAPI.DYMOPoint((float)left, (float)top), null);
			// A HashSet drops duplicate names, so objects with the same name collapse to one
			// entry.
			var value = vm.ObjectsOnLabel.Where(p => p.IsSelected).Select(p => p.LabelObject.Name).ToHashSet();
			EventService.GetEvent<SelectLabelObjectsEvent>().Publish(value);
		}
		#endregion
	}

}
