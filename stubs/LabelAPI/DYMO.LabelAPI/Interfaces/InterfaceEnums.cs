// Stand-in for the label engine's enums of its Interfaces namespace (see stubs/README.md).
namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>Sales region of papers.</summary>
    public enum EDYMO_Region
    {
        eRegionNone,
        eDYMO_Region_US,
        Edr_Europe,
        All = eRegionNone,
    }

    public enum ELabelOrientation { Portrait, Landscape, ePortrait = Portrait }

    /// <summary>The kind of printer a paper is for.</summary>
    public enum EPaperPlatform { LabelWriter, Tape, MailPersonalized, External }
}
