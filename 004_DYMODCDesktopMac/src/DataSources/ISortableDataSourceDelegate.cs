/*
 * Receives a sort request naming a column and its direction.
 */
namespace DYMO.DCDesktop.Mac.DataSources
{
    public interface ISortableDataSourceDelegate
    {
        void Sort(string column, bool ascending);
    }
}
