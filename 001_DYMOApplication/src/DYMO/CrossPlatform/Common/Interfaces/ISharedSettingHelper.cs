namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// Settings shared by the applications of the user, kept outside the application's own
    /// preferences.
    /// </summary>
    public interface ISharedSettingHelper
    {
        string GetSharedString(string name, string defaultValue);

        void SetSharedString(string name, string value);
    }
}
