// Stand-in for the label engine's text-change kinds (see stubs/README.md).
using System;

namespace DYMO.LabelAPI
{
    /// <summary>What changed in a text span or formatted text.</summary>
    [Flags]
    public enum ETextSpanChange
    {
        ETextSpanChangeNone = 0,
        ETextSpanChangeChangeText = 1,
        ETextSpanChangeChangeFontName = 2,
        ETextSpanChangeChangeFontSize = 4,
        ETextSpanChangeChangeFontStyle = 8,
        ETextSpanChangeChangeFG = 16,
        ETextSpanChangeChangeBG = 32,
        ETextSpanChangeChangeFitMode = 64,
        ETextSpanChangeChangeHAlignment = 128,
        ETextSpanChangeChangeVAlignment = 256,
        ETextSpanChangeChangeVertical = 512,
        ETextSpanChangeChangeLineSpacing = 1024,
    }
}
