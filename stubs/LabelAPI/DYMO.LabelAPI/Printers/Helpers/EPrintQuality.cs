// Stand-in for the label engine's EPrintQuality: the print quality of a job.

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
