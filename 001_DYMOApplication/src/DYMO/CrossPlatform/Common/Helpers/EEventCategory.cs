namespace DYMO.CrossPlatform.Common.Helpers
{
    /// <summary>
    /// The kind of application a print comes from, as reported with it.
    /// </summary>
    public enum EEventCategory
    {
        PrintDriverSDK,
        Javascript,
        WordAddIn
    }
}
