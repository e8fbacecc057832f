// Stand-in for the printer library's namespaces DYMO.PrinterCommands.Exceptions and DYMO.PrinterCommands.Printers, which callers import but take nothing from; a namespace needs a type to exist in an assembly.
namespace DYMO.PrinterCommands.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace DYMO.PrinterCommands.Printers
{
    internal static class NamespaceMarker
    {
    }
}
