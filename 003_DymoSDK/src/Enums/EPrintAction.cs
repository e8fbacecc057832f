namespace DymoSDK.Enums
{
    /// <summary>
    /// Action reported in print analytics.
    /// </summary>
    public enum EPrintAction
    {
        PrintLabel
    }
}
