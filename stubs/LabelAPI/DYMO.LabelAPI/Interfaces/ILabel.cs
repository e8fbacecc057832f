// Stand-in for the label engine's label, layout-manager and paper interfaces (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>A label: its paper (label info), orientation and border, whatever its layout manager.</summary>
    public interface ILabel : ICloneable, ISupportsBorder, IDYMOXMLSerializable
    {
        /// <summary>Setting it moves the label onto another consumable.</summary>
        ILabelInfo<IPaperInfo> LabelInfo { get; set; }
        IPaperInfo PaperInfo { get; }
        ELabelOrientation Orientation { get; set; }
        /// <summary>Orientation of the paper as it leaves the printer.</summary>
        ELabelOrientation RollOrientation { get; }
        string Description { get; set; }
        /// <summary>Size of the label as designed (inches, after orientation).</summary>
        DYMOSize LabelSize { get; }
        /// <summary>Where objects may be put (inches).</summary>
        DYMORect PrintableArea { get; }
        event EventHandler LabelChanged;
    }

    /// <summary>A label with the layout manager holding its objects.</summary>
    public interface ILabel<out T> : ILabel where T : ILayoutManager
    {
        T LayoutManager { get; }
        /// <summary>The area the label's objects are laid in (inches).</summary>
        DYMORect LayoutBounds { get; }
        /// <summary>Readies the label for a print job and tells the print quality it needs.</summary>
        Task<EPrintQuality> PrepareForPrintingAsync();
    }

    /// <summary>Places and holds a label's objects.</summary>
    public interface ILayoutManager
    {
        IList<ILabelObject> LabelObjects { get; }
        /// <summary>The area objects are laid in (inches).</summary>
        DYMORect LayoutBounds { get; set; }
        /// <summary>Adds a new object of the kind, named and placed in the layout.</summary>
        T AddLabelObject<T>() where T : ILabelObject;
        void AddLabelObject(ILabelObject labelObject);
        void Remove(ILabelObject labelObject);
        void RemoveAll();
        void BringToFront(ILabelObject labelObject);
        void SendToBack(ILabelObject labelObject);
        void BringForwards(ILabelObject labelObject);
        void SendBackwards(ILabelObject labelObject);
        /// <summary>The rectangle holding all objects.</summary>
        DYMORect GetUsedRect();
        /// <summary>Refits text objects whose fit mode sizes the font to their box.</summary>
        void EnsureLayoutForTextContainer();
        event EventHandler LabelObjectsChanged;
    }

    /// <summary>A layout where objects are placed freely (die-cut labels).</summary>
    public interface IDynamicLayoutManager : ILayoutManager
    {
        void AlignLabelObjectsHorizontal(IEnumerable<ILabelObject> objects, EHorizAlignment alignment);
        void AlignLabelObjectsVertical(IEnumerable<ILabelObject> objects, EVertAlignment alignment);
        void AlignToLabelHorizontal(IEnumerable<ILabelObject> objects, EHorizAlignment alignment);
        void AlignToLabelVertical(IEnumerable<ILabelObject> objects, EVertAlignment alignment);
    }

    /// <summary>A dynamic layout whose label grows to hold its objects (continuous paper).</summary>
    public interface IGrowingDynamicLayoutManager : IDynamicLayoutManager
    {
        void GrowLayoutToContain(DYMORect rect);
    }

    /// <summary>A layout where objects follow one another along continuous tape.</summary>
    public interface IContinuousLayoutManager : ILayoutManager
    {
    }

    /// <summary>A layout that can move objects back into the label.</summary>
    public interface ISupportsLayoutCorrection
    {
        /// <summary>Moves objects that stick out back inside the layout.</summary>
        void CorrectLabelObjects();
    }

    /// <summary>A continuous label that may have a fixed length.</summary>
    public interface ISupportsFixedLength
    {
        bool HasFixedLength { get; set; }
        /// <summary>The fixed length, inches.</summary>
        float FixedLengthValue { get; set; }
    }

    /// <summary>A paper size: dimensions (inches) and the printers it is for.</summary>
    public interface IPaperInfo : ICloneable
    {
        string Name { get; }
        float Width { get; }
        float Height { get; }
        EPaperPlatform Platform { get; }
        ELabelOrientation DefaultOrientation { get; }
        /// <summary>Printer families (driver names) the paper fits.</summary>
        IReadOnlyList<string> PrinterFamilies { get; }
        /// <summary>Printable area inside the paper (inches).</summary>
        DYMORect PrintableArea { get; }
        /// <summary>True when both papers have the same size and kind, so a label fits either.</summary>
        bool IsCompatibleWith(IPaperInfo other);
    }

    /// <summary>A consumable (SKU) of a paper: name, colours, material and region.</summary>
    public interface ILabelInfo<out T> : ICloneable where T : IPaperInfo
    {
        T PaperInfo { get; }
        string SKU { get; }
        string Name { get; }
        string LongName { get; }
        string Description { get; }
        string Material { get; }
        DYMOColor ForegroundColor { get; }
        DYMOColor BackgroundColor { get; }
        EDYMO_Region Region { get; }
        /// <summary>Label applications this consumable is made for (empty: any).</summary>
        IReadOnlyList<string> LabelApplications { get; }
        /// <summary>Words a paper search matches.</summary>
        string SearchTerms { get; }
        /// <summary>True when the other consumable's paper is compatible with this one's.</summary>
        bool IsCompatibleWith(ILabelInfo<IPaperInfo> other);
    }

    /// <summary>A consumable whose paper can be replaced by the same paper of another printer.</summary>
    public interface ILabelInfoUpdate
    {
        void SetPaperInfo(IPaperInfo paperInfo);
    }

    /// <summary>A consumable of continuous paper (tape).</summary>
    public interface IContinuousLabelInfo : ILabelInfo<IPaperInfo>
    {
        /// <summary>Width of the paper across the feed (inches).</summary>
        float D1Width { get; }
    }

    /// <summary>A consumable of die-cut labels.</summary>
    public interface IDieCutLabelInfo : ILabelInfo<IPaperInfo>
    {
    }

    /// <summary>Tells the user's sales region.</summary>
    public interface IRegionHelper
    {
        EDYMO_Region Region { get; }
        /// <summary>The two-letter country name of the region.</summary>
        string GeoName { get; }
    }
}
