// Stand-in for the label engine's EPrintQuality (printer library).

namespace DYMO.LabelAPI.Helpers
{
    public enum EPrintQuality
    {
        Text,
        Graphics,
        PrintQualityGraphics,
        PrintQualityBarcodeAndGraphics
    }
}
