// Stand-in for the label engine's paper and consumable database, read from Data/LabelData.xml (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public;

namespace DYMO.LabelAPI.Public
{
    /// <summary>A printer family: the printers (driver names) that take the same papers.</summary>
    public class PrinterFamilyInfo
    {
        public string Name { get; set; }
        public EPaperPlatform Platform { get; set; }
        public IReadOnlyList<string> Printers { get; set; }
    }

    /// <summary>A label application and the kinds of paper it supports.</summary>
    public class LabelApplicationInfo
    {
        public string Name { get; set; }
        public bool SupportsDieCutPaper { get; set; }
        public bool SupportsContinuousPaper { get; set; }
    }

}

namespace DYMO.LabelAPI
{
    /// <summary>The printer families, label applications, papers and consumables of the label data file.</summary>
    public static class LabelData
    {
        private static readonly Lazy<Loaded> Data = new Lazy<Loaded>(Load);

        public static IReadOnlyList<PrinterFamilyInfo> PrinterFamilies => Data.Value.Families;
        public static IReadOnlyList<LabelApplicationInfo> LabelApplications => Data.Value.Applications;
        public static IReadOnlyList<PaperInfo> Papers => Data.Value.Papers;
        public static IReadOnlyList<LabelInfo> LabelInfos => Data.Value.Labels;

        /// <summary>The family names of a printer (by driver name).</summary>
        public static IEnumerable<string> FamiliesOfPrinter(string driverName) =>
            PrinterFamilies.Where(f => f.Printers.Contains(driverName)).Select(f => f.Name);

        public static IEnumerable<PaperInfo> PapersForPrinter(string driverName)
        {
            var families = FamiliesOfPrinter(driverName).ToList();
            return Papers.Where(p => p.PrinterFamilies.Any(families.Contains));
        }

        public static IEnumerable<LabelInfo> LabelInfosForPrinter(string driverName)
        {
            var papers = PapersForPrinter(driverName).ToList();
            return LabelInfos.Where(l => papers.Contains(l.PaperInfo));
        }

        public static LabelInfo FindBySKU(string sku) => LabelInfos.FirstOrDefault(l => l.SKU == sku);

        public static LabelInfo FindByName(string name) => LabelInfos.FirstOrDefault(l => l.Name == name) ?? LabelInfos.FirstOrDefault(l => l.PaperInfo.Name == name);

        #region Loading

        private sealed class Loaded
        {
            public List<PrinterFamilyInfo> Families = new List<PrinterFamilyInfo>();
            public List<LabelApplicationInfo> Applications = new List<LabelApplicationInfo>();
            public List<PaperInfo> Papers = new List<PaperInfo>();
            public List<LabelInfo> Labels = new List<LabelInfo>();
        }

        private static Loaded Load()
        {
            using var stream = typeof(LabelData).Assembly.GetManifestResourceStream("LabelData.xml");
            var root = XDocument.Load(stream).Root;
            var data = new Loaded();
            foreach (var f in root.Element("PrinterFamilies").Elements())
                data.Families.Add(new PrinterFamilyInfo { Name = Attr(f, "Name"), Platform = Enum.Parse<EPaperPlatform>(Attr(f, "Platform")), Printers = List(f, "Printers") });
            foreach (var a in root.Element("LabelApplications").Elements())
                data.Applications.Add(new LabelApplicationInfo { Name = Attr(a, "Name"), SupportsDieCutPaper = bool.Parse(Attr(a, "DieCut")), SupportsContinuousPaper = bool.Parse(Attr(a, "Continuous")) });
            foreach (var p in root.Element("Papers").Elements())
            {
                var paper = new PaperInfo
                {
                    Name = Attr(p, "Name"),
                    Width = Float(Attr(p, "Width")),
                    Height = Float(Attr(p, "Height")),
                    DefaultOrientation = Enum.Parse<ELabelOrientation>(Attr(p, "Orientation")),
                    IsContinuous = Attr(p, "Continuous") == "True",
                    Platform = Enum.Parse<EPaperPlatform>(Attr(p, "Platform") ?? nameof(EPaperPlatform.LabelWriter)),
                    PrinterFamilies = List(p, "Families"),
                    PrintableArea = Rect(Attr(p, "PrintableArea")),
                };
                data.Papers.Add(paper);
                foreach (var l in p.Elements("Label"))
                {
                    LabelInfo label = paper.IsContinuous ? new ContinuousLabelInfo() : new DieCutLabelInfo();
                    label.PaperInfo = paper;
                    label.SKU = Attr(l, "SKU");
                    label.Name = Attr(l, "Name");
                    label.LongName = Attr(l, "LongName");
                    label.Description = label.LongName;
                    label.Material = Attr(l, "Material") ?? "Paper";
                    label.Region = Enum.Parse<EDYMO_Region>(Attr(l, "Region"));
                    label.LabelApplications = List(l, "Applications");
                    label.IsDayOfTheWeek = Attr(l, "DayOfTheWeek") == "True";
                    if (Attr(l, "Background") is string back)
                        label.BackgroundColor = Color(back);
                    if (Attr(l, "Foreground") is string fore)
                        label.ForegroundColor = Color(fore);
                    data.Labels.Add(label);
                }
            }
            return data;
        }

        private static string Attr(XElement e, string name) => e.Attribute(name)?.Value;

        private static IReadOnlyList<string> List(XElement e, string name) => (Attr(e, name) ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);

        private static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        private static float[] Floats(string s) => s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Float).ToArray();

        private static DYMORect Rect(string s)
        {
            var v = Floats(s);
            return new DYMORect(v[0], v[1], v[2], v[3]);
        }

        private static DYMOColor Color(string s)
        {
            var v = Floats(s);
            return new DYMOColor(v[0], v[1], v[2]);
        }

        #endregion
    }
}
