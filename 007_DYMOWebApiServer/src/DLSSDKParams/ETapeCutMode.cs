/*
 * Two tape cut modes; AutoCut is 0, the default value.
 */
namespace DYMO.WebApi.Server.DLSSDKParams
{
    public enum ETapeCutMode
    {        
        AutoCut,
        ChainMarks
    }
}
