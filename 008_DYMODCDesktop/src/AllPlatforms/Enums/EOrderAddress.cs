namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// How a contact list is sorted: by first or last name, ascending or descending. Callers spell
    /// the names both ways, so the upper-case forms name the same values.
    /// </summary>
    public enum EOrderAddress
    {
        FirstNameAsc,
        FirstNameDesc,
        LastNameAsc,
        LastNameDesc,

        FirstNameASC = FirstNameAsc,
        FirstNameDESC = FirstNameDesc,
        LastNameASC = LastNameAsc,
        LastNameDESC = LastNameDesc,
    }
}
