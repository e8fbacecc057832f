namespace DYMO.AddressBook
{
    /// <summary>
    /// The address lists as the list menus show them.
    /// </summary>
    public static class AddressListManager
    {
        /// <summary>
        /// IDs of the menu rows that are not stored lists: stored lists count from 1, and the
        /// separator row is the contact view model's SEPARATOR_ITEM.
        /// </summary>
        public enum AddressListID
        {
            NoList = 0,
            Separator = -6
        }
    }
}
