// Stand-in for the label engine's IBattery: the battery of a portable printer.
using System;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IBattery
    {
        int BatteryLevel { get; }

        bool IsCharging { get; }

        event EventHandler<int> BatteryLevelChanged;
    }
}
