using DYMO.LabelAPI.Public;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// The capabilities of a label application of the label engine's data. The applications the
    /// template library has templates for offer them; the others offer a blank label.
    /// </summary>
    public class LabelApplicationCapabilities : ILabelApplicationCapabilities
    {
        public const string DOW_STORAGE = "DowStorage";

        public LabelApplicationCapabilities(LabelApplicationInfo info, int order)
        {
            LabelApplicationName = info.Name;
            DisplayName = info.Name;
            Order = order;
            SupportsTemplates = LabelTemplateService.HasTemplates(info.Name);
            TemplateKeyword = info.Name;
            SupportsContinuousPaper = info.SupportsContinuousPaper;
            SupportsDieCutPaper = info.SupportsDieCutPaper;
        }

        public string LabelApplicationName { get; }

        public string DisplayName { get; }

        public int Order { get; }

        public bool SupportsTemplates { get; }

        public string TemplateKeyword { get; }

        public bool SupportsContinuousPaper { get; }

        public bool SupportsDieCutPaper { get; }
    }
}
