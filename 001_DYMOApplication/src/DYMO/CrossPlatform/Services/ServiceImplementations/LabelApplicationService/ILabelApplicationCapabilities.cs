namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// What a label application is and can do, read without creating it.
    /// </summary>
    public interface ILabelApplicationCapabilities
    {
        /// <summary>
        /// The name kept in label files and preferences.
        /// </summary>
        string LabelApplicationName { get; }

        string DisplayName { get; }

        /// <summary>
        /// The position in lists, ascending.
        /// </summary>
        int Order { get; }

        /// <summary>
        /// True: the application offers stored templates; false: a blank portrait and landscape
        /// label.
        /// </summary>
        bool SupportsTemplates { get; }

        /// <summary>
        /// The name the templates of the application are kept under.
        /// </summary>
        string TemplateKeyword { get; }

        bool SupportsContinuousPaper { get; }

        bool SupportsDieCutPaper { get; }
    }
}
