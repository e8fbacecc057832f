/*
 * Exposes the stroke width and dash pattern of a shape label object for editing. Each setter
 * writes inside an undo transaction and skips the write when the value would not change.
 */
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System.Collections.Generic;

namespace DYMO.DCDesktop.ViewModels
{
    ///ViewModel for all BaseShapeObject label objects - Ellipses, Lines, Rectangles.
    public class BaseShapeViewModelViewModel<T> : BaseLabelObjectViewModel<T>, IBaseShapeViewModel
    where T : class, IBaseShapeObject
    {
        public float StrokeWidth
        {
            get => LabelObject.StrokeWidth;
            set
            {
                // Widths within 0.01 of the current one count as unchanged, so setting 3.004 over
                // 3 opens no undo transaction and changes nothing.
                if (System.Math.Abs(LabelObject.StrokeWidth - value) < 0.01) return;

                // Disposing the transaction at the end of the using block completes the undoable
                // step that wraps the single assignment.
                using (UndoService.CreateTransaction())
                {
                    LabelObject.StrokeWidth = value;
                }
            }
        }

        public EDashPattern DashPattern
        {
            get => LabelObject.DashPattern;
            set
            {
                if (LabelObject.DashPattern == value) return;

                using (UndoService.CreateTransaction())
                {
                    LabelObject.DashPattern = value;
                }
            }
        }

        /// <summary>
        /// These are only preset choices; the StrokeWidth setter accepts any float.
        /// </summary>
        public IEnumerable<float> DefaultWidthValues { get; } = new List<float> { 1, 3, 5, 7 };
    }
}
