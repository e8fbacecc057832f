using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// The label applications of the label engine's data, in its order.
    /// </summary>
    [DYMOServiceExport(typeof(ILabelApplicationService))]
    public class DYMOLabelApplicationService : ILabelApplicationService
    {
        #region fields

        private readonly List<Lazy<ILabelApplication, ILabelApplicationCapabilities>> _applications =
            LabelData.LabelApplications
                .Select((info, index) => new Lazy<ILabelApplication, ILabelApplicationCapabilities>(() => new LabelApplication(), new LabelApplicationCapabilities(info, index)))
                .ToList();

        #endregion

        #region properties

        public IEnumerable<Lazy<ILabelApplication, ILabelApplicationCapabilities>> AllLabelApplications => _applications;

        /// <summary>
        /// The applications for the paper of the current label info; all of them while there is
        /// none.
        /// </summary>
        public EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>> AllowableApplications
        {
            get
            {
                ILabelInfo<IPaperInfo> labelInfo = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value.CurrentLabelInfo;
                return labelInfo == null ? new EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>>(_applications) : GetApplicationsForPaper(labelInfo.PaperInfo);
            }
        }

        public Lazy<ILabelApplication, ILabelApplicationCapabilities> CurrentLabelApplication { get; set; }

        public BaseViewModel CurrentManageContactViewModel { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// The applications for continuous or die-cut paper as the paper is; the Day of the Week
        /// storage application only for its own paper, and then alone.
        /// </summary>
        public EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>> GetApplicationsForPaper(IPaperInfo paperInfo)
        {
            bool isDow = paperInfo != null && DowStorageLabelHelper.IsDowStorageLabel(paperInfo.Name);
            bool isContinuous = paperInfo is PaperInfo paper && paper.IsContinuous;
            return new EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>>(_applications.Where(app =>
                (app.Metadata.LabelApplicationName == LabelApplicationCapabilities.DOW_STORAGE) == isDow
                && (paperInfo == null || (isContinuous ? app.Metadata.SupportsContinuousPaper : app.Metadata.SupportsDieCutPaper))));
        }

        #endregion
    }
}
