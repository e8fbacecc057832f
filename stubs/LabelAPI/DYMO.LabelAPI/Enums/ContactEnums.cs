// Stand-in for the label engine's contact enums (see stubs/README.md).
namespace DYMO.LabelAPI
{
    /// <summary>Where an address object's contacts come from.</summary>
    public enum EContactMode
    {
        DYMOContacts,
        Google,
        Outlook,
        Apple,
        DYMOLists = DYMOContacts, AddressBook = DYMOContacts, Goggle = Google, GMail = Google, AppleCloud = Apple,
    }

    public enum EAddressType { Home, Work, Other }

    public enum EPhoneType { Home, Work, Mobile, Pager, Other }
}
