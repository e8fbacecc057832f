/*
 * Exposes one line shape on the label for editing, and adds new lines of a chosen type. Each
 * change to the label runs inside an undo transaction, so it can be reversed as one step. Adding
 * is disabled while the label layout is locked.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class LineLabelObjectViewModel : BaseShapeViewModelViewModel<ILineObject>
    {
        #region AddLineCommand

        private DelegateCommand<ELineType> _addLineCommand;

        public ICommand AddLineCommand
        {
            get { return _addLineCommand ?? (_addLineCommand = new DelegateCommand<ELineType>(OnAddLine, CanAddLine)); }
        }

        /// <summary>
        /// Creates a new default line with the requested type instead of changing the current one.
        /// Nothing is added when the edited object is already on the label.
        /// </summary>
        private void OnAddLine(ELineType lineType)
        {
            // Only add the line label object if it's not already in the label object list
            if (!LabelObjectService.CurrentLabelObjects.Contains(LabelObject))
            {
                using (UndoService.CreateTransaction())
                {
                    ILineObject newLabelObject = DesktopPreferenceService.GetDefaultLabelObject<ILineObject>();
                    newLabelObject.LineType = lineType;
                    LabelService.AddLabelObject(newLabelObject);
                }
            }
        }

        /// <summary>
        /// The line type argument is ignored. Only the locked layout decides whether the command is
        /// available.
        /// </summary>
        private bool CanAddLine(ELineType lineType)
        {
            return !LabelService.LockedLayout;
        }

        #endregion

        #region Constructor

        public LineLabelObjectViewModel(ILineObject labelObject)
        {
            LabelObject = labelObject;
        }

        #endregion

        #region Specific Properties

        public ELineType LineType
        {
            get
            {
                return LabelObject.LineType;
            }
            set
            {
                // Assigning the current value does nothing, so a rebinding does not leave an empty
                // undo step.
                if (LabelObject.LineType == value)
                    return;

                using (UndoService.CreateTransaction())
                    LabelObject.LineType = value;
            }
        }

        #endregion
    }
}
