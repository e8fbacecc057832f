namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Where mapped label objects take their content from.
    /// </summary>
    public enum DataMappingKind
    {
        /// <summary>From the rows of the data table.</summary>
        FromData
    }
}
