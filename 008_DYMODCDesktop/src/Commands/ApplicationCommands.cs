/*
 * Holds one shared set of editing commands for the label designer, covering undo and redo, delete,
 * alignment, layering, clipboard, print, adding objects, adding a network printer and help. Each
 * service is looked up through ServiceLocator the first time its property is read and then kept in
 * a field. Each command is built the first time its property is read, pairing an action with a
 * can-execute check. Those checks read the current selection
 * (LabelObjectService.CurrentLabelObjects), the current label's layout manager and
 * LabelService.LockedLayout. Most editing actions run inside an undo transaction so that the whole
 * change is undone as one step. Cut is built from Copy followed by Delete, so both share the same
 * selection state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.Commands
{
    /// <summary>
    /// Reached only through Instance; the views bind to its ICommand properties, and the enabled
    /// state of each command comes from its paired Can... method.
    /// </summary>
    public class ApplicationCommands
    {
        //properties
        private static ApplicationCommands _instance;
        /// <summary>
        /// Service caches; each stays null until its property is first read and is then reused for
        /// the lifetime of the singleton.
        /// </summary>
        private IUndoService _undoService;
        private IHelpService _helpService;
        private IConsumableService _consumableService;
        private ILabelObjectService _labelObjectService;
        private ILabelService _labelService;
        private IDesktopClipboardService _clipboardService;
        private IDYMOEventService _eventService;
        private IDesktopPreferenceService _desktopPrefService;
        private IPrinterService _printerService;
        private IDesktopUserInteractionService _userInteractionService;

        /// <summary>
        /// Command caches; each is created on the first read of its public property so that every
        /// binding to a command gets the same object.
        /// </summary>
        private DelegateCommand _undoCommand;
        private DelegateCommand _redoCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _alignObjectsLeftCommand;
        private DelegateCommand _alignObjectsCenterCommand;
        private DelegateCommand _alignObjectsRightCommand;
        private DelegateCommand _alignObjectsTopCommand;
        private DelegateCommand _alignObjectsMiddleCommand;
        private DelegateCommand _alignObjectsBottomCommand;
        private DelegateCommand _alignLabelLeftCommand;
        private DelegateCommand _alignLabelCenterCommand;
        private DelegateCommand _alignLabelRightCommand;
        private DelegateCommand _alignLabelTopCommand;
        private DelegateCommand _alignLabelMiddleCommand;
        private DelegateCommand _alignLabelBottomCommand;
        private DelegateCommand _bringForwardCommand;
        private DelegateCommand _bringToFrontCommand;
        private DelegateCommand _sendBackwardCommand;
        private DelegateCommand _sendToBackCommand;
        private DelegateCommand _cutCommand;
        private DelegateCommand _copyCommand;
        private DelegateCommand _pasteCommand;
        private DelegateCommand _printCommand;
        private DelegateCommand<Type> _addLabelObjectCommand;
        private DelegateCommand _addNetworkPrinterCommand;
        private DelegateCommand _showDesignLabelHelpCommand;
        private DelegateCommand _showNewLabelHelpCommand;

        /// <summary>
        /// Private so that the only way to obtain an instance is the Instance property.
        /// </summary>
        private ApplicationCommands()
        {
        }

        //get
        public static ApplicationCommands Instance
        {
            // Builds the instance on the first read, and every later read returns that same
            // object.
            get { return _instance ?? (_instance = new ApplicationCommands()); }
        }

        private IUndoService UndoService
        {
            get
            {
                if (_undoService == null)
                {
                    // Resolved once and cached; if the lookup yields null, the null check above
                    // makes the next read try the lookup again.
                    _undoService = ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value;
                }
                return _undoService;
            }
        }

        protected IHelpService HelpService
        {
            get
            {
                if (_helpService == null)
                {
                    _helpService = ServiceLocator.Instance.CreateServiceFromInterface<IHelpService>().Value;
                }
                return _helpService;
            }
        }

        protected IConsumableService ConsumableService
        {
            get
            {
                if (_consumableService == null)
                {
                    _consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;
                }
                return _consumableService;
            }
        }

        protected ILabelObjectService LabelObjectService
        {
            get
            {
                if (_labelObjectService == null)
                {
                    _labelObjectService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value;
                }
                return _labelObjectService;
            }
        }

        protected ILabelService LabelService
        {
            get
            {
                if (_labelService == null)
                {
                    _labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
                }
                return _labelService;
            }
        }

        protected IDesktopClipboardService ClipboardService
        {
            get
            {
                if (_clipboardService == null)
                {
                    _clipboardService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopClipboardService>().Value;
                }
                return _clipboardService;
            }
        }

        private IDYMOEventService EventService
        {
            get
            {
                if (_eventService == null)
                {
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                }
                return _eventService;
            }
        }

        public IDesktopPreferenceService DesktopPreferenceService
        {
            get
            {
                if (_desktopPrefService == null)
                {
                    _desktopPrefService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
                }
                return _desktopPrefService;
            }
        }

        public IPrinterService PrinterService
        {
            get
            {
                if (_printerService == null)
                {
                    _printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;
                }
                return _printerService;
            }
        }

        public IDesktopUserInteractionService UserInteractionService
        {
            get
            {
                if (_userInteractionService == null)
                {
                    _userInteractionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
                }
                return _userInteractionService;
            }
        }

        //commands
        public ICommand UndoCommand
        {
            get
            {
                if (_undoCommand == null)
                {
                    // The second argument is the can-execute predicate, so Undo is only offered
                    // while the undo service reports something to undo.
                    _undoCommand = new DelegateCommand(Undo, CanUndo);
                }
                return _undoCommand;
            }
        }

        private void Undo()
        {
            UndoService.Undo();
        }

        private bool CanUndo()
        {
            // Enables Undo purely from the service's own history state; no selection or lock check
            // applies.
            return UndoService.UndoAvailable;
        }

        public ICommand RedoCommand
        {
            get
            {
                if (_redoCommand == null)
                {
                    _redoCommand = new DelegateCommand(Redo, CanRedo);
                }
                return _redoCommand;
            }
        }

        private void Redo()
        {
            UndoService.Redo();
        }

        private bool CanRedo()
        {
            // Mirrors CanUndo, using the redo side of the same history.
            return UndoService.RedoAvailable;
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand(Delete, CanDelete);
                }
                return _deleteCommand;
            }
        }

        private void Delete()
        {
            // Groups all removals into one transaction, so deleting three selected objects is
            // undone by a single Undo rather than three.
            using (UndoService.CreateTransaction())
            {
                // Iterates a copy made by ToList, so the loop is not walking the live selection
                // collection while objects are being removed from the layout.
                foreach (ILabelObject labelObject in LabelObjectService.CurrentLabelObjects.ToList())
                {
                    LabelService.CurrentLabel.LayoutManager.Remove(labelObject);
                }

                // Empties the selection after removal so that it no longer refers to objects that
                // are off the label; Cut relies on Copy having already run before this.
                LabelObjectService.CurrentLabelObjects.Clear();
            }
        }

        private bool CanDelete()
        {
            // Requires at least one selected object and an unlocked layout; with nothing selected
            // or a locked layout, Delete (and the UI bound to it) stays disabled.
            return LabelObjectService.CurrentLabelObjects.Count > 0 && !LabelService.LockedLayout;
        }

        public ICommand AlignObjectsLeftCommand
        {
            get
            {
                if (_alignObjectsLeftCommand == null)
                {
                    _alignObjectsLeftCommand = new DelegateCommand(AlignObjectsLeft, CanAlignObjects);
                }
                return _alignObjectsLeftCommand;
            }
        }

        /// <summary>
        /// Aligns the selected objects to one another on their left edges; the layout manager is
        /// cast to IDynamicLayoutManager, which CanAlignObjects makes likely by excluding
        /// continuous layouts.
        /// </summary>
        private void AlignObjectsLeft()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Left);
            }
        }

        /// <summary>
        /// Needs two or more selected objects, because aligning objects to each other needs a
        /// reference among them; for example, one selected object gives false and two give true,
        /// provided the layout is not continuous and not locked.
        /// </summary>
        private bool CanAlignObjects()
        {
            return LabelObjectService.CurrentLabelObjects.Count > 1 && !(LabelService.CurrentLabel.LayoutManager is IContinuousLayoutManager) && !LabelService.LockedLayout;
        }

        public ICommand AlignObjectsCenterCommand
        {
            get
            {
                if (_alignObjectsCenterCommand == null)
                {
                    _alignObjectsCenterCommand = new DelegateCommand(AlignObjectsCenter, CanAlignObjects);
                }
                return _alignObjectsCenterCommand;
            }
        }

        /// <summary>
        /// Same path as AlignObjectsLeft, passing the horizontal center alignment instead.
        /// </summary>
        private void AlignObjectsCenter()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Center);
            }
        }

        public ICommand AlignObjectsRightCommand
        {
            get
            {
                if (_alignObjectsRightCommand == null)
                {
                    _alignObjectsRightCommand = new DelegateCommand(AlignObjectsRight, CanAlignObjects);
                }
                return _alignObjectsRightCommand;
            }
        }

        /// <summary>
        /// Same path as AlignObjectsLeft, passing the right alignment.
        /// </summary>
        private void AlignObjectsRight()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Right);
            }
        }

        public ICommand AlignObjectsTopCommand
        {
            get
            {
                if (_alignObjectsTopCommand == null)
                {
                    _alignObjectsTopCommand = new DelegateCommand(AlignObjectsTop, CanAlignObjects);
                }
                return _alignObjectsTopCommand;
            }
        }

        /// <summary>
        /// Vertical counterpart of the object alignment, aligning the selected objects on their top
        /// edges.
        /// </summary>
        private void AlignObjectsTop()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsVertical(LabelObjectService.CurrentLabelObjects,
                    EVertAlignment.Top);
            }
        }

        public ICommand AlignObjectsMiddleCommand
        {
            get
            {
                if (_alignObjectsMiddleCommand == null)
                {
                    _alignObjectsMiddleCommand = new DelegateCommand(AlignObjectsMiddle, CanAlignObjects);
                }
                return _alignObjectsMiddleCommand;
            }
        }

        /// <summary>
        /// The "Middle" command maps to EVertAlignment.Center, which is the vertical counterpart of
        /// the horizontal center alignment.
        /// </summary>
        private void AlignObjectsMiddle()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsVertical(LabelObjectService.CurrentLabelObjects,
                    EVertAlignment.Center);
            }
        }

        public ICommand AlignObjectsBottomCommand
        {
            get
            {
                if (_alignObjectsBottomCommand == null)
                {
                    _alignObjectsBottomCommand = new DelegateCommand(AlignObjectsBottom, CanAlignObjects);
                }
                return _alignObjectsBottomCommand;
            }
        }

        /// <summary>
        /// Aligns the selected objects on their bottom edges, again as one undoable step.
        /// </summary>
        private void AlignObjectsBottom()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignLabelObjectsVertical(LabelObjectService.CurrentLabelObjects,
                    EVertAlignment.Bottom);
            }
        }

        public ICommand AlignLabelLeftCommand
        {
            get
            {
                if (_alignLabelLeftCommand == null)
                {
                    _alignLabelLeftCommand = new DelegateCommand(AlignLabelLeft, CanAlignLabel);
                }
                return _alignLabelLeftCommand;
            }
        }

        /// <summary>
        /// Unlike the object alignments, this aligns the selection against the label itself through
        /// AlignToLabelHorizontal.
        /// </summary>
        private void AlignLabelLeft()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Left);
            }
        }

        /// <summary>
        /// Returns false when there is no current label, before the layout manager is dereferenced.
        /// Because the reference is the label and not another object, one selected object is
        /// enough; for example, a count of 1 on an unlocked, non-continuous layout gives true.
        /// </summary>
        private bool CanAlignLabel()
        {
            if (LabelService.CurrentLabel == null)
            {
                return false;
            }

            return LabelObjectService.CurrentLabelObjects.Count > 0 && !(LabelService.CurrentLabel.LayoutManager is IContinuousLayoutManager) && !LabelService.LockedLayout;
        }

        public ICommand AlignLabelCenterCommand
        {
            get
            {
                if (_alignLabelCenterCommand == null)
                {
                    _alignLabelCenterCommand = new DelegateCommand(AlignLabelCenter, CanAlignLabel);
                }
                return _alignLabelCenterCommand;
            }
        }

        /// <summary>
        /// Centers the selection horizontally relative to the label.
        /// </summary>
        private void AlignLabelCenter()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Center);
            }
        }

        public ICommand AlignLabelRightCommand
        {
            get
            {
                if (_alignLabelRightCommand == null)
                {
                    _alignLabelRightCommand = new DelegateCommand(AlignLabelRight, CanAlignLabel);
                }
                return _alignLabelRightCommand;
            }
        }

        /// <summary>
        /// Moves the selection to the label's right side through the same label-relative call.
        /// </summary>
        private void AlignLabelRight()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelHorizontal(LabelObjectService.CurrentLabelObjects,
                    EHorizAlignment.Right);
            }
        }

        public ICommand AlignLabelTopCommand
        {
            get
            {
                if (_alignLabelTopCommand == null)
                {
                    _alignLabelTopCommand = new DelegateCommand(AlignLabelTop, CanAlignLabel);
                }
                return _alignLabelTopCommand;
            }
        }

        /// <summary>
        /// Label-relative vertical alignment to the top, in its own undo transaction.
        /// </summary>
        private void AlignLabelTop()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelVertical(LabelObjectService.CurrentLabelObjects, EVertAlignment.Top);
            }
        }

        public ICommand AlignLabelMiddleCommand
        {
            get
            {
                if (_alignLabelMiddleCommand == null)
                {
                    _alignLabelMiddleCommand = new DelegateCommand(AlignLabelMiddle, CanAlignLabel);
                }
                return _alignLabelMiddleCommand;
            }
        }

        /// <summary>
        /// Label-relative vertical alignment using EVertAlignment.Center for "Middle".
        /// </summary>
        private void AlignLabelMiddle()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelVertical(LabelObjectService.CurrentLabelObjects,
                    EVertAlignment.Center);
            }
        }

        public ICommand AlignLabelBottomCommand
        {
            get
            {
                if (_alignLabelBottomCommand == null)
                {
                    _alignLabelBottomCommand = new DelegateCommand(AlignLabelBottom, CanAlignLabel);
                }
                return _alignLabelBottomCommand;
            }
        }

        /// <summary>
        /// Label-relative vertical alignment to the bottom.
        /// </summary>
        private void AlignLabelBottom()
        {
            using (UndoService.CreateTransaction())
            {
                (LabelService.CurrentLabel.LayoutManager as IDynamicLayoutManager).AlignToLabelVertical(LabelObjectService.CurrentLabelObjects,
                    EVertAlignment.Bottom);
            }
        }

        public ICommand BringForwardCommand
        {
            get
            {
                if (_bringForwardCommand == null)
                {
                    _bringForwardCommand = new DelegateCommand(BringForward, CanArrange);
                }
                return _bringForwardCommand;
            }
        }

        /// <summary>
        /// Uses First() on the selection; CanArrange allows this only when exactly one object is
        /// selected, so First() picks that single object.
        /// </summary>
        private void BringForward()
        {
            using (UndoService.CreateTransaction())
            {
                LabelService.CurrentLabel.LayoutManager.BringForwards(LabelObjectService.CurrentLabelObjects.First());
            }
        }

        /// <summary>
        /// Layering needs both exactly one selected object and at least one other object on the
        /// label to move past.
        /// </summary>
        private bool CanArrange()
        {
            if (LabelService.CurrentLabel == null)
            {
                return false;
            }
            // For example, one selected object out of three on the label gives true; two selected,
            // or a label holding only the selected object, gives false; continuous or locked
            // layouts also give false.
            return LabelObjectService.CurrentLabelObjects.Count == 1 && LabelService.CurrentLabel.LayoutManager.LabelObjects.Count > 1 && !(LabelService.CurrentLabel.LayoutManager is IContinuousLayoutManager) && !LabelService.LockedLayout;

        }

        public ICommand BringToFrontCommand
        {
            get
            {
                if (_bringToFrontCommand == null)
                {
                    _bringToFrontCommand = new DelegateCommand(BringToFront, CanArrange);
                }
                return _bringToFrontCommand;
            }
        }

        /// <summary>
        /// Moves the single selected object to the top of the stacking order, as one undo step.
        /// </summary>
        private void BringToFront()
        {
            using (UndoService.CreateTransaction())
            {
                LabelService.CurrentLabel.LayoutManager.BringToFront(LabelObjectService.CurrentLabelObjects.First());
            }
        }

        public ICommand SendBackwardCommand
        {
            get
            {
                if (_sendBackwardCommand == null)
                {
                    _sendBackwardCommand = new DelegateCommand(SendBackward, CanArrange);
                }
                return _sendBackwardCommand;
            }
        }

        /// <summary>
        /// Moves the single selected object one level down in the stacking order.
        /// </summary>
        private void SendBackward()
        {
            using (UndoService.CreateTransaction())
            {
                LabelService.CurrentLabel.LayoutManager.SendBackwards(LabelObjectService.CurrentLabelObjects.First());
            }
        }

        public ICommand SendToBackCommand
        {
            get
            {
                if (_sendToBackCommand == null)
                {
                    _sendToBackCommand = new DelegateCommand(SendToBack, CanArrange);
                }
                return _sendToBackCommand;
            }
        }

        /// <summary>
        /// Moves the single selected object to the bottom of the stacking order.
        /// </summary>
        private void SendToBack()
        {
            using (UndoService.CreateTransaction())
            {
                LabelService.CurrentLabel.LayoutManager.SendToBack(LabelObjectService.CurrentLabelObjects.First());
            }
        }

        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = new DelegateCommand(Cut, CanCut);
                }
                return _cutCommand;
            }
        }

        /// <summary>
        /// The order matters: Copy must read the selection before Delete clears it, or the
        /// clipboard would receive an empty set. Only the Delete part runs inside an undo
        /// transaction.
        /// </summary>
        private void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>
        /// Same rule as CanDelete, because Cut removes the objects as well as copying them.
        /// </summary>
        private bool CanCut()
        {
            return LabelObjectService.CurrentLabelObjects.Count > 0 && !LabelService.LockedLayout;
        }

        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new DelegateCommand(Copy, CanCopy);
                }
                return _copyCommand;
            }
        }

        private void Copy()
        {
            // Hands the current selection to the clipboard service, which becomes the source for
            // Paste.
            ClipboardService.SetClipboardLabelObjects(LabelObjectService.CurrentLabelObjects);
            // Asks the command manager to requery command states after the clipboard changes,
            // which matters for CanPaste because it depends on the clipboard content type.
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Copy has no lock check, because copying does not change the label.
        /// </summary>
        private bool CanCopy()
        {
            return LabelObjectService.CurrentLabelObjects.Count > 0;
        }

        public ICommand PasteCommand
        {
            get
            {
                if (_pasteCommand == null)
                {
                    _pasteCommand = new DelegateCommand(Paste, CanPaste);
                }
                return _pasteCommand;
            }
        }

        private void Paste()
        {
            // Wraps the whole paste in one transaction, so pasting several objects is undone by
            // one Undo.
            using (UndoService.CreateTransaction())
            {
                // Reads the clipboard content type once and picks a branch from it; any other
                // content type adds nothing and leaves an empty transaction.
                var clipboardContentType = ClipboardService.GetClipboardContentType();
                if (clipboardContentType == EClipboardContentType.LabelObjects)
                {
                    foreach (ILabelObject labelObject in ClipboardService.GetClipboardContentAsLabelObjects())
                    {
                        // Each clipboard object is added to the current label one by one.
                        LabelService.AddLabelObject(labelObject);
                        var dataMappableLabelObject = labelObject as IDataMappable;

                        // Publishes DataMappingAddedEvent only for pasted objects that support
                        // data mapping and have at least one mapped column; an object with zero
                        // mapped columns is added silently.
                        if (dataMappableLabelObject != null && dataMappableLabelObject.GetMappedColumns().Any())
                        {
                            EventService.GetEvent<DataMappingAddedEvent>().Publish(dataMappableLabelObject);
                        }
                    }
                }
                else if (clipboardContentType == EClipboardContentType.Image)
                {
                    // An image on the clipboard becomes a new image object built from the user's
                    // default settings, and the clipboard image fills its Data as a base64 string.
                    var imageObject = DesktopPreferenceService.GetDefaultLabelObject<IImageObject>();
                    imageObject.Data = ClipboardService.GetClipboardContentAsBase64Image();
                    LabelService.AddLabelObject(imageObject);
                }
            }
        }

        /// <summary>
        /// Checks the lock first, so a locked layout disables Paste without querying the clipboard.
        /// </summary>
        private bool CanPaste()
        {
            if (LabelService.LockedLayout)
            {
                return false;
            }
            var clipboardContentType = ClipboardService.GetClipboardContentType();
            // Enables Paste only for the two content types that Paste knows how to add.
            return clipboardContentType == EClipboardContentType.LabelObjects || clipboardContentType == EClipboardContentType.Image;
        }

        public ICommand PrintCommand
        {
            get
            {
                if (_printCommand == null)
                {
                    // No can-execute predicate is given, so Print is always enabled regardless of
                    // printer state.
                    _printCommand = new DelegateCommand(Print);
                }
                return _printCommand;
            }
        }

        private void Print()
        {
            // The print view model is created up front because both branches below use it, either
            // to show it or to run its own print command.
            PrintRegionViewModel vm = new PrintRegionViewModel();

            // True when the current printer's communication object can print directly.
            bool bErrorAndPrint = PrinterService.CurrentPrinter.PrinterCommunication is IPrint;
            IPrinterError pluginError = PrinterService.CurrentPrinter.PrinterCommunication as IPrinterError;

            // Opens the print dialog when direct printing is not supported or the printer reports
            // errors; for example, two errors show the dialog, while a null or empty error list on
            // an IPrint printer prints at once. A communication object that does not implement
            // IPrinterError counts as having no errors.
            if (!bErrorAndPrint || (pluginError != null && pluginError.Errors != null && pluginError.Errors.Length != 0))
            {
                // Shows the print view in a dialog window at a fixed size.
                UserInteractionService.ShowDialogWindow(vm, new DYMOSize(810, 587));
            }
            else
            {
                // Prints right away through the view model's own command, without showing any
                // dialog.
                vm.PrintCommand.Execute(null);
            }
        }

        public ICommand AddLabelObjectCommand
        {
            // Generic command whose parameter is the Type of label object to create, passed in by
            // the binding.
            get { return _addLabelObjectCommand ?? (_addLabelObjectCommand = new DelegateCommand<Type>(AddLabelObject)); }
        }

        /// <summary>
        /// Creates a default object of the given type and selects it.
        /// </summary>
        private void AddLabelObject(Type t)
        {
            // Looks up the overload of GetDefaultLabelObject that takes ILabelInfo<IPaperInfo> and
            // bool on the runtime type of the preference service. GetRuntimeMethod returns null
            // when no public method matches that name and those parameter types.
            var getDefaultObjMethod =
                DesktopPreferenceService.GetType().GetRuntimeMethod("GetDefaultLabelObject",
                                                                    new[]
                                                                        {typeof (ILabelInfo<IPaperInfo>), typeof(bool)});
            // Closes the generic method over the requested type, so a command parameter of, say,
            // the image object type produces an image object.
            var gm = getDefaultObjMethod.MakeGenericMethod(new[] {t});

            // Invokes it with the current label's info and false; the result must be an
            // ILabelObject or the cast throws.
            var lbl = (ILabelObject) gm.Invoke(DesktopPreferenceService, new object[] {LabelService.CurrentLabel.LabelInfo, false});
            // Only the addition is undoable; the selection change that follows happens outside the
            // transaction.
            using (UndoService.CreateTransaction())
            {
                LabelService.AddLabelObject(lbl);
            }

            // Replaces the selection with just the new object, so it is the one selected after it
            // is added.
            LabelObjectService.CurrentLabelObjects.Clear();
            LabelObjectService.CurrentLabelObjects.Add(lbl);
        }

        public ICommand AddNetworkPrinterCommand
        {
            get
            {
                if (_addNetworkPrinterCommand == null)
                {
                    _addNetworkPrinterCommand = new DelegateCommand(OnAddNetworkPrinter);
                }
                return _addNetworkPrinterCommand;
            }
        }

        private void OnAddNetworkPrinter()
        {
            // Opens the add-network-printer view model in a dialog window; this command has no
            // can-execute predicate.
            UserInteractionService.ShowDialogWindow(new AddNetworkPrinterViewModel(), true, true);
        }

        #region Help Commands

        /// <summary>
        /// Name of the view that help is currently showing, or "none" when the help service has no
        /// current view tokens, so that the comparisons below never dereference null.
        /// </summary>
        private string CurrentHelpView
        {
            get
            {
                string value = "none";
                if (HelpService.CurrentViewTokens != null)
                {
                    // The current view token's Name is what gets compared with the page tokens.
                    value = HelpService.CurrentViewTokens.ViewToken.Name;
                }
                return value;
            }
        }

        public ICommand ShowDesignLabelHelpCommand
        {
            get
            {
                if (_showDesignLabelHelpCommand == null)
                {
                    _showDesignLabelHelpCommand = new DelegateCommand(OnShowDesignLabelHelpCommand,
                                                                      CanShowDesignLabelHelpCommand);
                }
                return _showDesignLabelHelpCommand;
            }
        }

        private void OnShowDesignLabelHelpCommand()
        {
            // Resets help to the design page by passing a fresh ViewToken named with that page's
            // token.
            HelpService.ResetHelpForView(new ViewToken {Name = LabelDesignRegionViewModel.DESIGNPAGETOKEN});
        }

        private bool CanShowDesignLabelHelpCommand()
        {
            // Enabled only while the current help view name equals the design page token; with no
            // tokens the value "none" makes it false.
            return CurrentHelpView == LabelDesignRegionViewModel.DESIGNPAGETOKEN;
        }

        public ICommand ShowNewLabelHelpCommand
        {
            get
            {
                if (_showNewLabelHelpCommand == null)
                {
                    _showNewLabelHelpCommand = new DelegateCommand(OnShowNewLabelHelpCommandCommand,
                                                                   CanShowNewLabelHelpCommandCommand);
                }
                return _showNewLabelHelpCommand;
            }
        }

        private void OnShowNewLabelHelpCommandCommand()
        {
            // Resets help to the new-label page by using that page's token.
            HelpService.ResetHelpForView(new ViewToken {Name = CreateNewLabelViewModel.NEWLABELPAGETOKEN});
        }

        private bool CanShowNewLabelHelpCommandCommand()
        {
            // Enabled only while the current help view name equals the new-label page token;
            // "none" yields false.
            return CurrentHelpView == CreateNewLabelViewModel.NEWLABELPAGETOKEN;
        }

        #endregion
    }
}
