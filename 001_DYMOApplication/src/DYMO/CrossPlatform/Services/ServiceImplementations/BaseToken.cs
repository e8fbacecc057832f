namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Names a view, a help tip or a hint for the help service.
    /// </summary>
    public abstract class BaseToken
    {
        public string Name { get; set; }
    }
}
