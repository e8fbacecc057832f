/*
 * Three tape alignments; Center is 0 and therefore the default value.
 */
namespace DYMO.WebApi.Server.DLSSDKParams
{
    public enum ETapeAlignment
    {        
        Center,
        Left,
        Right
    }
}
