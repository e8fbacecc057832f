namespace DYMO.CrossPlatform.Common.Enums
{
    /// <summary>
    /// The units lengths are shown in: inches or millimeters.
    /// </summary>
    public enum EMeasurementType
    {
        English,
        Metric
    }
}
