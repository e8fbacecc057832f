using DYMO.CrossPlatform.Services.ServiceImplementations;

namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// A help tip of a view, named as its texts are.
    /// </summary>
    public class HelpTipToken : BaseToken
    {
    }
}
