/*
 * Offers a reset button that calls the preference service's ClearPreferences after the user
 * confirms in an OK/Cancel box. Initialize and Commit do nothing, so the reset takes effect at
 * once rather than when the panel is saved.
 */
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class RestoreFactorySettingsViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.RestoreFactorySettings;

        public override string Message => PreferencesLoc.RestoreFactorySettingsLongText;

        private DelegateCommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                if (_resetCommand is null)
                {
                    _resetCommand = new DelegateCommand(Reset, CanReset);
                }

                return _resetCommand;
            }
        }

        private bool CanReset()
        {
            // The command is always enabled.
            return true;
        }

        /// <summary>
        /// Because this is async void, the command returns at once, and the clear happens only
        /// after the box closes with OK; Cancel or any other result leaves preferences unchanged.
        /// </summary>
        private async void Reset()
        {
            var result = await UserInteractionService.ShowOKCancelBox(
                PreferencesLoc.RestoreFactorySettingsMessageBoxTitle, 
                PreferencesLoc.RestoreFactorySettingsMessageBoxMessage,
                PreferencesLoc.Restore,
                PreferencesLoc.Cancel);

            if (result.Equals(DYMOMessageBoxResult.OK))
            {
                DesktopPreferenceService.ClearPreferences();
            }
        }

        public override void Initialize()
        {
        }

        public override void Commit()
        {
        }
    }
}
