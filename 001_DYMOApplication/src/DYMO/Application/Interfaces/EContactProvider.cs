namespace DYMO.Application.Interfaces
{
    /// <summary>
    /// The address books contacts are imported from. The later names are the same providers under
    /// the names some callers use: Windows is the Outlook account, and the Mac address book is
    /// Apple's.
    /// </summary>
    public enum EContactProvider
    {
        Google,
        Outlook,
        Apple,
        Windows = Outlook,
        AppleAddressBook = Apple,
        MacAddressBook = Apple,
        MacContacts = Apple
    }
}
