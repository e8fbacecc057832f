/*
 * Three print quality choices; Text is 0, so it is the default.
 */
namespace DYMO.WebApi.Server.DLSSDKParams
{
    public enum ELabelWriterPrintQuality
    {        
        Text,        
        BarcodeAndGraphics,
        Auto
    }
}
