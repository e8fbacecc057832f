namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// A help tip and its place among the tips of its view.
    /// </summary>
    public class HelpTipBundle
    {
        public HelpTipBundle(HelpTipToken helpTipToken, int tipIndex, int tipCount)
        {
            HelpTipToken = helpTipToken;
            TipIndex = tipIndex;
            TipCount = tipCount;
        }

        public HelpTipToken HelpTipToken { get; }

        public int TipIndex { get; }

        public int TipCount { get; }
    }
}
