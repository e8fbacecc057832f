/*
 * Battery icon choices: ten levels, Battery0 to Battery9 with values 0 to 9, then Charging as 10.
 */
namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public enum BatteryStatusIcon
    {
        Battery0,
        Battery1,
        Battery2,
        Battery3,
        Battery4,
        Battery5,
        Battery6,
        Battery7,
        Battery8,
        Battery9,
        Charging
    }
}
