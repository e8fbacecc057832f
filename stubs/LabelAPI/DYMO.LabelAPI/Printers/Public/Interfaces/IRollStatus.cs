// Stand-in for the label engine's IRollStatus: the roll in a printer.
using System;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IRollStatus : IConsumableDetection
    {
        string SkuNumber { get; }

        int LabelsRemaining { get; }

        ERollValidity RollValidity { get; }

        bool IsUnknownLabelInserted { get; }

        event EventHandler RollStatusChanged;

        event ConsumableChangedEventHandler ConsumableChanged;
    }
}
