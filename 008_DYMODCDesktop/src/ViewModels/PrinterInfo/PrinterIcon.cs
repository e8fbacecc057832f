/*
 * Icon choices for printer models, numbered by declaration order. None is 0 and Default is 1,
 * followed by model-specific icons.
 */
namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public enum PrinterIcon
    {
        None,
        Default,
        MobileLabeler,
        LabelManager280,
        LabelManager420P,
        LabelManager500Ts,
        LabelManagerExecutive640,
        LabelManagerExecutive660,
        LabelManagerPnP,
        LabelWriterWireless,
        LabelWriter450,
        LabelWriter450Turbo,
        LabelWriter450TwinTurbo,
        /// <summary>
        /// Twin-turbo models have separate whole, left and right icon entries.
        /// </summary>
        LabelWriter450TwinTurboLeft,
        LabelWriter450TwinTurboRight,
        LabelWriter450DuoLabel,
        LabelWriter450DuoTape,
        LabelWriter4Xl,
        LabelWriter550,
        LabelWriter550Turbo,
        LabelWriter5Xl,
        LabelWriter550Pro,
        LabelWriter5XlPro,
        LabelWriter550TwinTurbo,
        LabelWriter550TwinTurboLeft,
        LabelWriter550TwinTurboRight
    }
}
