// Stand-in for the printer library's CommandStatus (callers only name it in a using alias).
namespace DYMO.PrinterCommands
{
    public enum CommandStatus
    {
    }
}
