// Stand-in for the label engine's ERollSelection: the roll a twin-roll printer prints from.

namespace DYMO.LabelAPI.Public.Interfaces
{
    public enum ERollSelection
    {
        AutoSelect,
        Roll1,
        Roll2,
        Left,
        Right,
        Both,
        Auto_Left,
        Auto_Right,
        Manual_Left,
        Manual_Right,
        NoRoll,
        Unknown
    }
}
