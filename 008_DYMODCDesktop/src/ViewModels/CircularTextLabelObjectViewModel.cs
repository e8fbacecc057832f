/*
 * Exposes a circular text object's content as a plain string. Setting it replaces the formatted
 * text inside one undo transaction and then notifies the view.
 */
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class CircularTextLabelObjectViewModel : BaseLabelObjectViewModel<ICircularTextObject>
    {
        public string Text
        {
            // Reads the formatted text flattened to a string.
            get => LabelObject.FormattedText.ToString();
            set
            {
                using (UndoService.CreateTransaction())
                {
                    LabelObject.FormattedText.SetString(value);
                }
                OnPropertyChanged(nameof(Text));
            }
        }

        public CircularTextLabelObjectViewModel(ICircularTextObject labelObject)
        {
            LabelObject = labelObject;
        }
    }
}
