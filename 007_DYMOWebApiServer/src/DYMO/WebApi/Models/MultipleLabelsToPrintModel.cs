using System.Collections.Generic;

namespace DYMO.WebApi.Models
{
    /// <summary>
    /// Labels printed as one job, with the printer, copies and roll of the first.
    /// </summary>
    public class MultipleLabelsToPrintModel
    {
        public List<LabelToPrintModel> labelsList { get; set; }
    }
}
