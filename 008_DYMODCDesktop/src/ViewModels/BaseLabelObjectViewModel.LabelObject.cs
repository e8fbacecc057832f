using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Wrappers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
  /// <summary>
  /// Base for label object panels; subscribes to unit, label and consumable events on construction
  /// and drops them on UnSubscribeToEvents.
  /// </summary>
  public abstract partial class BaseLabelObjectViewModel<T> : BaseViewModelWithServices, IDisposable, ILabelObjectViewModel<T>, ISuspendable where T : ILabelObject
  {
    /* Built once, from BaseLabelObjectViewModel.cs: the members up to LabelObject are left out here.
    private T _labelObject;
    private LabelObjectProxyPropertyChanger<T> _labelObjectProxyPropertyChanger;
    private DefaultLabelObjectProxyPropertyChanger<T> _defaultlabelObjectProxyPropertyChanger;

    private object MeasureUnitChangedTicket { get; set; }

    private object CurrentLabelChangedTicket { get; set; }

    private object CurrentConsumableChangedTicket { get; set; }

    public BaseLabelObjectViewModel()
    {
      // This virtual call runs before derived constructors, so a derived override runs before the
      // derived fields are set.
      this.SubscribeToEvents();
    }

    */
    public virtual T LabelObject
    {
      get { return this._labelObject; }
      set
      {
        // The object's changes reach OnLabelObjectPropertyChanged while it is this view model's.
        if (this._labelObject != null)
          this._labelObject.PropertyChanged -= this.OnLabelObjectPropertyChanged;
        this._labelObject = value;
        if (value != null)
          value.PropertyChanged += this.OnLabelObjectPropertyChanged;
        this.OnPropertyChanged();
        // Derived classes recompute values here, so this must follow assigning the field.
        this.OnLabelObjectChanged();
      }
    }
    /* Built once, from BaseLabelObjectViewModel.cs: the members below are left out here.

    public ILabel<ILayoutManager> CurrentLabel
    {
      get { return this.LabelService.CurrentLabel; }
    }

    public bool IsCurrentLabelLinearLayout
    {
      get { return this.CurrentLabel is not null && this.CurrentLabel.LayoutManager is IContinuousLayoutManager; }
    }

    /// <summary>
    /// This usage of a property to a wrapper may be debatable but it will do for now
    /// </summary>
    private LabelObjectProxyPropertyChanger<T> LabelObjectProxyPropertyChanger
    {
      get
      {
        if (this._labelObjectProxyPropertyChanger == null)
        {
          this._labelObjectProxyPropertyChanger = new LabelObjectProxyPropertyChanger<T>();
        }

        return this._labelObjectProxyPropertyChanger;
      }
      set
      {
        this._labelObjectProxyPropertyChanger?.Dispose();
        this._labelObjectProxyPropertyChanger = value;
      }
    }

    /// <summary>
    /// Like the wrapper for the label object proxy but this one only serves as a way to track the default object properties
    /// when there is no selection.
    /// </summary>
    private DefaultLabelObjectProxyPropertyChanger<T> DefaultlabelObjectProxyPropertyChanger
    {
      get
      {
        if (this._defaultlabelObjectProxyPropertyChanger == null)
        {
          this._defaultlabelObjectProxyPropertyChanger = new DefaultLabelObjectProxyPropertyChanger<T>();
        }

        return this._defaultlabelObjectProxyPropertyChanger;
      }
      set
      {
        this._defaultlabelObjectProxyPropertyChanger?.Dispose();
        this._defaultlabelObjectProxyPropertyChanger = value;
      }
    }

    /// <summary>
    /// This takes the first from a list of selection as the proxy and all of them as referencing objects
    /// </summary>
    public void SetLabelObjectFromService(List<ILabelObject> selected)
    {
      // The first selected object becomes the proxy and an empty list throws; with more than one
      // selected, all of them, the first included, become shadow objects.
      this.LabelObject = (T)selected.First();
      this.LabelObjectProxyPropertyChanger.ProxyObject = this.LabelObject;
      this.LabelObjectProxyPropertyChanger.ShadowObjects.Clear();
      if (selected.Count <= 1)
        return;

      this.LabelObjectProxyPropertyChanger.ShadowObjects.AddRange(selected.Cast<T>());
    }

    /// <summary>
    /// This is used to reset the selected label object to the default.
    /// </summary>
    public void ResetLabelObjectToDefault()
    {
      // Setting null disposes the current proxy changer, and a new one is created on next access.
      this.LabelObjectProxyPropertyChanger = null;
      this.LabelObject = DesktopPreferenceService.GetDefaultLabelObject<T>();
    }

    public EMeasurementType MeasureUnits
    {
      get { return this.DesktopPreferenceService.CurrentMeasurementType; }
    }

    protected virtual void OnLabelObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    { }

    /// <summary>
    /// When the LabelObject is changed, this is called, you can override this to do stuff.
    /// </summary>
    protected virtual void OnLabelObjectChanged()
    { }

    protected void PropertyChangedCaller(INotifyPropertyChanged target, string propertyName)
    {
      if (target == null)
        return;

      MethodInfo method = null;
      var typeInfo = target.GetType().GetTypeInfo();
      var i = 0;
      // Walks up the base types until a declared OnPropertyChanged is found, giving up after 100
      // levels.
      while (method == null && i < 100)
      {
        i++;
        method = typeInfo.GetDeclaredMethod("OnPropertyChanged");
        typeInfo = typeInfo.BaseType.GetTypeInfo();
      }

      if (method != null)
      {
        var propInfo = target.GetType().GetRuntimeProperty(propertyName);

        // Passing propInfo.Name raises the event under the property's declared name; a name that
        // is not found leaves propInfo null and throws.
        method.Invoke(target, new object[] { propInfo.Name });
      }
    }

    protected void PropertyChangedCaller(INotifyPropertyChanged target)
    {
      if (target == null)
        return;

      MethodInfo method = null;
      var typeInfo = target.GetType().GetTypeInfo();
      var i = 0;
      while (method == null && i < 100)
      {
        i++;
        method = typeInfo.GetDeclaredMethod("OnPropertyChanged");
        typeInfo = typeInfo.BaseType.GetTypeInfo();
      }

      // Raises the change for every public property, and recurses into property values that
      // themselves notify changes.
      foreach (var propInfo in target.GetType().GetRuntimeProperties().Where(p => p.GetMethod.IsPublic))
      {
        method.Invoke(target, new object[] { propInfo.Name });
        if (propInfo.PropertyType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(INotifyPropertyChanged)))
        {
          this.PropertyChangedCaller((INotifyPropertyChanged)propInfo.GetValue(target));
        }
      }
    }

    protected virtual void SubscribeToEvents()
    {
      // Each ticket is checked for null so that Resume after a Suspend does not subscribe twice.
      if (this.MeasureUnitChangedTicket == null)
        this.MeasureUnitChangedTicket = EventService.GetEvent<UnitOfMeasurementChangedEvent>().Subscribe(this.OnMeasureUnitChanged, EventService.EDYMOEventType.UiThread);

      if (this.CurrentLabelChangedTicket == null)
        this.CurrentLabelChangedTicket = EventService.GetEvent<CurrentLabelChangedEvent>().Subscribe(this.OnLabelChanged);

      if (this.CurrentConsumableChangedTicket == null)
        this.CurrentConsumableChangedTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(this.OnConsumableChanged);
    }

    protected virtual void UnSubscribeToEvents()
    {
      if (this.MeasureUnitChangedTicket != null)
      {
        EventService.GetEvent<UnitOfMeasurementChangedEvent>().Unsubscribe(this.MeasureUnitChangedTicket);
        this.MeasureUnitChangedTicket = null;
      }

      if (this.CurrentLabelChangedTicket != null)
      {
        EventService.GetEvent<CurrentLabelChangedEvent>().Unsubscribe(this.CurrentLabelChangedTicket);
        this.CurrentLabelChangedTicket = null;
      }

      if (this.CurrentConsumableChangedTicket != null)
      {
        EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(this.CurrentConsumableChangedTicket);
        this.CurrentConsumableChangedTicket = null;
      }

      // Setting these to null disposes the proxy changers.
      this.LabelObjectProxyPropertyChanger = null;
      this.DefaultlabelObjectProxyPropertyChanger = null;
    }

    private void OnMeasureUnitChanged(EMeasurementType obj)
    {
      OnPropertyChanged(nameof(this.MeasureUnits));
    }

    private void OnLabelChanged(ILabel<ILayoutManager> label)
    {
      OnPropertyChanged(nameof(this.CurrentLabel));
      OnPropertyChanged(nameof(this.IsCurrentLabelLinearLayout));
    }

    protected virtual void OnConsumableChanged(ILabelInfo<IPaperInfo> consumable)
    { }

    public void Resume()
    {
      this.SubscribeToEvents();
    }

    public void Suspend()
    {
      // Suspend goes through Dispose; Resume subscribes again.
      this.Dispose();
    }
    */
  }
}
