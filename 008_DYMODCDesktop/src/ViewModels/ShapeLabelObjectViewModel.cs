/*
 * Lets the user add a shape of a chosen type to the label. The shape is built from the stored
 * default shape object and added inside an undo transaction. The command is disabled while the
 * layout is locked.
 */
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels;

public class ShapeLabelObjectViewModel : BaseShapeViewModelViewModel<IShapeObject>
{
    public ShapeLabelObjectViewModel(IShapeObject labelObject) => LabelObject = labelObject;

    public IBaseShapeObject ViewModel
    {
        get;
        set;
    }

    private DelegateCommand<EShapeType> _addShapeCommand;

    public ICommand AddShapeCommand =>
        _addShapeCommand ?? (_addShapeCommand = new DelegateCommand<EShapeType>(OnAddShape, CanAddShape));

    private void OnAddShape(EShapeType shape)
    {
        // Adds a shape only when this view model's own object is not among the current label
        // objects; otherwise the command does nothing.
        if (!LabelObjectService.CurrentLabelObjects.Contains(LabelObject))
        {
            using (UndoService.CreateTransaction())
            {
                var shapeObject = DesktopPreferenceService.GetDefaultLabelObject<IShapeObject>();
                shapeObject.ShapeType = shape;
                LabelService.AddLabelObject(shapeObject);
            }
        }
    }

    private bool CanAddShape(EShapeType shape) => !LabelService.LockedLayout;
}
