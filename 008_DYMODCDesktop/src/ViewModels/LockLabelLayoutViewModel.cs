/*
 * Holds the start-with-layout-locked preference as Locked, which Initialize loads and Commit
 * saves, and exposes LockedMessage as the matching Locked or Unlocked text.
 */
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class LockLabelLayoutViewModel : BasePreferenceVM
    {
        public string LockedMessage
        {
            get
            {
                if(Locked)
                {
                    return PreferencesLoc.Locked;
                }
                else
                {
                    return PreferencesLoc.Unlocked;
                }
            }
        }

        public override string Title => PreferencesLoc.LockLabelLayout;

        public override string Message => PreferencesLoc.LockLabelLayoutLongText;

        #region Public Properties

        private bool _locked;
        public bool Locked
        {
            get => _locked;
            set
            {
                _locked = value;
                OnPropertyChanged(nameof(Locked));
                // LockedMessage is computed from Locked, so it needs its own notification here or
                // the displayed text would go stale.
                OnPropertyChanged(nameof(LockedMessage));
            }
        }

        #endregion  

        public override void Initialize()
        {
            Locked = DesktopPreferenceService.StartWithLayoutLocked;
        }

        public override void Commit()
        {
            DesktopPreferenceService.StartWithLayoutLocked = Locked;
        }
    }
}
