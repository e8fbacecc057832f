/*
 * Mirrors the stored check-for-updates flag into a bindable property for the preferences panel:
 * Initialize copies the stored value in, the panel edits the local copy, and only Commit writes it
 * back to the preference service.
 */
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class CheckForUpdatesViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.CheckForUpdatesTitle;

        public override string Message => PreferencesLoc.CheckForUpdatesMessage;
        #region Public Properties

        private bool _checkForUpdatesEnabled;

        public bool CheckForUpdatesEnabled
        {
            get => _checkForUpdatesEnabled;
            set => SetField(ref _checkForUpdatesEnabled, value);
        }

        #endregion

        public override void Initialize()
        {
            CheckForUpdatesEnabled = DesktopPreferenceService.CheckForUpdates;
        }

        public override void Commit()
        {
            DesktopPreferenceService.CheckForUpdates = CheckForUpdatesEnabled;
        }
    }
}
