// Stand-in for the label engine's FirmwareInstallBlocker: what keeps a firmware install from starting.
using System;

namespace DYMO.LabelAPI.Printers.Firmware.Enums
{
    [Flags]
    public enum FirmwareInstallBlocker
    {
        None = 0,
        BatteryLevel = 1,
        InsufficientBatteryLevel = 2,
        PrinterIsNotConnectedToPc = 4,
        PrinterIsOffline = 8,
        PrinterIsUnavailable = 16,
        PrinterFirmwareInstallErrored = 32
    }
}
