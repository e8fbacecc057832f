/*
 * Supplies the shared plumbing for view models that edit one label object of type T. The
 * constructor subscribes to measurement unit, current label and consumable changes, and Resume
 * subscribes again. Each subscription is guarded by its ticket, so a live one is not duplicated.
 * UnSubscribeToEvents releases these subscriptions and disposes both proxy property changers.
 * SetLabelObjectFromService binds a selection by making its first item the proxy object and, for
 * several items, listing them as shadow objects. Two reflection helpers raise property-changed
 * notifications on another view model, either for one named property or for every public property,
 * recursing into nested notifiers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Wrappers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
  /// <summary>
  /// Base class for ViewModels corresponding to specific LabelObject types
  /// </summary>
  /// <typeparam name="T">LabelObject type</typeparam>
  public abstract partial class BaseLabelObjectViewModel<T> : BaseViewModelWithServices, IDisposable, ILabelObjectViewModel<T>, ISuspendable
    where T : ILabelObject
  {
    private T _labelObject;
    /// <summary>
    /// Both changers are created on first use and disposed by their setters when replaced or set to
    /// null.
    /// </summary>
    private LabelObjectProxyPropertyChanger<T> _labelObjectProxyPropertyChanger;
    private DefaultLabelObjectProxyPropertyChanger<T> _defaultlabelObjectProxyPropertyChanger;

    /// <summary>
    /// SubscribeToEvents is virtual, so a derived override runs here, before the derived
    /// constructor body and its field assignments.
    /// </summary>
    public BaseLabelObjectViewModel()
    {
      this.SubscribeToEvents();
    }

    /* Built once, from BaseLabelObjectViewModel.LabelObject.cs (its setter also notifies and calls OnLabelObjectChanged): this copy is left out.
    /// <summary>
    /// The LabelObject referenced by this viewmodel
    /// </summary>
    public virtual T LabelObject
    {
      get { return _labelObject; }
      set { _labelObject = value; }
    }
    */

    public ILabel<ILayoutManager> CurrentLabel => LabelService.CurrentLabel;

    /// <summary>
    /// False when there is no current label, because a null LayoutManager fails the type test.
    /// </summary>
    public bool IsCurrentLabelLinearLayout => CurrentLabel?.LayoutManager is IContinuousLayoutManager;

    /// <summary>
    /// Assigning null disposes the current changer, and the next read then builds a new, empty one.
    /// </summary>
    private LabelObjectProxyPropertyChanger<T> LabelObjectProxyPropertyChanger
    {
      get
      {
        _labelObjectProxyPropertyChanger ??= new LabelObjectProxyPropertyChanger<T>();

        return _labelObjectProxyPropertyChanger;
      }
      set
      {
        _labelObjectProxyPropertyChanger?.Dispose();

        _labelObjectProxyPropertyChanger = value;
      }
    }

    private DefaultLabelObjectProxyPropertyChanger<T> DefaultlabelObjectProxyPropertyChanger
    {
      get
      {
        _defaultlabelObjectProxyPropertyChanger ??= new DefaultLabelObjectProxyPropertyChanger<T>();

        return _defaultlabelObjectProxyPropertyChanger;
      }
      set
      {
        _defaultlabelObjectProxyPropertyChanger?.Dispose();

        _defaultlabelObjectProxyPropertyChanger = value;
       }
    }

    /// <summary>
    /// Example: three selected objects make item 0 the proxy and put all three, item 0 included,
    /// into ShadowObjects, while a single selection leaves the shadow list empty. First throws on
    /// an empty list, and the casts throw if an item is not a T.
    /// </summary>
    public void SetLabelObjectFromService(System.Collections.Generic.List<ILabelObject> selected)
    {
      LabelObject = (T)selected.First();

      LabelObjectProxyPropertyChanger.ProxyObject = LabelObject;
      // The shadow list is cleared on every call, so objects from the previous selection are not
      // carried into this one.
      LabelObjectProxyPropertyChanger.ShadowObjects.Clear();

      if (selected.Count <= 1)
        return;

      LabelObjectProxyPropertyChanger.ShadowObjects.AddRange(selected.Cast<T>());
    }

    /// <summary>
    /// The changer is disposed first, releasing the old selection's proxy and shadows before the
    /// default object from preferences replaces LabelObject.
    /// </summary>
    public void ResetLabelObjectToDefault()
    {
      LabelObjectProxyPropertyChanger = null;
      
      LabelObject = this.DesktopPreferenceService.GetDefaultLabelObject<T>();
    }

    /// <summary>
    /// Current metric type
    /// </summary>
    public EMeasurementType MeasureUnits
    {
      // Read live from DesktopPreferenceService, while OnMeasureUnitChanged only re-raises the
      // notification.
      get { return this.DesktopPreferenceService.CurrentMeasurementType; }
    }

    /// <summary>
    /// If overridden, controls what events cause propagation from LabelObject to ViewModel
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="e">Event arguments containing information about event</param>
    protected virtual void OnLabelObjectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Property on this ViewModel changed
    /// </summary>
    protected virtual void OnLabelObjectChanged()
    { }

    /// <summary>
    /// Invoke OnPropertyChanged of a target ViewModel
    /// </summary>
    /// <param name="target">The target to receive the notificaiton</param>
    /// <param name="propertyName">The name of the property that changed</param>
    protected void PropertyChangedCaller(INotifyPropertyChanged target, string propertyName)
    {
      // Walks up to 100 types, starting at the target's own, for a method declared as
      // OnPropertyChanged, public or not. It then invokes that method with the name of the
      // target's runtime property, so propertyName must match a property of the target type.
      if (target == null) return;

      MethodInfo method = null;
      var typeInfo = target.GetType().GetTypeInfo();
      int maxDepth = 100;
      while (method == null && maxDepth-- > 0)
      {
        method = typeInfo.GetDeclaredMethod("OnPropertyChanged");
        typeInfo = typeInfo.BaseType.GetTypeInfo();
      }

      if (method != null)
      {
        PropertyInfo pChanged = target.GetType().GetRuntimeProperty(propertyName);
        method.Invoke(target, new object[] { pChanged.Name });
      }
    }

    /// <summary>
    /// Invoke OnPropertiesChanged for all public properties on the target ViewModel
    /// </summary>
    /// <param name="target">The target to receive the notificaiton</param>
    protected void PropertyChangedCaller(INotifyPropertyChanged target)
    {
      // Notifies every property with a public getter, inherited ones included. It recurses into
      // any property whose declared type implements INotifyPropertyChanged, so nested view models
      // refresh too, and a null nested value stops at the null check.
      if (target == null) return;

      MethodInfo method = null;
      var typeInfo = target.GetType().GetTypeInfo();
      int maxDepth = 100;
      while (method == null && maxDepth-- > 0)
      {
        method = typeInfo.GetDeclaredMethod("OnPropertyChanged");
        typeInfo = typeInfo.BaseType.GetTypeInfo();
      }

      var baseProperties = target.GetType().GetRuntimeProperties().Where(p => p.GetMethod.IsPublic);
      foreach (PropertyInfo changedProperty in baseProperties)
      {
        method.Invoke(target, new object[] { changedProperty.Name });

        if (changedProperty.PropertyType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(INotifyPropertyChanged)))
          PropertyChangedCaller((INotifyPropertyChanged)changedProperty.GetValue(target));
      }
    }

    #region Events Handling

    /// <summary>
    /// Tickets are non-null only while subscribed, and SubscribeToEvents tests them so that calls
    /// from both the constructor and Resume add each subscription once.
    /// </summary>
    private object MeasureUnitChangedTicket { get; set; }

    private object CurrentLabelChangedTicket { get; set; }
    private object CurrentConsumableChangedTicket { get; set; }

    /// <summary>
    /// Subscribe to events
    /// </summary>
    protected virtual void SubscribeToEvents()
    {
      // Unlike the other two, the measurement unit handler is subscribed with the BackgroundThread
      // event type.
      if (MeasureUnitChangedTicket == null)
        MeasureUnitChangedTicket = EventService.GetEvent<UnitOfMeasurementChangedEvent>().Subscribe(this.OnMeasureUnitChanged, DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.BackgroundThread);

      if (CurrentLabelChangedTicket == null)
        CurrentLabelChangedTicket = EventService.GetEvent<CurrentLabelChangedEvent>().Subscribe(this.OnLabelChanged);

      if (CurrentConsumableChangedTicket == null)
        CurrentConsumableChangedTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(this.OnConsumableChanged);
    }

    /// <summary>
    /// Release events
    /// </summary>
    protected virtual void UnSubscribeToEvents()
    {
      if (MeasureUnitChangedTicket != null)
      {
        EventService.GetEvent<UnitOfMeasurementChangedEvent>().Unsubscribe(MeasureUnitChangedTicket);
        MeasureUnitChangedTicket = null;
      }

      if (CurrentLabelChangedTicket != null)
      {
        EventService.GetEvent<CurrentLabelChangedEvent>().Unsubscribe(CurrentLabelChangedTicket);
        CurrentLabelChangedTicket = null;
      }

      if (CurrentConsumableChangedTicket != null)
      {
        EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(CurrentConsumableChangedTicket);
        CurrentConsumableChangedTicket = null;
      }

      // Setting both changers to null disposes them, so a later read creates fresh ones.
      this.LabelObjectProxyPropertyChanger = null;
      this.DefaultlabelObjectProxyPropertyChanger = null;
   }

    private void OnMeasureUnitChanged(EMeasurementType obj)
    {
      this.OnPropertyChanged(nameof(MeasureUnits));
    }

    /// <summary>
    /// IsCurrentLabelLinearLayout is derived from CurrentLabel, so both are notified.
    /// </summary>
    private void OnLabelChanged(ILabel<ILayoutManager> label)
    {
      this.OnPropertyChanged(nameof(CurrentLabel));
      this.OnPropertyChanged(nameof(IsCurrentLabelLinearLayout));
    }

    /// <summary>
    /// Empty hook that derived classes override to react to a consumable change.
    /// </summary>
    protected virtual void OnConsumableChanged(ILabelInfo<IPaperInfo> consumable)
    {
    }
    #endregion
    #region ISuspendable Members

    /// <summary>
    /// Re-subscribes; any base ticket that is still set is skipped, so only released subscriptions
    /// are renewed.
    /// </summary>
    public void Resume()
    {
      this.SubscribeToEvents();
    }

    public void Suspend()
    {
      this.Dispose();
    }

    #endregion
  }
}
