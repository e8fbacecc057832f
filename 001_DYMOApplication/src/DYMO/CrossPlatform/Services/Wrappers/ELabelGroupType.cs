namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// The group a paper is listed in.
    /// </summary>
    public enum ELabelGroupType
    {
        /// <summary>The roll in the printer.</summary>
        Detected,
        /// <summary>Used recently.</summary>
        Recent,
        Consumable,
        /// <summary>Any other paper.</summary>
        Library
    }
}
