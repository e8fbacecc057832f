using DYMO.CloudflareAddin;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DYMO.DCDesktop
{
    public static class AppInitialization
    {
        public static void RegisterAssemblies()
        {
            // Every assembly the locator needs must be registered here before InitializeApp runs,
            // because every service below is resolved through ServiceLocator.Instance.
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.CrossPlatform.Services");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelAPI");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelAPI.Skia");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.CrossPlatform.Common");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.DCDesktop");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.CloudflareAddin");
        }


        public static void InitializeApp()
        {
            // load all the logging providers and register them. 
            // this generates all the logging events
            foreach (Lazy<IDYMOLoggingProvider> provider in ServiceLocator.Instance.CreateMany<IDYMOLoggingProvider>())
                DYMOLog.AddListener(provider.Value);

            // lets load all the service and do any needed initialization
            ILabelService labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // Services are resolved in this order because the undo service below takes the undo
            // commands of the consumable and label services.
            ILabelApplicationService labelApplicationService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value;
            IDataService dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            IConsumableService consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;
            ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value.InitializeService(new UndoCommand[]{consumableService.CommandForUndoService, labelService.CommandForUndoService });

            // The preference service is cast to IConsumableServicePreferences here, so it must
            // implement that interface or the property read throws.
            var customLabels = (ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value as IConsumableServicePreferences).CustomLabels;
            CustomLabelInfoFactory.Instance.CustomLabelInfos = customLabels;
            // This call is async void and is not awaited, so the locally downloaded custom
            // consumables may still be loading while startup continues.
            LoadCustomConsumableFromPreviousDownloaded();
            ServiceLocator.Instance.CreateServiceFromInterface<ILabelErrorService>().Value.StartScanning();
            // The templates assembly is added only after the error scanner has started, so types
            // it exports cannot be resolved by the code above.
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelTemplates");
            IPrinterService printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;

            var desktopPrference = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            // for the first time use the default unit determined by region
            if (desktopPrference.IsFirstRun)
                desktopPrference.CurrentMeasurementType = DYMORegionHelper.CurrentRegion == 0 ? EMeasurementType.English : EMeasurementType.Metric;
            // get last used printer

            IPrinter printer = desktopPrference.LastUsedPrinter;
            if (printer != null)
            {
                printerService.SetCurrentPrinter(printer);
            }
            else
            {
                printerService.SetCurrentPrinter(GetPrinterIfNoLastUsedPrinter(printerService));
            }

            // if the last used printer is a twin printer, and auto-detection is on, then add the printer to the list to autoselect networked printers
            ITwinRollStatus prnStatus = desktopPrference.LastUsedPrinter?.PrinterCommunication as ITwinRollStatus;
            // LastUsedPrinter is read again here rather than using printer, so a null last used
            // printer leaves prnStatus null. The name is only added when it is not already in the
            // list, so it never appears twice.
            if (prnStatus != null && prnStatus.IsAutoSelection && !desktopPrference.BothRollPrinters.Contains(desktopPrference.LastUsedPrinter.Name))
                desktopPrference.AddBothRollPrinter(desktopPrference.LastUsedPrinter.Name);

            var zoomSer = ServiceLocator.Instance.CreateServiceFromInterface<IZoomService>();
            // The zoom level is restored from preferences after the printer is chosen.
            zoomSer.Value.LoadZoomLevelFromPreference();

            // at this point we know the apps and printers are populated   
            if (labelApplicationService.AllowableApplications is not null)
                labelApplicationService.CurrentLabelApplication = labelApplicationService.AllowableApplications.Last();
        }
        /// <summary>
        /// Fire-and-forget helper, so exceptions from the awaited call do not reach InitializeApp.
        /// </summary>
        private async static void LoadCustomConsumableFromPreviousDownloaded()
        {
            var customErvice = ServiceLocator.Instance.CreateServiceFromInterface<ICustomConsumableService>().Value;
            await customErvice.FireCustomConsumablesFromLocalDownloadProcess();
        }

        /// <summary>
        /// Order of preference: with no IPrint printers, the driver named "DYMO LabelWriter 5XL" is
        /// used; with exactly one, that printer is used; with several, the first connected one is
        /// used, or the first network printer if none are connected. If no printer is found, the
        /// first printer of any kind is used, or none when the service has no printers.
        /// </summary>
        private static IPrinter GetPrinterIfNoLastUsedPrinter(IPrinterService printerService)
        {
            IPrinter printer = null;

            // get all network printers first
            var networkPrinters = (from p in printerService.Printers
                                         where p.PrinterCommunication is IPrint
                                         select p).ToList();
            if (networkPrinters.Count() == 0)
            {
                // Equals is case sensitive and throws if a printer has a null DriverName.
                printer = printerService.Printers.FirstOrDefault(u => u.DriverName.Equals("DYMO LabelWriter 5XL"));
            }
            else if (networkPrinters.Count() == 1)
            {
                printer = networkPrinters.FirstOrDefault();
            }
            else
            {
                IPrinterConnectedHelper checkConnection = ServiceLocator.Instance.CreateTypeFromInterface<IPrinterConnectedHelper>();
                List<IPrinter> connectedPrinters = new List<IPrinter>();
                foreach (IPrinter tempPrinter in networkPrinters)
                {
                    if (checkConnection.IsPrinterConnected(tempPrinter))
                    {
                        connectedPrinters.Add(tempPrinter);
                    }
                }

                // When none are connected, the first network printer is still chosen, so that some
                // network printer is always picked.
                if (connectedPrinters.Count() == 0)
                {
                    printer = networkPrinters.FirstOrDefault();
                }
                else if (connectedPrinters.Count() == 1)
                {
                    printer = connectedPrinters.First();
                }
                else
                {
                    // just pick the first one
                    printer = connectedPrinters.First();
                }
            }

            if (printer == null)
            {
                printer = printerService.Printers.FirstOrDefault();
            }

            return printer;
        }

        public static void ShutDownApp()
        {
            ServiceLocator.Instance.CreateServiceFromInterface<ILabelErrorService>().Value.StopScanning();
        }
    }

    class CommonFileInfo : IFileInfo
    {
        public string Name { get; private set; }

        internal CommonFileInfo(string fileName)
        {
            Name = fileName;
        }

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <returns>A stream of the file</returns>
        public Stream OpenRead()
        {
            // Name must hold a path that can be opened. The caller owns the returned stream and
            // must dispose it.
            return File.OpenRead(Name);
        }
    }
}
