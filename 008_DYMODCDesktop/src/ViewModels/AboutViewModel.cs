using DYMO.CrossPlatform.Common.MVVM;
using System;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
	public class AboutViewModel : BaseViewModelWithServices
	{
		public String Version 
		{ 
			get 
			{
				string verStr = DesktopPreferenceService.AssemblyVersion.ToString();
				if (DesktopPreferenceService.AssemblyVersion.Major < 1)
				{
					verStr += "-beta";
				}

				return verStr; 
			} 
		}

		private DelegateCommand _closeCommand;
		public ICommand CloseCommand
		{
			get { return _closeCommand ?? (_closeCommand = new DelegateCommand(() => UserInteractionService.CloseActiveWindow(false))); }
		}

		/// <summary>
		/// The version is stored in the preference service here, so the Version getter reads
		/// whatever was passed in.
		/// </summary>
		public AboutViewModel(Version verion)
		{
			DesktopPreferenceService.SetAssemblyVersion(verion);
		}
	}
}
