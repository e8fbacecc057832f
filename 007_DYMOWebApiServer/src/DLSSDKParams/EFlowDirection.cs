/*
 * Lists two flow directions; LeftToRight is 0, the enum's default value.
 */
namespace DYMO.WebApi.Server.DLSSDKParams
{
    public enum EFlowDirection
    {        
        LeftToRight,
        RightToLeft
    }
}
