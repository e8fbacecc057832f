namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    /// <summary>
    /// A page NetworkConfigurationViewModel shows as its ActiveViewModel: the wired or the wireless
    /// page, whose title and state the dialog's header follows.
    /// </summary>
    public interface INetworkConfigurationPage
    {
        string Title { get; }

        bool DisplaySubView { get; }

        bool IsSettingConfiguration { get; }
    }
}
