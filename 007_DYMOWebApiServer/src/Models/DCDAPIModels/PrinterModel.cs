/*
 * Copies values from the SDK printer and roll-status interfaces into flat objects with public
 * getters and setters. ExtendedPrinterResponse pairs one printer result with one roll-status
 * result.
 */
using DYMO.LabelAPI;
using DymoSDK.Interfaces;

namespace DYMO.WebApi.Server.Models.DCDAPIModels
{
    public class PrinterResponse
    {
        public string Name { get; set; }
        public string DriverName { get; set; }
        public bool IsTwinTurbo { get; set; }
        public bool IsLocal { get; set; }
        public bool IsConnected { get; set; }
        public bool IsAutoCutSupported { get; set; }
        public string PrinterType { get; set; }

        /// <summary>
        /// Expects a non-null printer. The ! only silences the nullable warning, so passing null
        /// throws NullReferenceException at the first property read.
        /// </summary>
        public PrinterResponse(IPrinter? sdkPrinter)
        {
            Name = sdkPrinter!.Name;
            DriverName = sdkPrinter.DriverName;
            IsTwinTurbo = sdkPrinter.IsTwinTurbo;
            IsLocal = sdkPrinter.IsLocal;
            IsConnected = sdkPrinter.IsConnected;
            IsAutoCutSupported = sdkPrinter.IsAutoCutSupported;
            PrinterType = sdkPrinter.PrinterType;
        }
    }

    public class RollStatusResponse
    {
        public string SKU { get; set; }
        public string Name { get; set; }
        public int LabelsRemaining { get; set; }
        public string RollStatus { get; set; }
        public ERollValidity RollValidity { get; set; }

        /// <summary>
        /// A null status is accepted and leaves every property at its default: null strings, 0
        /// labels remaining and the zero value of ERollValidity.
        /// </summary>
        public RollStatusResponse(IRollStatusInPrinter? sdkRollStatus)
        {
            if (sdkRollStatus != null)
            {
                SKU = sdkRollStatus.SKU;
                Name = sdkRollStatus.Name;
                LabelsRemaining = sdkRollStatus.LabelsRemaining;
                RollStatus = sdkRollStatus.RollStatus;
                RollValidity = sdkRollStatus.RollValidity;
            }
        }
    }

    public class ExtendedPrinterResponse
    {
        public PrinterResponse PrinterResponse { get; set; }
        public RollStatusResponse RollStatusResponse { get; set; }
    }

}
