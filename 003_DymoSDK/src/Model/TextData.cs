using System.Collections.Generic;

namespace DymoSDK.Model
{
    /// <summary>
    /// New text for a label's first text object, one entry per line.
    /// </summary>
    public class TextData
    {
        public List<string> TextSpans { get; set; }
    }
}
