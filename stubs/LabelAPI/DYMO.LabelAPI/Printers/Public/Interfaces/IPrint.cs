// Stand-in for the label engine's IPrint: marks a printer communication that prints directly.
namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IPrint
    {
    }
}
