using DYMO.Controls.AllPlatforms.LabelEditing.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Controls.AllPlatforms.LabelEditing.ViewModels
{
    /// <summary>
    /// The label on the canvas: its rectangle in inches, at the origin.
    /// </summary>
    public class LabelFrameViewModel : BaseViewModel
    {
        public LabelFrameViewModel(ILabel<ILayoutManager> label)
        {
            Label = label;
            Rect = new DYMORect(new DYMOPoint(0, 0), label.LabelSize);
        }

        public ILabel<ILayoutManager> Label { get; }

        public DYMORect Rect { get; }

        public ILabelFrame Renderer { get; set; }
    }
}
