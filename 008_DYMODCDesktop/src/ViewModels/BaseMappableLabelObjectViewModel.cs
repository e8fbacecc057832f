using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Services.Events;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
  /// <summary>
  /// Base ViewModel for LabelObjects that can be mapped to data source
  /// </summary>
  /// <typeparam name="T">LabelObject to which this is V</typeparam>
  public partial class BaseMappableLabelObjectViewModel<T> : BaseLabelObjectViewModel<T> where T : ILabelObject
  {
    /// <summary>
    /// List of columns in the current data table
    /// </summary>
    public IEnumerable<string> ColumnNames => this.DataService.CurrentDataTable == null 
      ? null 
      : this.DataService.CurrentDataTable.Columns.Select(p => p.ColumnName);

    /// <summary>
    /// Constructor
    /// </summary>
    public BaseMappableLabelObjectViewModel()
    {
      // Runs after the base constructor has already subscribed the base events.
      this.EventService.GetEvent<DataTableChangedEvent>().Subscribe(this.OnDataTableChanged);
    }

    private string _mappedColumn;

    /// <summary>
    /// Column currently selected for mapping
    /// </summary>
    public string MappedColumn
    {
      get { return _mappedColumn; }
      set
      {
        _mappedColumn = value;
        OnPropertyChanged(nameof(MappedColumn));

        // Runs after every assignment, even when the value is unchanged, and after the
        // notification.
        UpdateMapping();
      }
    }

    /// <summary>
    /// Attempt to map data to a LabelObject
    /// </summary>
    protected virtual void UpdateMapping(){}
    
    /// <summary>
    /// Update the list of columns on DataTable change
    /// </summary>
    /// <param name="dt">The updated DataTable</param>
    private void OnDataTableChanged(DataTable dt)
    {
      // ColumnNames is re-read from the current table, or is null when there is no table.
      OnPropertyChanged(nameof(ColumnNames));
    }
  }
}
