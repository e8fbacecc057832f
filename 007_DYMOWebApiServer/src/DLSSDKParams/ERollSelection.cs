/*
 * Three roll choices; Auto is 0, the default when left unset.
 */
namespace DYMO.WebApi.Server.DLSSDKParams
{
    public enum ERollSelection
    {        
        Auto,
        Left,
        Right
    }
}
