using DYMO.CrossPlatform.Services.ServiceImplementations;

namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// A hint shown on its own, which the user can turn off.
    /// </summary>
    public class HintToken : BaseToken
    {
    }
}
