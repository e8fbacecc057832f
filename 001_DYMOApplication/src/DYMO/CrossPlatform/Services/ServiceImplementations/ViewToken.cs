namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// A view that has help tips.
    /// </summary>
    public class ViewToken : BaseToken
    {
    }
}
