/*
 * View-model contract for shape line styling: stroke width, dash pattern and a list of offered
 * widths.
 */
using System.Collections.Generic;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Interfaces
{
    public interface IBaseShapeViewModel
    {
        IEnumerable<float> DefaultWidthValues { get; }

        float StrokeWidth { get; set; }

        EDashPattern DashPattern { get; set; }
    }
}
