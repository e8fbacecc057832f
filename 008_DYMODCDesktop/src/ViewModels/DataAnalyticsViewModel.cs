/*
 * Holds the data-collection agreement flag for the preferences panel: Initialize loads it from the
 * preference service, the panel edits the local copy, and Commit stores it back.
 */
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
public class DataAnalyticsViewModel : BasePreferenceVM
{
    public override string Title => PreferencesLoc.ImproveProducts;

    public override string Message => PreferencesLoc.AnalyticsMessage;

    #region Public Properties

    private bool _analyticsEnabled;

    public bool AnalyticsEnabled
    {
        get => _analyticsEnabled;
        set
        {
            _analyticsEnabled = value;
            OnPropertyChanged(nameof(AnalyticsEnabled));
        }
    }
    #endregion

    public override void Initialize()
    {
        AnalyticsEnabled =DesktopPreferenceService.DataCollectionAgreement;
    }

    public override void Commit()
    {
        DesktopPreferenceService.DataCollectionAgreement = AnalyticsEnabled;
    }
}
}
