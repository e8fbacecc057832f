using System.Collections.Generic;
using System.Linq;
using DYMO.Application.AllPlatforms.Enums;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// A view and its help tips, in the order they are shown.
    /// </summary>
    public class ViewTokens
    {
        public ViewTokens(string viewName, List<string> helpTipNames)
        {
            ViewToken = new ViewToken { Name = viewName };
            HelpTipTokens = helpTipNames.Select(name => new HelpTipToken { Name = name }).ToList();
        }

        public ViewToken ViewToken { get; }

        public List<HelpTipToken> HelpTipTokens { get; }
    }
}
