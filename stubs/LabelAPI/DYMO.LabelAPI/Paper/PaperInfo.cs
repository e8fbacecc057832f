// Stand-in for the label engine's paper and consumable descriptions (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>A paper size from the label data file. Width runs across the feed, Height along it (inches).</summary>
    public class PaperInfo : IPaperInfo
    {
        public string Name { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public EPaperPlatform Platform { get; set; }
        public ELabelOrientation DefaultOrientation { get; set; }
        public bool IsContinuous { get; set; }
        public IReadOnlyList<string> PrinterFamilies { get; set; } = Array.Empty<string>();
        /// <summary>Printable area in the default orientation (inches).</summary>
        public DYMORect PrintableArea { get; set; }

        public bool IsCompatibleWith(IPaperInfo other) => other != null && other.Width == Width && other.Height == Height && (other as PaperInfo)?.IsContinuous == IsContinuous;

        public object Clone() => MemberwiseClone();

        public override bool Equals(object obj) => obj is PaperInfo p && p.Name == Name;
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
        public override string ToString() => Name;
    }

    /// <summary>A consumable (SKU) of a paper, from the label data file.</summary>
    public class LabelInfo : ILabelInfo<IPaperInfo>, ILabelInfoUpdate
    {
        public IPaperInfo PaperInfo { get; set; }
        public string SKU { get; set; }
        public string Name { get; set; }
        public string LongName { get; set; }
        public string Description { get; set; }
        public string Material { get; set; } = "Paper";
        public DYMOColor ForegroundColor { get; set; } = DYMOColor.Black;
        public DYMOColor BackgroundColor { get; set; } = DYMOColor.White;
        public EDYMO_Region Region { get; set; } = EDYMO_Region.eRegionNone;
        public IReadOnlyList<string> LabelApplications { get; set; } = Array.Empty<string>();
        public string SearchTerms => string.Join(" ", SKU, Name, LongName);

        public bool IsCompatibleWith(ILabelInfo<IPaperInfo> other) => other != null && PaperInfo.IsCompatibleWith(other.PaperInfo);

        /// <summary>True for Day-of-the-Week storage labels.</summary>
        public bool IsDayOfTheWeek { get; set; }

        /// <summary>A null paper is ignored.</summary>
        public void SetPaperInfo(IPaperInfo paperInfo) => PaperInfo = paperInfo ?? PaperInfo;

        public object Clone() => MemberwiseClone();

        public override bool Equals(object obj) => obj is LabelInfo l && l.SKU == SKU && l.Name == Name;
        public override int GetHashCode() => SKU?.GetHashCode() ?? 0;
        public override string ToString() => Name;
    }

    /// <summary>A die-cut consumable.</summary>
    public class DieCutLabelInfo : LabelInfo, IDieCutLabelInfo { }

    /// <summary>A consumable of continuous paper or tape.</summary>
    public class ContinuousLabelInfo : LabelInfo, IContinuousLabelInfo
    {
        public float D1Width => PaperInfo.Width;
    }
}
