// Stand-in for the label engine's PrintParameters: the settings of one print job.
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI
{
    public class PrintParameters
    {
        public int Copies { get; set; } = 1;

        public bool Collate { get; set; }

        public bool Mirror { get; set; }

        public ERollSelection RollSelection { get; set; }

        public bool UseChainMarks { get; set; }

        public EPrintQuality PrintQuality { get; set; }

        public EPrintDensity PrintDensity { get; set; }

        public bool IsDurable { get; set; }

        public bool EnableHighSpeedMode { get; set; }

        /// <summary>
        /// The label whose IUpdateAfterPrint objects advance after each printed label.
        /// </summary>
        public ILabel<ILayoutManager> LabelForUpdate { get; set; }
    }
}
