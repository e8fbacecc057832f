using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelErrors
{
    [DYMOServiceExport(typeof(ILabelErrorService))]
    public class LabelErrorService : ILabelErrorService
    {
        #region fields

        private const int ScanIntervalMilliseconds = 1000;

        private readonly object _lock = new object();
        private Timer _timer;
        private int _scanning;
        private IDataMappingHelper _dataMappingHelper;

        #endregion

        #region properties

        public IEnumerable<LabelObjectError> LastErrorSet { get; private set; } = new List<LabelObjectError>();

        private IDataMappingHelper DataMappingHelper => _dataMappingHelper ?? (_dataMappingHelper = ServiceLocator.Instance.CreateTypeFromInterface<IDataMappingHelper>());

        #endregion

        #region methods

        /// <summary>
        /// Scans at once, then every second until StopScanning. Starting twice keeps one scan.
        /// </summary>
        public void StartScanning()
        {
            lock (_lock)
            {
                if (_timer == null)
                    _timer = new Timer(_ => OnTimer(), null, 0, ScanIntervalMilliseconds);
            }
        }

        public void StopScanning()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// The label is edited on the main thread, so it is read there. A scan still running when
        /// the timer fires again is not doubled.
        /// </summary>
        private void OnTimer()
        {
            if (Interlocked.Exchange(ref _scanning, 1) == 1)
                return;

            ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(() =>
            {
                try
                {
                    Scan();
                }
                catch (Exception e)
                {
                    DYMOLog.Error(e);
                }
                finally
                {
                    Interlocked.Exchange(ref _scanning, 0);
                }
            });
        }

        /// <summary>
        /// Each data row gives one label; an object that cannot be rendered with a row is an error
        /// of that row (0-based). The event is published only when the errors differ from the last
        /// scan.
        /// </summary>
        private void Scan()
        {
            ILabel<ILayoutManager> label = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel;
            List<LabelObjectError> errors = new List<LabelObjectError>();
            if (label != null)
            {
                var dataTable = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value.CurrentDataTable;
                int row = 0;
                foreach (ILabel<ILayoutManager> mappedLabel in DataMappingHelper.GetMappedLabels(label, dataTable))
                {
                    errors.AddRange(mappedLabel.LayoutManager.LabelObjects
                        .Where(o => !o.IsValidRender)
                        .Select(o => new LabelObjectError(o.Name, row)));
                    row++;
                }
            }

            if (errors.SequenceEqual(LastErrorSet))
                return;

            LastErrorSet = errors;
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<LabelErrorsChangedEvent>().Publish(errors);
        }

        #endregion
    }
}
