using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Services.Events;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
  /// <summary>
  /// Adds data column mapping; ColumnNames is null when no data table is loaded.
  /// </summary>
  public partial class BaseMappableLabelObjectViewModel<T> : BaseLabelObjectViewModel<T> where T : ILabelObject
  {
    /* Built once, from BaseMappableLabelObjectViewModel.cs: this file's copy of the members below is left out.
    public IEnumerable<string> ColumnNames
    {
      get
      {
        return this.DataService.CurrentDataTable?.Columns.Select(p => p.ColumnName);
      }
    }

    private string _mappedColumn;

    public string MappedColumn
    {
      get { return this._mappedColumn; }
      set
      {
        this._mappedColumn = value;
        this.OnPropertyChanged();
        // Raised on every assignment, even when the value is unchanged.
        this.UpdateMapping();
      }
    }

    public BaseMappableLabelObjectViewModel()
    {
      // This subscription has no ticket, so UnSubscribeToEvents does not remove it.
      EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
    }

    protected virtual void UpdateMapping()
    {

    }

    private void OnDataTableChanged(LabelAPI.DataTable dt)
    {
      this.OnPropertyChanged(nameof(this.ColumnNames));
    }
    */
  }
}
