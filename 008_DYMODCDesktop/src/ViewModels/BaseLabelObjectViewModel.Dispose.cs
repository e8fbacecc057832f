namespace DYMO.DCDesktop.ViewModels
{
  public abstract partial class BaseLabelObjectViewModel<T>
  {
    /// <summary>
    /// Drops the event subscriptions and the proxy changers; Resume subscribes again.
    /// </summary>
    public void Dispose()
    {
      this.UnSubscribeToEvents();
    }
  }
}
