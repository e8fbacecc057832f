using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DymoSDK.Enums;
using DymoSDK.Interfaces;
using DymoSDK.Model;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
// Unqualified IPrinter in this file is the printer library's; the SDK's is always written in full.
using IPrinter = DYMO.LabelAPI.Interfaces.IPrinter;

namespace DymoSDK.Implementations
{
    /// <summary>
    /// Service module, wrapper for the SDK functionality.
    /// </summary>
    public class DymoPrinter : IDymoPrinter
    {

        /// <summary>
        /// Remembers SDK printers discovered.
        /// </summary>
        private static List<DymoSDK.Interfaces.IPrinter> _printersList;

        /// <summary>
        /// Allows triggering an update event after discovering a printer.
        /// </summary>
        public event EventHandler<bool> PrintersFound;

        private IEnumerable<Lazy<IDeviceDiscoveryAgent>> _deviceDiscoveryAgents;

        /// <summary>
        /// Printer factory instance from the SDK.
        /// </summary>
        private PrinterFactory _printFactInstance => PrinterFactory.Instance;

        private IEnumerable<Lazy<IDeviceDiscoveryAgent>> DeviceDiscoveryAgents
        {
            // Agents are requested from the service locator once and the lazy wrappers reused
            // afterwards.
            get { return _deviceDiscoveryAgents ?? (_deviceDiscoveryAgents = ServiceLocator.Instance.CreateMany<IDeviceDiscoveryAgent>()); }
        }

        /// <summary>
        /// Instance for self referencing.
        /// </summary>
        private static IDymoPrinter _instance;

        private string AppSDKName = "DYMO.Windows.SDK";

        private DYMO.CrossPlatform.Common.Helpers.EEventCategory PrintCategory = EEventCategory.PrintDriverSDK;

        private bool CanSendData { get; set; }

        private string UserID { get; set; }

        /// <summary>
        /// Singleton implementation of the dymo printer object.
        /// </summary>
        public static IDymoPrinter Instance => _instance ?? (_instance = new DymoPrinter());

        private readonly object _printerListLock = new object();

        private DymoPrinter()
        {
            // The static list is replaced here; the singleton accessor creates this object once.
            _printersList = new List<DymoSDK.Interfaces.IPrinter>();

            // By default we send usage data to DYMO
            CanSendData = true;

            // The handler is attached before Initialize so printers reported during initialization
            // reach OnPrinterFound.
            _printFactInstance.PrinterFound += OnPrinterFound;
            _printFactInstance.Initialize();
        }

        /// <summary>
        /// List of discovered printers.
        /// </summary>
        /// <returns>List with printers available.</returns>
        public IEnumerable<DymoSDK.Interfaces.IPrinter> GetPrinters()
        {
            try
            {
                if (_printFactInstance?.Printers != null)
                {
                    var refreshTasks = new List<Task>();
                    foreach (var printer in _printFactInstance.Printers)
                    {
                        // Each refresh runs on a background task; all of them are waited on so
                        // the returned list reflects the connection state read here.
                        refreshTasks.Add(Task.Run(() =>
                        {
                            return AssignPrinterInfo(printer);
                        }));
                    }
                    Task.WaitAll(refreshTasks.ToArray());
                }
            }
            catch (Exception ex)
            {
                SaveLog("Error getting printers: " + ex.ToString());
                // The original exception is logged in full, then wrapped as the inner exception of
                // the rethrown one.
                throw new Exception("Error getting printers", ex);
            }

            lock (_printerListLock)
            {
                return _printersList.ToList();
            }
        }

        /// <summary>
        /// Print method, entrance point for the printing logic.
        /// </summary>
        /// <param name="label">Label with XML to print.</param>
        /// <param name="printerName">Printer name to identify the main object.</param>
        /// <param name="copies">Number of copies for the print.</param>
        /// <param name="collate">Collate flag for the print.</param>
        /// <param name="mirror">Mirror flag for the print.</param>
        /// <param name="rollSelected">Roll selected flag for the print (twin turbo).</param>
        /// <param name="chainMarks">Chain marks flag for the print (twin turbo).</param>
        /// <returns>If the print was successfully or not.</returns>
        public async Task<bool> PrintLabel(IDymoLabel label, string printerName, int copies = 1, bool collate = false, bool mirror = false, int rollSelected = 0, bool chainMarks = false, bool barcodeGraphsQuality = false)
        {
            var printFlag = false;
            var labelObj = label as DymoLabel;

            // Returns false when the label is not a DymoLabel or no printer has the given name;
            // print exceptions propagate to the caller.
            if (labelObj != null)
            {
                var ptr = _printFactInstance.Printers.FirstOrDefault(f => f.Name == printerName);
                // 0 selects AutoSelect and 1 selects Roll1; any other value, including negatives,
                // selects Roll2.
                var roll = rollSelected == 0 ? ERollSelection.AutoSelect : rollSelected == 1 ? ERollSelection.Roll1 : ERollSelection.Roll2;
                var printQuality = barcodeGraphsQuality ? EPrintQuality.Graphics : EPrintQuality.Text;

                if (ptr != null)
                {
                    // The printer is activated before roll selection and printing;
                    // PrintAndPostPrint deactivates it after the print.
                    await ptr.ActivateCurrentPrinter(true);
                    (ptr.PrinterCommunication as IRollSelection)?.SetRollSelection(roll);
                    // Copies of 0 or less are raised to 1.
                    var printParams = new DYMO.LabelAPI.PrintParameters
                    {
                        Copies = copies > 0 ? copies : 1,
                        Collate = collate,
                        Mirror = mirror,
                        RollSelection = roll,
                        UseChainMarks = chainMarks,
                        PrintQuality = printQuality,
                        PrintDensity = EPrintDensity.Normal,
                        IsDurable = false
                    };
                    // Durable material forces graphics quality, overriding the
                    // barcodeGraphsQuality choice.
                    if (labelObj._instanceLabel.LabelInfo.Material == "Durable")
                    {
                        printParams.IsDurable = true;
                        printParams.PrintQuality = EPrintQuality.Graphics;
                    }
                    SetContinuousBlackColor(labelObj._instanceLabel);
                    SetBarcodeResolution(labelObj._instanceLabel, printerName);

                    var hasUpdateAfterPrint = labelObj._instanceLabel.LayoutManager.LabelObjects.OfType<IUpdateAfterPrint>().Count() > 0;

                    var labelsToPrint = new List<ILabel<ILayoutManager>>();
                    if (hasUpdateAfterPrint)
                    {
                        labelsToPrint = HandleUpdateAfterPrint(printParams, new List<ILabel<ILayoutManager>>() { labelObj._instanceLabel }).ToList();
                        // The copies are already expanded into separate labels, so the printer
                        // must print each entry once; leaving the count would print copies
                        // squared.
                        printParams.Copies = 1;
                    }
                    else
                    {
                        labelsToPrint.Add(labelObj._instanceLabel);

                    }
                    await PrintAndPostPrint(ptr, labelsToPrint, printParams);
                    printFlag = true;
                }

            }


            return printFlag;
        }

        /// <summary>
        /// Web scenario print method.
        /// </summary>
        /// <param name="label">Label with XML to print.</param>
        /// <param name="printParam">Printing parameters (Name, num copies, roll selection, quality, mirror).</param>
        /// <returns>If the print was successfully or not.</returns>
        public async Task<bool> WebPrintLabel(IDymoLabel label, WebPrintParameters printParam)
        {

            DymoLabel dymoLabel = label as DymoLabel;
            if (dymoLabel == null)
            {
                return false;
            }
            bool printFlag = false;
            var ptr = _printFactInstance.Printers.FirstOrDefault(f => f.Name == printParam.PrinterName);
            var roll = printParam.RollSelection;
            var printQuality = printParam.PrintQuality;

            if (ptr != null)
            {
                await ptr.ActivateCurrentPrinter(true);
                (ptr.PrinterCommunication as IRollSelection)?.SetRollSelection(roll);
                // Collation and chain marks are fixed off for web prints; copies of 0 or less
                // become 1.
                var printParams = new DYMO.LabelAPI.PrintParameters
                {
                    Copies = printParam.NumCopies > 0 ? printParam.NumCopies : 1,
                    Collate = false,
                    Mirror = printParam.Mirror,
                    RollSelection = roll,
                    UseChainMarks = false,
                    PrintQuality = printQuality,
                    PrintDensity = EPrintDensity.Normal,
                    IsDurable = false
                };
                if (dymoLabel._instanceLabel.LabelInfo.Material == "Durable")
                {
                    printParams.IsDurable = true;
                    printParams.PrintQuality = EPrintQuality.Graphics;
                }
                SetContinuousBlackColor(dymoLabel._instanceLabel);
                SetBarcodeResolution(dymoLabel._instanceLabel, printParam.PrinterName);

                var hasUpdateAfterPrint = dymoLabel._instanceLabel.LayoutManager.LabelObjects.OfType<IUpdateAfterPrint>().Count() > 0;

                var labelsToPrint = new List<ILabel<ILayoutManager>>();

                if (hasUpdateAfterPrint)
                {
                    labelsToPrint = HandleUpdateAfterPrint(printParams, new List<ILabel<ILayoutManager>>() { dymoLabel._instanceLabel }).ToList();
                    printParams.Copies = 1;
                }
                else
                {
                    labelsToPrint.Add(dymoLabel._instanceLabel);

                }
                await PrintAndPostPrint(ptr, labelsToPrint, printParams);

                (ptr.PrinterCommunication as ISDKHelperMethods)?.RefreshPrinterStatus();
                printFlag = true;
            }

            return printFlag;
        }

        /// <summary>
        /// Print method, entrance point for the printing of multiple labels.
        /// </summary>
        /// <param name="label">Label with XML to print.</param>
        /// <param name="printerName">Printer name to identify the main object.</param>
        /// <param name="copies">Number of copies for the print.</param>
        /// <param name="collate">Collate flag for the print.</param>
        /// <param name="mirror">Mirror flag for the print.</param>
        /// <param name="rollSelected">Roll selected flag for the print (twin turbo).</param>
        /// <param name="chainMarks">Chain marks flag for the print (twin turbo).</param>
        /// <returns>If the print was successfully or not.</returns>
        public async Task<bool> PrintLabel(IEnumerable<IDymoLabel> labelsCollection, string printerName, int copies = 1, bool collate = false, bool mirror = false, int rollSelected = 0, bool chainMarks = false, bool barcodeGraphsQuality = false)
        {
            var printFlag = false;

            // A null or empty collection returns false without touching any printer.
            if (labelsCollection != null && labelsCollection.Count() > 0)
            {
                var ptr = _printFactInstance.Printers.FirstOrDefault(f => f.Name == printerName);
                var roll = rollSelected == 0 ? ERollSelection.AutoSelect : rollSelected == 1 ? ERollSelection.Roll1 : ERollSelection.Roll2;
                var printQuality = barcodeGraphsQuality ? EPrintQuality.Graphics : EPrintQuality.Text;
                var labels = labelsCollection.Select(s => s as DymoLabel);

                if (ptr != null)
                {
                    await ptr.ActivateCurrentPrinter(true);
                    (ptr.PrinterCommunication as IRollSelection)?.SetRollSelection(roll);
                    var printParams = new DYMO.LabelAPI.PrintParameters
                    {
                        Copies = copies > 0 ? copies : 1,
                        Collate = collate,
                        Mirror = mirror,
                        RollSelection = roll,
                        UseChainMarks = chainMarks,
                        PrintQuality = printQuality,
                        PrintDensity = EPrintDensity.Normal,
                        IsDurable = false
                    };
                    // Only the first label's material decides durability for the whole batch.
                    if (labels.FirstOrDefault()._instanceLabel.LabelInfo.Material == "Durable")
                    {
                        printParams.IsDurable = true;
                        printParams.PrintQuality = EPrintQuality.Graphics;
                    }
                    var hasUpdateAfterPrint = false;
                    var labelsToPrint = new List<ILabel<ILayoutManager>>();
                    foreach (var label in labels)
                    {
                        SetContinuousBlackColor(label._instanceLabel);
                        SetBarcodeResolution(label._instanceLabel, printerName);
                        hasUpdateAfterPrint |= label._instanceLabel.LayoutManager.LabelObjects.OfType<IUpdateAfterPrint>().Count() > 0;
                    }

                    if (hasUpdateAfterPrint)
                    {
                        // One label with an IUpdateAfterPrint object is enough to switch the whole
                        // batch to clone expansion.
                        labelsToPrint.AddRange(HandleUpdateAfterPrint(printParams, labels.Select(s => s._instanceLabel)));
                        printParams.Copies = 1;
                    }
                    else
                    {
                        labelsToPrint = labels.Select((s => s._instanceLabel)).ToList();
                    }

                    await PrintAndPostPrint(ptr, labelsToPrint, printParams);

                    printFlag = true;
                }

            }


            return printFlag;
        }

        /// <summary>
        /// Report if the printer has the capability to report the roll status.
        /// </summary>
        /// <param name="printerName">Printer identification.</param>
        /// <returns>Flag to indicate if the printer has the capability or not.</returns>
        public bool IsRollStatusSupported(string printerName)
        {
            bool supported = false;

            var printer = _printFactInstance.Printers.FirstOrDefault(f => f.Name == printerName);

            if (printer?.PrinterCommunication != null)
            {
                supported = printer.PrinterCommunication is IRollStatus;
            }

            return supported;
        }

        /// <summary>
        /// Get the roll status in a printer object.
        /// </summary>
        /// <param name="printerName">Printer identification.</param>
        /// <returns>Roll status info with the roll status, the sku id, the name of the roll, and the number of labels remaining.</returns>
        public async Task<IRollStatusInPrinter> GetRollStatusInPrinter(string printerName)
        {
            var printer = _printFactInstance.Printers.FirstOrDefault(f => f.Name == printerName);

            var data = printer?.PrinterCommunication as ISDKHelperMethods;

            // Returns null when the printer is unknown or lacks either the helper or roll-status
            // capability.
            if (data == null) return null;
            if (!(printer.PrinterCommunication is IRollStatus labelWriterPrinter)) return null;
            var consumable = await data.GetCurrentConsumable();

            var rollStatus = new RollStatusInPrinter()
            {
                RollValidity = ERollValidity.NoRollPresentInPrinter
            };

            // Without a reported consumable, SKU and Name stay null, LabelsRemaining stays 0 and
            // validity stays NoRollPresentInPrinter.
            if (consumable != null)
            {
                rollStatus.SKU = consumable.SKU;
                rollStatus.Name = consumable.Name;
                rollStatus.LabelsRemaining = labelWriterPrinter.LabelsRemaining;
                rollStatus.RollValidity = labelWriterPrinter.RollValidity;
            }

            // The status text always follows the printer's own validity, even when no consumable
            // was read; any value not listed leaves RollStatus null.
            switch (labelWriterPrinter.RollValidity)
            {
                case ERollValidity.RollPresent:
                    rollStatus.RollStatus =  Localisation.Strings.ValidRollDetected;
                    break;
                case ERollValidity.NoLabelsRoll:
                    rollStatus.RollStatus = Localisation.Strings.LabelsRollNotDetected;
                    break;
                case ERollValidity.NoRollPresentInPrinter:
                    rollStatus.RollStatus = Localisation.Strings.LabelsRollNotPresentInPrinter;
                    break;
            }

            return rollStatus;
        }

        #region Private Implementations

        /// <summary>
        /// Store the metadata from the printer object in our module printer class.
        /// </summary>
        /// <param name="printer">Useful info for the printer, driver, is connected, type, (twin turbo) roll selection.</param>
        private async Task AssignPrinterInfo(IPrinter printer)
        {
            var connected = false;
            // Printers without IPrinterInfo are recorded as not connected and not local.
            var localPrinter = false;

            if (printer.PrinterCommunication is IPrinterInfo printerInfo)
            {
                // A failed connection refresh is logged and ignored; IsConnected and
                // IsNetworkPrinter are still read afterwards.
                try{
                    await printerInfo.RefreshPrinterConnection();
                }catch(Exception ex){
                    SaveLog(string.Format("Error refreshing printer connection: {0}, {1}", printer.Name, ex));
                }
                connected = printerInfo.IsConnected;
                localPrinter = !printerInfo.IsNetworkPrinter;
            }

            // GetPrinters can run several AssignPrinterInfo calls at once; the lock keeps the
            // name-keyed list free of duplicate entries. An existing entry is updated in place, so
            // references callers already hold see the new values.
            lock (_printerListLock)
            {
                var myPrinter = _printersList.FirstOrDefault(f => f.Name == printer.Name);

                if (myPrinter == null)
                {
                    var newPrinter = new Model.Printer();
                    AssignPrinterProperties(newPrinter, printer, localPrinter, connected);
                    _printersList.Add(newPrinter);
                }
                else
                {
                    AssignPrinterProperties(myPrinter, printer, localPrinter, connected);
                }
            }
        }

        /// <summary>
        /// Updates the printer object identified under the key printer name, with metadata like driver, connection status, name, type, locality, roll selection, and autocut support.
        /// </summary>
        /// <param name="targetPrinter">Printer identified locally.</param>
        /// <param name="printer">Printer identified by the SDK.</param>
        /// <param name="localPrinter">Local printer flag.</param>
        /// <param name="connected">Printer connection status.</param>
        private void AssignPrinterProperties(DymoSDK.Interfaces.IPrinter targetPrinter, IPrinter printer, bool localPrinter, bool connected)
        {
            targetPrinter.Name = printer.Name;
            targetPrinter.DriverName = printer.DriverName;
            // Twin-roll support is inferred from the communication object accepting roll
            // selection.
            targetPrinter.IsTwinTurbo = printer.PrinterCommunication is IRollSelection;
            targetPrinter.IsLocal = localPrinter;
            targetPrinter.IsAutoCutSupported = printer.IsAutoCutterSupported();
            targetPrinter.IsConnected = connected;
            // LabelManager family or a driver name containing "DUO Tape" is a tape printer; every
            // other printer is reported as LabelWriterPrinter.
            targetPrinter.PrinterType = printer.PrinterFamily == EPrinterFamily.LabelManager || printer.DriverName.Contains("DUO Tape") ? "TapePrinter" : "LabelWriterPrinter";
        }

        /// <summary>
        /// The most common printer identified by a device agent.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>Most common printer object.</returns>
        private SdkPrinter GetCommonSdkPrinter(string printerName)
        {
            SdkPrinter printer = null;
            foreach (var device in this.DeviceDiscoveryAgents)
            {
                IDeviceDiscoveryAgent deviceDiscoveryAgent = null;

                //It's safe to catch a TargetInvocationException here.
                //In this case we will simply pass over this device discovery agent and resume device discovery.
                try { deviceDiscoveryAgent = device.Value; }
                catch (TargetInvocationException) { }

                // If creating the agent threw, IsValueCreated stays false and that agent is
                // skipped.
                if (device.IsValueCreated && deviceDiscoveryAgent != null)
                {
                    var sdkDeviceDiscoveryAgent = deviceDiscoveryAgent as ISdkDeviceDiscoveryAgent;
                    if (sdkDeviceDiscoveryAgent != null)
                        printer = sdkDeviceDiscoveryAgent.SdkPrinters.FirstOrDefault(sp => sp.PrinterName == printerName);
                }
            }

            return printer;
        }

        /// <summary>
        /// Triggers when a printer is reported as found.
        /// </summary>
        private void OnPrinterFound(object sender, IPrinter e)
        {
            if (sender == null) return;

            var updated = false;

            foreach (var printer in _printFactInstance.Printers)
            {
                // Only printers not yet listed by name are added; the event is raised even when
                // none were, with false.
                if (!_printersList.Any(p => p.Name == printer.Name))
                {
                    // AssignPrinterInfo returns at its first await, so the new entry may be added
                    // after PrintersFound fires.
                    AssignPrinterInfo(printer);
                    updated = true;
                }
            }

            PrintersFound?.Invoke(this, updated);
        }

        /// <summary>
        /// Put a log line in our log file.
        /// </summary>
        /// <param name="msg">Message to store.</param>
        private void SaveLog(string msg)
        {
            try
            {
                // Any failure to write the log is swallowed so logging never throws into the
                // calling path.
                File.AppendAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LogFile.txt"), msg + Environment.NewLine);
            }
            catch{}
        }

        /// <summary>
        /// Print and alert once the print has been executed.
        /// </summary>
        /// <param name="printer">Reference printer, identified by the key name.</param>
        /// <param name="labelsToPrint">Labels to be printed.</param>
        /// <param name="printParams">Parameters for printing.</param>
        private async Task PrintAndPostPrint(IPrinter printer, List<ILabel<ILayoutManager>> labelsToPrint, DYMO.LabelAPI.PrintParameters printParams)
        {
            // Deactivation waits for the print call to finish.
            await printer.Print(labelsToPrint, printParams);
            await printer.DeactivateCurrentPrinter();
        }
        /// <summary>
        /// Set label color to black.
        /// </summary>
        /// <param name="label">Label with XML to print.</param>
        private void SetContinuousBlackColor(ILabel<ILayoutManager> label)
        {
            // Only continuous layouts get the colour swap; other layouts print their text brushes
            // unchanged.
            if (label.LayoutManager is IContinuousLayoutManager)
            {
                foreach (var obj in label.LayoutManager.LabelObjects)
                {
                    var textObj = obj as ITextObject;
                    if (textObj != null)
                    {
                        foreach (var textSpan in textObj.FormattedText.AllTextSpans)
                        {
                            // Every span brush must be a DYMOSolidColorBrush here; any other brush
                            // type throws InvalidCastException. Only exact Black is swapped for
                            // LabelBlack, other colors stay.
                            if (((DYMOSolidColorBrush)textSpan.FontInformation.FontBrush).Color.Equals(DYMOColor.Black))
                                textSpan.FontInformation.FontBrush = new DYMOSolidColorBrush(DYMOColor.LabelBlack);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the barcode resolution to obtain a more complete image.
        /// </summary>
        /// <param name="label">Label with XML to print.</param>
        /// <param name="printer">Printer name for retrieving the resolution.</param>
        private void SetBarcodeResolution(ILabel<ILayoutManager> label, string printer)
        {
            foreach (var obj in label.LayoutManager.LabelObjects)
            {
                IBaseBarcodeObject barcodeObject = obj as IBaseBarcodeObject;
                if (barcodeObject != null)
                {
                    try
                    {
                        // If no printer has this name the hint keeps its previous value; only an
                        // exception during lookup falls back to 180.
                        var ptr = _printFactInstance.Printers.FirstOrDefault(w => w.Name == printer);
                        if (ptr != null)
                        {
                            barcodeObject.ResolutionHint = ptr.Resolution;
                        }
                    }
                    catch (Exception)
                    {
                        barcodeObject.ResolutionHint = new Resolution(180);
                    }
                }
            }
        }
        /// <summary>
        /// Handles Update after Print with proper label count.
        /// </summary>
        /// <param name="prms">Print Parameters to use when printing.</param>
        /// <param name="labels">List of labels that will be printed.</param>
        /// <returns></returns>
        private IEnumerable<ILabel<ILayoutManager>> HandleUpdateAfterPrint(DYMO.LabelAPI.PrintParameters prms,
            IEnumerable<ILabel<ILayoutManager>> labels)
        {
            // Folds copies into the label list so each printed label is its own object. With
            // labels A and B and 3 copies, collation gives A,B,A,B,A,B, all six clones; without
            // it, A,A',A',B,B',B' keeps each original first. Copies of 1 or less return the input
            // unchanged.
            var copies = prms.Copies;
            if (copies > 1)
            {
                var updatedLabels = new List<ILabel<ILayoutManager>>();
                if (prms.Collate)
                {
                    for (int i = 0; i < copies; i++)
                    {
                        foreach (var label in labels)
                        {
                            var newLabel = label.Clone() as ILabel<ILayoutManager>;
                            updatedLabels.Add(newLabel);
                        }
                    }
                }
                else
                {
                    foreach (var label in labels)
                    {
                        updatedLabels.Add(label);
                        for (int i = 1; i < copies; i++)
                        {
                            var newLabel = label.Clone() as ILabel<ILayoutManager>;
                            updatedLabels.Add(newLabel);
                        }
                    }
                }

                return updatedLabels; //return the new labels (UpdateAfterPrinted cloned labels)
            }
            else
            {
                return labels; //return the previous labels (UpdateAfterPrinted labels) to be printed
            }
        }
        #endregion

        #region Methods for Analytics

        /// <summary>
        /// Refresh the printers using the flag of analytics support.
        /// </summary>
        private void RefreshPrinters()
        {
            _printFactInstance.RefreshPrinters(true);
        }

        /// <summary>
        /// Start the data analytics for the consumer application.
        /// </summary>
        /// <param name="sendData">Flag to inform if can analytics information.</param>
        /// <param name="userID">User identifier for the analytics.</param>
        public void SetDataAnalytics(bool sendData, string userID)
        {
            // Only stores the values; they are read when analytics objects are built.
            CanSendData = sendData;
            UserID = userID;
        }

        /// <summary>
        /// Set the application in presence of.
        /// </summary>
        /// <param name="appSDK">Type of the application running the SDK.</param>
        public void SetAppSDKName(AppTypeSDK appSDK)
        {
            // Unlisted values leave the current name and category unchanged; the field defaults
            // match WindowsSDK.
            switch (appSDK)
            {
                case AppTypeSDK.JavaScript:
                    AppSDKName = "DYMO.Javascript.SDK";
                    PrintCategory = EEventCategory.Javascript;
                    break;
                case AppTypeSDK.WordAddIn:
                    AppSDKName = "DYMO.Word.AddIn";
                    PrintCategory = EEventCategory.WordAddIn;
                    break;
                case AppTypeSDK.WindowsSDK:
                    AppSDKName = "DYMO.Windows.SDK";
                    PrintCategory = EEventCategory.PrintDriverSDK;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Return the analytics class with the basic information of the printing process.
        /// </summary>
        /// <param name="ptr">Reference printer, identified by the key name.</param>
        /// <param name="Label">Label with XML to print.</param>
        /// <param name="numLabels">Number of labels in the print (usually 1 but custom in case of Mail Merge).</param>
        /// <returns>Object with printing metadata for the analytics.</returns>
        private DYMOPrintAnalytics GetAnalytics(IPrinter ptr, ILabel<ILayoutManager> Label, int numLabels = 1)
        {
            var printAnalytics = new DYMOPrintAnalytics
            {
                UniqueUserID = string.IsNullOrEmpty(UserID) ? Guid.NewGuid().ToString() : UserID,
                SendData = CanSendData,
                NumberOfLabelsPrinted = numLabels,
                PaperName = Label.PaperInfo.Name,
                PrinterDriverName = ptr.DriverName,
                PrintAction = EPrintAction.PrintLabel,
                EventCategory = PrintCategory
            };
            printAnalytics.SetAppName(AppSDKName);

            return printAnalytics;
        }
        #endregion

    }

    internal class RollStatusInPrinter : IRollStatusInPrinter
    {
        public string SKU { get; set; }
        public string Name { get; set; }
        public int LabelsRemaining { get; set; }
        /// <summary>
        /// Setters are internal so only this assembly sets validity and status text; a new instance
        /// starts with no roll present.
        /// </summary>
        public ERollValidity RollValidity { get; internal set; } = ERollValidity.NoRollPresentInPrinter;
        public string RollStatus { get; internal set; }
    }

}
