using System.Linq;
using System.Threading.Tasks;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Keeps, in the preferences, the views whose tips and the hints the user turned off.
    /// </summary>
    [DYMOServiceExport(typeof(IHelpService))]
    public class HelpService : IHelpService
    {
        #region constants

        private const string HIDDEN_VIEWS_KEY = "HelpHiddenViews";
        private const string HIDDEN_HINTS_KEY = "HelpHiddenHints";
        private const string SHOP_LINK = "https://www.labelvendor.example/{0}/labels";

        #endregion

        #region fields

        private ViewTokens _currentViewTokens;
        private HelpTipToken _currentHelpTipToken;

        #endregion

        #region properties

        public ViewTokens CurrentViewTokens
        {
            get => _currentViewTokens;
            set
            {
                _currentViewTokens = value;
                StartTips(value);
            }
        }

        /// <summary>
        /// Setting it publishes CurrentHelpTipChangedEvent with the tip's place among the tips of
        /// the view.
        /// </summary>
        public HelpTipToken CurrentHelpTipToken
        {
            get => _currentHelpTipToken;
            set
            {
                _currentHelpTipToken = value;
                int index = _currentViewTokens?.HelpTipTokens.FindIndex(t => t.Name == value?.Name) ?? -1;
                ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<CurrentHelpTipChangedEvent>()
                    .Publish(value == null ? null : new HelpTipBundle(value, index, _currentViewTokens?.HelpTipTokens.Count ?? 0));
            }
        }

        public HelpTipToken NextHelpTipToken => TipAt(1);

        public HelpTipToken PreviousHelpTipToken => TipAt(-1);

        #endregion

        #region methods

        public void DoNotShowAgain(HelpTipToken helpTipToken)
        {
            if (_currentViewTokens != null && _currentViewTokens.HelpTipTokens.Any(t => t.Name == helpTipToken?.Name))
                PreferenceList.AddFirst(HIDDEN_VIEWS_KEY, _currentViewTokens.ViewToken.Name, int.MaxValue);
            CurrentHelpTipToken = null;
        }

        public void ResetHelpForView(BaseToken viewToken) => PreferenceList.Remove(HIDDEN_VIEWS_KEY, viewToken.Name);

        public void DontShowHint(HintToken hintToken) => PreferenceList.AddFirst(HIDDEN_HINTS_KEY, hintToken.Name, int.MaxValue);

        public bool ShouldShowHint(HintToken hintToken) => !PreferenceList.Get(HIDDEN_HINTS_KEY).Contains(hintToken.Name);

        /// <summary>
        /// The vendor's label shop of the country, searched for the label's SKU when there is one.
        /// </summary>
        public string GetMatchedLink(ILabelInfo<IPaperInfo> labelInfo, string geoName)
        {
            string link = string.Format(SHOP_LINK, (geoName ?? "US").ToLowerInvariant());
            return string.IsNullOrEmpty(labelInfo?.SKU) ? link : $"{link}?sku={labelInfo.SKU}";
        }

        /// <summary>
        /// Starts at the view's first tip, unless the user turned its tips off. A tip points at a
        /// control of the view, which the change that set the view goes on to show, so the tip
        /// starts after that change, if the view is still the current one.
        /// </summary>
        private async void StartTips(ViewTokens viewTokens)
        {
            await Task.Yield();
            if (viewTokens != _currentViewTokens)
                return;
            CurrentHelpTipToken = viewTokens == null || PreferenceList.Get(HIDDEN_VIEWS_KEY).Contains(viewTokens.ViewToken.Name)
                ? null
                : viewTokens.HelpTipTokens.FirstOrDefault();
        }

        private HelpTipToken TipAt(int offset)
        {
            if (_currentViewTokens == null || CurrentHelpTipToken == null)
                return null;
            int index = _currentViewTokens.HelpTipTokens.FindIndex(t => t.Name == CurrentHelpTipToken.Name) + offset;
            return index >= 0 && index < _currentViewTokens.HelpTipTokens.Count ? _currentViewTokens.HelpTipTokens[index] : null;
        }

        #endregion
    }
}
