// Stand-in for the label engine's printer communication base: connection and errors of a printer, read from the printers settings file.
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI
{
    public class BaseLegacyPrinterCommunication : IPrinterCommunication, IPrinterInfo, IPrinterConnected, IPrinterError, IPrint, INonActiveStatus, IPrinterConnectionType
    {
        #region fields

        /// <summary>
        /// The entry as the settings file last had it, read or written here.
        /// </summary>
        private string _fileState;

        #endregion

        #region constructors

        public BaseLegacyPrinterCommunication(PrinterEntry entry)
        {
            Entry = entry;
            _fileState = JsonSerializer.Serialize(entry);
        }

        #endregion

        #region properties

        internal PrinterEntry Entry { get; private set; }

        public string PrinterName => Entry.Name;

        /// <summary>
        /// The communication the connection goes through; here the printer's own.
        /// </summary>
        public IPrinterCommunication PrinterCommunicationDecorator => this;

        public ConnectionType ConnectionType => Entry.Connection;

        public bool IsConnected => Entry.Connected;

        public bool Connected => Entry.Connected;

        public bool IsNetworkPrinter => Entry.Connection == ConnectionType.Network || Entry.Connection == ConnectionType.WiFi || Entry.Connection == ConnectionType.Wireless;

        public string[] Errors => Entry.Errors ?? Array.Empty<string>();

        #endregion

        #region events

        public event EventHandler<bool> IsConnectedChanged;

        public event EventHandler<bool> ConnectionChanged;

        public event EventHandler<string[]> PrinterErrorsChanged;

        #endregion

        #region methods

        /// <summary>
        /// Reads the printer's entry from the settings file again and raises the events of what
        /// changed. A printer no longer listed keeps its last state.
        /// </summary>
        public Task RefreshPrinterConnection()
        {
            PrinterEntry fresh = PrintersFile.Load().Printers.FirstOrDefault(p => p.Name == PrinterName);
            if (fresh != null)
                Update(fresh);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the state of the entry read from the settings file, when the file changed it: an
        /// entry read before a setting changed here was written back is older than the printer's.
        /// </summary>
        internal void Update(PrinterEntry fresh)
        {
            string state = JsonSerializer.Serialize(fresh);
            if (state == _fileState)
                return;
            _fileState = state;
            PrinterEntry old = Entry;
            Entry = fresh;
            OnEntryChanged(old, fresh);
        }

        /// <summary>
        /// Reads the printer's state from the settings file; a disconnected printer cannot be
        /// reached.
        /// </summary>
        public async Task Activate(bool forceCompleteRefresh)
        {
            await RefreshPrinterConnection();
            if (!IsConnected)
                throw new DYMOCommunicationException($"The printer '{PrinterName}' is not connected.");
        }

        public Task Deactivate() => Task.CompletedTask;

        /// <summary>
        /// The printer's idle display is not kept here.
        /// </summary>
        public Task SetNonActiveStatusEnabled(bool isEnabled) => Task.CompletedTask;

        /// <summary>
        /// Raises the events of the state that differs between the old and the new entry.
        /// </summary>
        protected virtual void OnEntryChanged(PrinterEntry old, PrinterEntry fresh)
        {
            if (old.Connected != fresh.Connected)
            {
                IsConnectedChanged?.Invoke(this, fresh.Connected);
                ConnectionChanged?.Invoke(this, fresh.Connected);
            }
            if (!(old.Errors ?? Array.Empty<string>()).SequenceEqual(Errors))
                PrinterErrorsChanged?.Invoke(this, Errors);
        }

        /// <summary>
        /// Writes the entry back to the settings file after a caller changed a setting.
        /// </summary>
        protected internal void Save()
        {
            PrintersFile.Save(Entry);
            _fileState = JsonSerializer.Serialize(Entry);
        }

        /// <summary>
        /// Device commands of a disconnected printer fail.
        /// </summary>
        protected void CheckConnected()
        {
            if (!IsConnected)
                throw new DYMOPrinterException($"The printer '{PrinterName}' is not connected.");
        }

        #endregion
    }
}
