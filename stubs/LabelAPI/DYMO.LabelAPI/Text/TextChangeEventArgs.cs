// Stand-in for the label engine's change event arguments of text and label objects (see stubs/README.md).
using System;
using System.Collections.Generic;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>A change of a text span or of a font.</summary>
    public class TextSpanChangedEventArgs : EventArgs
    {
        public ETextSpanChange Change { get; }

        public TextSpanChangedEventArgs(ETextSpanChange change)
        {
            Change = change;
        }

        private const ETextSpanChange FONT_CHANGES = ETextSpanChange.ETextSpanChangeChangeFontName | ETextSpanChange.ETextSpanChangeChangeFontSize
            | ETextSpanChange.ETextSpanChangeChangeFontStyle | ETextSpanChange.ETextSpanChangeChangeFG | ETextSpanChange.ETextSpanChangeChangeBG;

        /// <summary>True when the change is one of the font's.</summary>
        public bool IsFontChanged => (Change & FONT_CHANGES) != 0;
    }

    /// <summary>A change of a formatted text: the span changes it is made of.</summary>
    public class DYMOFormattedTextChangedEventArgs : EventArgs
    {
        public List<TextSpanChangedEventArgs> ListOfInnerEventArgs { get; } = new List<TextSpanChangedEventArgs>();

        public DYMOFormattedTextChangedEventArgs(params TextSpanChangedEventArgs[] changes)
        {
            ListOfInnerEventArgs.AddRange(changes);
        }
    }

    /// <summary>A change of a label object's content: the property and, for text, the inner changes.</summary>
    public class LabelObjectContentChangedEventArgs : EventArgs
    {
        public ILabelObject LabelObject { get; }
        public string PropertyName { get; }
        public EventArgs InnerEventArgs { get; }

        public LabelObjectContentChangedEventArgs(ILabelObject labelObject, string propertyName, EventArgs innerEventArgs = null)
        {
            LabelObject = labelObject;
            PropertyName = propertyName;
            InnerEventArgs = innerEventArgs;
        }

        /// <summary>The span changes under the inner change, or a font change itself.</summary>
        public IEnumerable<EventArgs> ListOfInnerEventArgs => InnerEventArgs switch
        {
            DYMOFormattedTextChangedEventArgs f => f.ListOfInnerEventArgs,
            null => Array.Empty<EventArgs>(),
            _ => new[] { InnerEventArgs },
        };
    }
}
