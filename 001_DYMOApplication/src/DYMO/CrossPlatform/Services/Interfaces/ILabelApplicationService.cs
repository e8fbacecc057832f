using System;
using System.Collections.Generic;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The label applications (kinds of label design) and the one in use.
    /// </summary>
    public interface ILabelApplicationService
    {
        IEnumerable<Lazy<ILabelApplication, ILabelApplicationCapabilities>> AllLabelApplications { get; }

        /// <summary>
        /// The applications that suit the current label info.
        /// </summary>
        EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>> AllowableApplications { get; }

        Lazy<ILabelApplication, ILabelApplicationCapabilities> CurrentLabelApplication { get; set; }

        /// <summary>
        /// The contact management view model shared by the address objects of the label.
        /// </summary>
        BaseViewModel CurrentManageContactViewModel { get; set; }

        EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>> GetApplicationsForPaper(IPaperInfo paperInfo);
    }
}
