/*
 * Mac main-window view model. It forwards settings events to SettingsCommand, records the running
 * assembly version in the desktop preferences, creates the commands view model, and applies the
 * stored UI language at construction time. Closing runs the base close logic, then shutdown, then
 * terminates NSApplication.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using System.Linq;
using DYMO.DCDesktop.ViewModels;
using AppKit;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class MacMainWindowViewModel : MainWindowViewModel
	{
		#region public properties

		public ApplicationCommandsViewModel VMExtended { get; set; }

		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
		}
		#endregion

		#region construct and destruct

		public MacMainWindowViewModel(): base()
		{
			EventService.GetEvent<ShowSettingsEvent>()
		.Subscribe(_ =>
		{
			// The event payload is passed straight to SettingsCommand.
			SettingsCommand.Execute(_);
		});
			// Associate assembly version with Preferences file where we write labtype and Printername set on printers page
			// This is a fix for 12.4 bugzilla issue 13216 that for 12.5 in TFS work item 7398
			DesktopPreferenceService.SetAssemblyVersion(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
			// Created here so that VMExtended is never null after construction.
			VMExtended = new ApplicationCommandsViewModel();
			SetLanguage();
		}

		private void SetLanguage()
		{
			IDesktopPreferenceService _desktopService = DYMO.CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
			var list = _desktopService.GetLanguages();
			string currentLang = _desktopService.Language;
			// Matching is by exact culture Name. If no language matches, the culture settings are
			// left unchanged.
			var lang = list.FirstOrDefault(u => u.Name == currentLang);
			if (lang != null)
			{
				// The Default* properties cover threads created later. The current thread's UI
				// culture is set explicitly just below.
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = lang;
				System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = lang;
				System.Threading.Thread.CurrentThread.CurrentUICulture = lang;
			}

		}
		#endregion

		protected override void CallCloseApp()
		{
			// Terminate comes last because it normally ends the process, so any cleanup has to run
			// before it.
			base.CallCloseApp();
			OnShutdown();
			NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);
		}

	}
}
