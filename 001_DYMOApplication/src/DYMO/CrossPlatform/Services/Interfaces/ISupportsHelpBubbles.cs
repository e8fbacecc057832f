using DYMO.CrossPlatform.Services.ServiceImplementations;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// A view model whose view shows help tips.
    /// </summary>
    public interface ISupportsHelpBubbles
    {
        ViewTokens ViewTokens { get; }
    }
}
