using DYMO.Application.AllPlatforms.Enums;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The help tips of the view shown, the hints the user turned off and the links to the
    /// vendor's pages.
    /// </summary>
    public interface IHelpService
    {
        /// <summary>
        /// The view shown; setting it starts at its first tip, unless the user turned its tips
        /// off.
        /// </summary>
        ViewTokens CurrentViewTokens { get; set; }

        /// <summary>
        /// The tip shown, or null.
        /// </summary>
        HelpTipToken CurrentHelpTipToken { get; set; }

        /// <summary>
        /// The tip after the current one, or null after the last.
        /// </summary>
        HelpTipToken NextHelpTipToken { get; }

        HelpTipToken PreviousHelpTipToken { get; }

        /// <summary>
        /// Turns off the tips of the view of that tip.
        /// </summary>
        void DoNotShowAgain(HelpTipToken helpTipToken);

        /// <summary>
        /// Turns the tips of the view on again.
        /// </summary>
        void ResetHelpForView(BaseToken viewToken);

        void DontShowHint(HintToken hintToken);

        bool ShouldShowHint(HintToken hintToken);

        /// <summary>
        /// The page that sells the labels of the label info in that country.
        /// </summary>
        string GetMatchedLink(ILabelInfo<IPaperInfo> labelInfo, string geoName);
    }
}
