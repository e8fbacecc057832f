/*
 * Maps a text object to a data column. Picking a column appends a mapping span to the first text
 * line. The column list follows the current data table through a subscription made in the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Services.Events;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels;

public class TextLabelObjectViewModel : BaseTextLabelObjectViewModel<ITextObject>, IMappableObject
{
    public TextLabelObjectViewModel(ITextObject labelObject)
    {
        LabelObject = labelObject;

        EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
    }

    public void UpdateMapping()
    {
        if (!string.IsNullOrEmpty(MappedColumn))
        {
            // The new span copies the font information and fit mode of the first span on the first
            // line, so it is formatted like the existing text.
            var firstLine = LabelObject.FormattedText.FirstLineTextSpans;
            var span = new DataMappingTextSpan(MappedColumn, firstLine.FirstSpan.FontInformation,
                firstLine.FirstSpan.FitMode);
            firstLine.TextSpans.Add(span);
        }
    }

    /// <summary>
    /// Null when no data table is current.
    /// </summary>
    public IEnumerable<string> ColumnNames => DataService.CurrentDataTable?.Columns.Select(p => p.ColumnName);

    private string _mappedColumn;

    public string MappedColumn
    {
        get => _mappedColumn;
        set
        {
            _mappedColumn = value;
            OnPropertyChanged("MappedColumn");
            UpdateMapping();
        }
    }

    private void OnDataTableChanged(DataTable dt)
    {
        OnPropertyChanged("ColumnNames");
    }
}
