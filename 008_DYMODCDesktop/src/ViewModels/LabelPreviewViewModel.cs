/*
 * Backs a label preview lightbox. The constructor stores a label and optional text, and each
 * setter raises a change notification. The close command publishes events for other listeners to
 * act on.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Events;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels;

[Storyboard("LabelPreview", "LabelPreview")]
public class LabelPreviewViewModel : BaseViewModelWithServices
{
    private ILabel<ILayoutManager> _label;

    public ILabel<ILayoutManager> Label
    {
        get => _label;
        set
        {
            _label = value;
            OnPropertyChanged("Label");
        }
    }


    private string _Text;

    public string Text
    {
        get => _Text;
        set
        {
            _Text = value;
            OnPropertyChanged("Text");
        }
    }

    private DelegateCommand _closeCommand;

    public System.Windows.Input.ICommand CloseCommand =>
        _closeCommand ?? (_closeCommand = new DelegateCommand(OnClose));

    /// <summary>
    /// Publishes the lightbox close event with this view model as its payload, and then a blur
    /// request carrying false, in that order.
    /// </summary>
    private void OnClose()
    {
        EventService.GetEvent<LightboxCloseEvent>().Publish(this);
        EventService.GetEvent<BlurRequestEvent>().Publish(new BlurRequestArgs(false));
    }

    /// <summary>
    /// Text defaults to null when the caller omits it.
    /// </summary>
    public LabelPreviewViewModel(ILabel<ILayoutManager> label, string text = null)
    {
        Label = label;
        Text = text;
    }
}
