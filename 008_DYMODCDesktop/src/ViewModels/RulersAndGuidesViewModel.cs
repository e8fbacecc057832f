/*
 * Holds two independent display switches, ShowRulers and ShowGuides. Initialize copies them from
 * the preference service and Commit writes them back, and each setter raises its own change
 * notification on every assignment.
 */
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class RulersAndGuidesViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.RulersAndGuides;

        public override string Message => PreferencesLoc.RulersAndGuidesLongText;

        #region Public Properties

        private bool _showRulers;
        public bool ShowRulers
        {
            get => _showRulers;
            set
            {
                _showRulers = value;
                OnPropertyChanged(nameof(ShowRulers));
            }
        }

        private bool _showGuides;
        public bool ShowGuides
        {
            get => _showGuides;
            set
            {
                _showGuides = value;
                OnPropertyChanged(nameof(ShowGuides));
            }
        }
        #endregion

        #region Initialize

        public override void Initialize()
        {
            // The two values are independent, so the read and write order in Initialize and Commit
            // does not matter.
            ShowGuides = DesktopPreferenceService.ShowGuides;
            ShowRulers = DesktopPreferenceService.ShowRulers;
        }

        #endregion 

        public override void Commit()
        {
            DesktopPreferenceService.ShowRulers = ShowRulers;
            DesktopPreferenceService.ShowGuides = ShowGuides;
        }
    }
}
