// Stand-in for the label engine's label-object enums (see stubs/README.md).
using System;

namespace DYMO.LabelAPI
{
    /// <summary>Rotation of a label object. Callers name the same four angles three ways.</summary>
    public enum ERotation
    {
        Rotation0 = 0,
        Rotation90 = 90,
        Rotation180 = 180,
        Rotation270 = 270,
        RotNone = Rotation0, Rot90CW = Rotation90, Rot180 = Rotation180, Rot270CW = Rotation270,
        ROTATION_NONE = Rotation0, ROTATION_90 = Rotation90, ROTATION_180 = Rotation180, ROTATION_270 = Rotation270,
    }

    /// <summary>Horizontal alignment of text or of objects.</summary>
    public enum EHorizAlignment
    {
        Left,
        Center,
        Right,
        Justified,
        HorAlignLeft = Left, HorAlignCenter = Center, HorAlignRight = Right,
    }

    /// <summary>Vertical alignment of text or of objects.</summary>
    public enum EVertAlignment
    {
        Top,
        Middle,
        Bottom,
        Center = Middle, Left = Top,
        VertAlignTop = Top, VertAlignMiddle = Middle, VertAlignBottom = Bottom,
    }

    /// <summary>How text is fitted into its object.</summary>
    public enum ETextFitMode
    {
        /// <summary>The font size is kept.</summary>
        None,
        /// <summary>The font shrinks when the text does not fit.</summary>
        ShrinkToFit,
        /// <summary>The font grows or shrinks to fill the object.</summary>
        AlwaysFit,
        NoFit = None, Shrink = ShrinkToFit, Auto = AlwaysFit, AutoFit = AlwaysFit,
    }

    /// <summary>Text style flags.</summary>
    [Flags]
    public enum EFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
    }

    public enum EShapeType { Rectangular, RoundedRectangle, Ellipse }

    public enum ELineType { HorizontalLine, VerticalLine }

    public enum EDashPattern { Solid, Dash, Dot, DashDot, DashDotDot }

    /// <summary>How an image fills its object.</summary>
    public enum EScaleMode { ShrinkToFit, FullFit, None }
}
