/*
 * Reports a printer as connected only when its PrinterCommunication implements IPrinterInfo with
 * IsConnected true; anything else, including null, gives false.
 */
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.Services;

[DYMOExport(typeof(IPrinterConnectedHelper), true)]
public class PrinterConnectedHelper : IPrinterConnectedHelper
{
    public bool IsPrinterConnected(IPrinter target)
    {
        return target.PrinterCommunication is IPrinterInfo { IsConnected: true };
    }
}
