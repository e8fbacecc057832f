/*
 * Holds a base64-encoded screen grab for a dialog that the user either cancels or accepts. Cancel
 * closes the active window with false. Add copies the full original string into CroppedBase64Image
 * and then closes with true, so a caller reading CroppedBase64Image after a true result gets the
 * uncropped image.
 */
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.ViewModels.Printers;
using DYMO.LabelAPI.Helpers;

namespace DYMO.DCDesktop.ViewModels
{
	public class ScreenGrabImageViewModel : BaseViewModelWithServices
	{
		private string _base64Image;
		private string _croppedBase64Image;

		public ScreenGrabImageViewModel(string base64Image)
		{
			Base64Image = base64Image;
		}

		public string Base64Image
		{
			get => _base64Image;
			private set
			{
				_base64Image = value;
				OnPropertyChanged(nameof(Base64Image));
			}
		}

		public string CroppedBase64Image
		{
			get => _croppedBase64Image;
			set
			{
				_croppedBase64Image = value;
				OnPropertyChanged(nameof(CroppedBase64Image));
			}
		}

		#region Cancel Command

		private DelegateCommand _cancelCommand;

		public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

		private void OnCancel()
		{
			UserInteractionService.CloseActiveWindow(false);
		}

		#endregion

		#region Add Command

		private DelegateCommand _addCommand;

		public ICommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(OnAdd));

		private void OnAdd()
		{
			// The original string is copied unchanged, with no cropping in this method, and the
			// property notification is raised before the window closes.
			CroppedBase64Image = _base64Image;
			UserInteractionService.CloseActiveWindow(true);
		}

		#endregion
	}
}
