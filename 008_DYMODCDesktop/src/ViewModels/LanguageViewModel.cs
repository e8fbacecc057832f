/*
 * Keeps the selected interface language both as a CultureInfo and as its display name, and each
 * setter feeds the other so a list bound to either stays in step. Setting SelectedLanguage first
 * awaits an OK box, then stores the culture and pushes its display name into SelectedLanguageName.
 * Setting the name looks up the culture with that display name and assigns it to SelectedLanguage
 * if it differs. Initialize picks the culture whose Name equals the stored language code, and
 * Commit stores the selected culture's Name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class LanguageViewModel : BasePreferenceVM
    {
        public override string Title => PreferencesLoc.Language;

        public override string Message => PreferencesLoc.LanguageLongText;

        #region Public Properties

        public List<CultureInfo> Languages => DesktopPreferenceService.GetLanguages();

        CultureInfo _selectedLanguage;
        public CultureInfo SelectedLanguage
        {
            get => _selectedLanguage;
            set => SetSelectedLanguage(value);
        }

        /// <summary>
        /// Because this is async void, the property setter returns before the box is closed, and
        /// the field and notifications change only after that.
        /// </summary>
        async void SetSelectedLanguage(CultureInfo value)
        {
            await UserInteractionService.ShowOKBox(
                PreferencesLoc.LanguageMessageBoxTitle,
                PreferencesLoc.LanguageMessageBoxMessage);

            _selectedLanguage = value;
            if (_selectedLanguageName != _selectedLanguage.DisplayName)
            {
                SelectedLanguageName = _selectedLanguage.DisplayName;
            }
            OnPropertyChanged(nameof(SelectedLanguage));
        }

        public string SelectedLanguageName
        {
            get => _selectedLanguageName;
            set
            {
                // The inequality checks here and in SetSelectedLanguage stop the two setters from
                // calling each other again once both values agree.
                if (_selectedLanguageName != value)
                {
                    _selectedLanguageName = value;
                    var selectedLanguage = Languages
                        .Where(l => l.DisplayName == _selectedLanguageName)
                        .FirstOrDefault();

                    if (SelectedLanguage != selectedLanguage)
                    {
                        SelectedLanguage = selectedLanguage;
                    }

                    OnPropertyChanged(nameof(SelectedLanguageName));
                }
            }
        }

        #endregion

        string _selectedLanguageName = string.Empty;

        public LanguageViewModel()
        {
            _sharedSettingHelper = ServiceLocator.Instance.CreateTypeFromInterface<ISharedSettingHelper>();
        }

        ISharedSettingHelper _sharedSettingHelper;

        public override void Initialize()
        {
            string langCode = DesktopPreferenceService.Language;
            // Setting the field first means the name setter below finds SelectedLanguage already
            // equal to its lookup and does not assign it, so no OK box appears during Initialize.
            _selectedLanguage = Languages.Where(p => p.Name == langCode).FirstOrDefault();
            SelectedLanguageName = _selectedLanguage.DisplayName;

            OnPropertyChanged(nameof(SelectedLanguage));
        }

        public override void Commit()
        {
            DesktopPreferenceService.Language = SelectedLanguage.Name;
        }
    }
}
