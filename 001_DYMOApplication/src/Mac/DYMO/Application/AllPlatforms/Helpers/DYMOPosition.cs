namespace DYMO.Application.AllPlatforms.Helpers
{
    /// <summary>
    /// A place in formatted text: zero-based line, span of that line and character offset in the
    /// span. A span index equal to the line's span count is the end of the line.
    /// </summary>
    public class DYMOPosition
    {
        public DYMOPosition(int lineIndex, int spanIndex, int offset)
        {
            LineIndex = lineIndex;
            SpanIndex = spanIndex;
            Offset = offset;
        }

        public int LineIndex { get; }

        public int SpanIndex { get; }

        public int Offset { get; }
    }
}
