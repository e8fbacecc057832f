/*
 * Edits the image-bearing label object from several sources: a file browse (raster images, or a
 * cropped PDF page on non-browser platforms), a camera capture, a screen grab, the clipboard, and
 * the clip-art, favorite and recent pickers. Each source ends up as a base64 string that
 * HandleNewData writes, inside an undo transaction, either into the edited object or into a newly
 * added default image object. After that step, each source records a wrapper in the recent list.
 * Outside the browser that wrapper points to an image file path, and in the browser it carries the
 * base64 data itself.
 */
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.DCDesktop.ViewModels
{
    public class ImageLabelObjectViewModel : BaseLabelObjectViewModel<IImageObject>
    {
        #region Fields and Properties

        /// <summary>
        /// Re-entrancy flag for ClipartVM_SelectedClipArtChanged. Any selection-change event raised
        /// while the handler is still running is ignored.
        /// </summary>
        private bool _IsUpdatingSelectedItem = false;

        private IFileHelper _fileHelper;
        protected IFileHelper FileHelper
        {
            get
            {
                // Resolved from the service locator on first use and then cached for the life of
                // this view model.
                return _fileHelper ?? (_fileHelper = ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>());
            }
        }

        #endregion

        #region BrowseForImageCommand

        private DelegateCommand _browseForImageCommand;

        public ICommand BrowseForImageCommand
        {
            get { return _browseForImageCommand ?? (_browseForImageCommand = new DelegateCommand(BrowseForImage, CanBrowseForImage)); }
        }

        private bool CanBrowseForImage()
        {
            return true;
        }

        /// <summary>
        /// Non-PDF files are read whole into memory and used as they are. A PDF needs two dialogs,
        /// page selection and then cropping, before its reduced image is saved under a fresh
        /// favorite file name.
        /// </summary>
        private async void BrowseForImage()
        {
            IList<string> fileExtensions = new List<string> { "png", "jpg", "gif", "bmp", "tif", "tiff" };
            // PDF is offered only off the browser. The PDF branch below also returns early in the
            // browser, so a PDF picked there is dropped.
            if (OperatingSystem.IsBrowser() == false)
                fileExtensions.Add("pdf");

            // The filter text lists every extension with a dot. For example, the desktop list
            // gives "(.png;.jpg;.gif;.bmp;.tif;.tiff;.pdf)".
            IFileInfo fileInfo = await UserInteractionService.BrowseForOpenFileInfo(".png", fileExtensions, LabelAppsLoc.ImageFiles + " (." + string.Join(";.", fileExtensions) + ")");

            // A cancelled dialog, or a file with no name, leaves the label unchanged.
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.Name))
                return;
            // The extension is compared in lower case, so a file named "A.PDF" still takes the PDF
            // branch.
            if (Path.GetExtension(fileInfo.Name).ToLower() != ".pdf")
            {
                //load streamto memory stream
                string base64Image;
                try
                {
                    using var ms = new MemoryStream();
                    using (Stream fileStream = fileInfo.OpenRead())
                    {
                        await fileStream.CopyToAsync(ms);
                    }
                    // base64Image is assigned only if the whole read succeeds. The catch returns,
                    // so the code after the try always has a value here.
                    base64Image = Convert.ToBase64String(ms.ToArray());
                    HandleNewData(base64Image);
                }
                catch (OutOfMemoryException)
                {
                    // A file too large to buffer is ignored silently. Neither the label nor the
                    // recent list is changed.
                    return;
                }

                // On desktop the recent entry refers to the original file path. In the browser
                // there is no usable path, so the data itself is stored.
                FavoriteImageWrapper imageWrapper = OperatingSystem.IsBrowser() ? GetFavoriteImageWrapper(fileInfo.Name, base64Image) : GetFavoriteImageWrapper(fileInfo.Name);
                AddToRecent(imageWrapper);
                return;
            }

            if (OperatingSystem.IsBrowser())
                return;

            //PDF File
            using (PDFPageSelectionViewModel pdfVM = new PDFPageSelectionViewModel(fileInfo.Name))
            {
                bool? result = await UserInteractionService.ShowDialogWindow(pdfVM, new DYMOSize(450, 550));
                // Anything other than an explicit OK, including a closed window (null), abandons
                // the import.
                if (result != true)
                    return;

                //This is showing the pdf with the selected page rendered for the user to crop.
                PDFEditImageViewModel editImageVM = new PDFEditImageViewModel(pdfVM.SelectedPageNumber, pdfVM.PDFHelper);
                result = await UserInteractionService.ShowDialogWindow(editImageVM, new DYMOSize(620, 650));
                if (result != true)
                    return;

                // The cropped page is reduced first, and the same reduced bytes feed both the
                // label data and the saved file, so the two match.
                var newImageBytes = FileService.GetReducedImgaeFileBytes(editImageVM.Base64CroppedImage);
                editImageVM.Base64CroppedImage = Convert.ToBase64String(newImageBytes);
                HandleNewData(editImageVM.Base64CroppedImage);

                // The file name is reserved before saving so that the recent entry below points at
                // the file just written.
                string newFileName = NextImageFileName;
                FileHelper.SaveFile(newFileName, newImageBytes);

                FavoriteImageWrapper imageWrapper = OperatingSystem.IsBrowser() ? GetFavoriteImageWrapper(fileInfo.Name, editImageVM.Base64CroppedImage) : GetFavoriteImageWrapper(newFileName);
                AddToRecent(imageWrapper);
            }
        }

        #endregion

        #region AddFromCameraCommand

        private DelegateCommand _addFromCameraCommand;

        public ICommand AddFromCameraCommand
        {
            get { return _addFromCameraCommand ?? (_addFromCameraCommand = new DelegateCommand(OnAddFromCamera)); }
        }

        /// <summary>
        /// The image file name is chosen before the dialog and handed to it. The same name then
        /// identifies the recent entry on desktop.
        /// </summary>
        private async void OnAddFromCamera()
        {
            var imageFileName = NextImageFileName;
            var vm = new AddImageFromCameraViewModel() { ImageFileName = imageFileName };
            // With no camera detected, a message box is shown instead of the capture dialog.
            if (vm.CameraDevices.Count() == 0)
                await UserInteractionService.ShowOKBox(AddFromCameraLoc.CannotFindCamera, AddFromCameraLoc.InstallCamera);
            else
            {
                if (await UserInteractionService.ShowDialogWindow(vm, false, new DYMOSize(720, 520)))
                {
                    HandleNewData(vm.Base64Image);
                    CreateFavoriteBase64(vm.Base64Image);
                    FavoriteImageWrapper imageWrapper = OperatingSystem.IsBrowser() ? GetFavoriteImageWrapper(imageFileName, vm.Base64Image) : GetFavoriteImageWrapper(imageFileName);
                    AddToRecent(imageWrapper);
                }
            }
        }

        #endregion

        #region ScreenGrabCommand

        private DelegateCommand _screenGrabCommand;

        public ICommand ScreenGrabCommand
        {
            get { return _screenGrabCommand ?? (_screenGrabCommand = new DelegateCommand(OnScreenGrab)); }
        }

        /// <summary>
        /// Captures the screen first. An empty capture ends the command without showing the crop
        /// dialog.
        /// </summary>
        private async void OnScreenGrab()
        {
            IScreenGrabHelper ScreenGrabHelper = ServiceLocator.Instance.CreateTypeFromInterface<IScreenGrabHelper>();
            string image = ScreenGrabHelper.GetBase64Image();
            if (string.IsNullOrEmpty(image))
                return;

            ScreenGrabImageViewModel vm = new ScreenGrabImageViewModel(image);
            bool? result = await UserInteractionService.ShowDialogWindow(vm, new DYMOSize(450, 450));
            if (result == true)
            {
                //reduce the size of image before using it
                var newImageBytes = FileService.GetReducedImgaeFileBytes(vm.CroppedBase64Image);
                // The reduced image replaces the view model's cropped data, so later reads of
                // CroppedBase64Image also see the smaller image.
                vm.CroppedBase64Image = Convert.ToBase64String(newImageBytes);
                HandleNewData(vm.CroppedBase64Image);

                string newFileName = NextImageFileName;
                FileHelper.SaveFile(newFileName, newImageBytes);

                // In the browser the wrapper keeps the generated name together with the data,
                // because no file path is used there.
                FavoriteImageWrapper imageWrapper = OperatingSystem.IsBrowser() ? GetFavoriteImageWrapper(newFileName, vm.CroppedBase64Image) : GetFavoriteImageWrapper(newFileName);
                AddToRecent(imageWrapper);
            }
        }

        #endregion

        #region AddFromClipboardCommand

        private DelegateCommand _addFromClipboardCommand;

        public ICommand AddFromClipboardCommand
        {
            get { return _addFromClipboardCommand ?? (_addFromClipboardCommand = new DelegateCommand(OnAddFromClipboard)); }
        }

        /// <summary>
        /// Clipboard data is reduced through FileHelper before it is used. The dialog view model is
        /// disposed whether or not the user confirmed.
        /// </summary>
        private async void OnAddFromClipboard()
        {
            var imageFileName = NextImageFileName;
            ClipboardImageViewModel vm = new ClipboardImageViewModel(imageFileName);
            if (await UserInteractionService.ShowDialogWindow(vm, new DYMOSize(340, 370)))
            {
                string base64Image = Convert.ToBase64String(FileHelper.ReduceImageSize(vm.Base64ClipboardImage));
                HandleNewData(base64Image);

                FavoriteImageWrapper imageWrapper = OperatingSystem.IsBrowser() ? GetFavoriteImageWrapper(imageFileName, base64Image) : GetFavoriteImageWrapper(imageFileName);
                AddToRecent(imageWrapper);
            }
            vm.Dispose();
        }

        /// <summary>
        /// Probes the application directory for the first free favorite image name. It tries
        /// "FavoriteImage.png" first, then "FavoriteImage0.png", "FavoriteImage1.png" and so on.
        /// For example, if the first two exist, "FavoriteImage1.png" is returned.
        /// </summary>
        private string NextImageFileName
        {
            get
            {
                var applicationDirectory = FileService.ApplicationDirectory;
                var prefix = "FavoriteImage";
                var extension = ".png";
                var next = 0;
                string nextFileName = Path.Combine(applicationDirectory, $"{prefix}{extension}");
                while (FileService.FileExists(nextFileName))
                {
                    nextFileName = Path.Combine(applicationDirectory, $"{prefix}{next}{extension}");
                    next++;
                }

                return nextFileName;
            }
        }

        #endregion

        /// <summary>
        /// Decodes the string into a local that is not used further. An input that is not valid
        /// base64 would throw here, from FormatException.
        /// </summary>
        private void CreateFavoriteBase64(string base64Image)
        {
           var data = Convert.FromBase64String(base64Image);
        }


        #region Properties

        public string RecentLoc
        {
            get { return EditPropertiesLoc.Recent.ToUpper(); }
        }

        public string FavoritesLoc
        {
            get { return EditPropertiesLoc.Favorites; }
        }

        public string ClipartLoc
        {
            get { return EditPropertiesLoc.Clipart; }
        }

        /// <summary>
        /// True for every scale mode except ShrinkToFit. Setting it picks between exactly two
        /// modes, FullFit and ShrinkToFit, so the check box and the label stay in step.
        /// </summary>
        public bool IsFill
        {
            get { return LabelObject.ScaleMode != EScaleMode.ShrinkToFit; }
            set
            {
                //only one or the other should be checked 
                if (value)
                    LabelObject.ScaleMode = EScaleMode.FullFit;
                else
                    LabelObject.ScaleMode = EScaleMode.ShrinkToFit;

                OnPropertyChanged("IsFill");
            }
        }

        public EScaleMode ScaleMode
        {
            get { return LabelObject.ScaleMode; }
            set
            {
                LabelObject.ScaleMode = value; 
                OnPropertyChanged("ScaleMode");
            }
        }

        /// <summary>
        /// The three picker view models are created lazily on first access. The constructor touches
        /// all of them to attach handlers, so all three exist from construction on.
        /// </summary>
        private RecentClipArtDisplayViewModel _recentVM;
        public RecentClipArtDisplayViewModel RecentVM
        {
            get { return _recentVM ?? (_recentVM = new RecentClipArtDisplayViewModel()); }
        }

        private FavoriteClipArtDisplayViewModel _favVM;
        public FavoriteClipArtDisplayViewModel FavVM
        {
            get { return _favVM ?? (_favVM = new FavoriteClipArtDisplayViewModel()); }
        }

        private ClipArtDisplayViewModel _clipartVM;
        public ClipArtDisplayViewModel ClipartVM
        {
            get { return _clipartVM ?? (_clipartVM = new ClipArtDisplayViewModel()); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Every picker shares one selection handler and one add handler. This means clip art,
        /// favorites and recent items all go through the same data lookup.
        /// </summary>
        public ImageLabelObjectViewModel(IImageObject labelObject)
        {
            LabelObject = labelObject;
            ClipartVM.SelectedClipArtChanged += ClipartVM_SelectedClipArtChanged;
            FavVM.SelectedClipArtChanged += ClipartVM_SelectedClipArtChanged;
            RecentVM.SelectedClipArtChanged += ClipartVM_SelectedClipArtChanged;

            ClipartVM.ClipArtAddRequested += ClipartVM_ClipArtAddRequested;
            FavVM.ClipArtAddRequested += ClipartVM_ClipArtAddRequested;
            RecentVM.ClipArtAddRequested += ClipartVM_ClipArtAddRequested;
        }

        #endregion

        #region UI Helpers

        /// <summary>
        /// The label object is replaced underneath the view, so both scale-mode bindings are
        /// refreshed together with the base notifications.
        /// </summary>
        protected override void OnLabelObjectChanged()
        {
            base.OnLabelObjectChanged();
            OnPropertyChanged("IsFill");
            OnPropertyChanged("ScaleMode");
        }

        /// <summary>
        /// A missing file leaves the data untouched. No transaction is opened in that case.
        /// </summary>
        private void ImageSetHelper(string newPath)
        {
            if (FileService.FileExists(newPath))
            {
                using (UndoService.CreateTransaction())
                    LabelObject.Data = Convert.ToBase64String(FileService.GetFileBytes(newPath));
            }
        }

        /// <summary>
        /// Writes into the edited object only if it is currently on the label. Otherwise a new
        /// default image object is added, but only when the layout is unlocked. With a locked
        /// layout and a detached object, the data is discarded.
        /// </summary>
        private void HandleNewData(string data)
        {
            using (UndoService.CreateTransaction())
            {
                if (LabelObjectService.CurrentLabelObjects.Contains(LabelObject))
                    LabelObject.Data = data;
                else if (!LabelService.LockedLayout)
                {
                    var newLabelObject = DesktopPreferenceService.GetDefaultLabelObject<IImageObject>();
                    newLabelObject.Data = data;
                    LabelService.AddLabelObject(newLabelObject);
                }
            }
        }

        #endregion

        #region ClipartVM EventHandling

        /// <summary>
        /// Loads the chosen item into the edited object as one undoable step. It then re-adds the
        /// item to the recent list, using the underlying favorite or clip art rather than the
        /// recent wrapper, so recent entries do not nest. The finally block resets the guard even
        /// if loading throws.
        /// </summary>
        private void ClipartVM_SelectedClipArtChanged(object sender, BaseFavoriteWrapper wrapper)
        {
            if (_IsUpdatingSelectedItem)
            {
                return;
            }

            _IsUpdatingSelectedItem = true;
            try
            {
                using (UndoService.CreateTransaction())
                {
                    LabelObject.Data = GetDataForWrapper(wrapper);
                }

                if (wrapper is RecentImageWrapper rIW)
                    wrapper = rIW.UnderlyingWrapper;

                AddToRecent(wrapper);
            }
            finally
            {
                _IsUpdatingSelectedItem = false;
            }
        }

        /// <summary>
        /// Used when the picker asks to add rather than replace. A new default image object is
        /// added only when the edited object is not already on the label.
        /// </summary>
        public void ClipartVM_ClipArtAddRequested(object sender, BaseFavoriteWrapper wrapper)
        {
            // Only add the image label object if it's not already in the label object list
            if (!LabelObjectService.CurrentLabelObjects.Contains(LabelObject))
            {
                using (UndoService.CreateTransaction())
                {
                    IImageObject newLabelObject = DesktopPreferenceService.GetDefaultLabelObject<IImageObject>();
                    newLabelObject.Data = GetDataForWrapper(wrapper);
                    LabelService.AddLabelObject(newLabelObject);
                }
            }
        }

        /// <summary>
        /// Turns any picker item into base64 image data. A recent wrapper is unwrapped first. Clip
        /// art is read from ClipArtManager. A favorite image uses its stored data if it has any,
        /// and otherwise reads the file named by Item. Any other wrapper type gives an empty
        /// string.
        /// </summary>
        private string GetDataForWrapper(BaseFavoriteWrapper wrapper)
        {
            string data = string.Empty;
            if (wrapper is RecentImageWrapper rIW)
                wrapper = rIW.UnderlyingWrapper;

            if (wrapper is FavoriteClipArtWrapper)
            {
                using var stream = ClipArtManager.GetClipArt(wrapper.Item);
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    // The position is reset after copying. ToArray returns the whole buffer
                    // regardless of position.
                    ms.Position = 0;
                    data = Convert.ToBase64String(ms.ToArray());
                }
            }
            else if (wrapper is FavoriteImageWrapper favImageWrapper)
            {
                data = favImageWrapper.HasBase64Data ? favImageWrapper.Data : FileService.GetFileAsBase64String(wrapper.Item);
            }

            return data;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Path-based wrapper, used on desktop where the image is a file on disk.
        /// </summary>
        private static FavoriteImageWrapper GetFavoriteImageWrapper(string filename)
        {
            return new FavoriteImageWrapper(filename);
        }

        /// <summary>
        /// Data-carrying wrapper, used in the browser where the image has no file on disk.
        /// </summary>
        private static FavoriteImageWrapper GetFavoriteImageWrapper(string name, string data)
        {
            return new FavoriteImageWrapper(name, data);
        }

        /// <summary>
        /// Each entry is wrapped as a recent item and passed with the platform's limit, so the
        /// preference service can cap the list length.
        /// </summary>
        private void AddToRecent(BaseFavoriteWrapper wrapper)
        {
            DesktopPreferenceService.AddClipArtOrImageToRecent(new RecentImageWrapper(wrapper), MaxRecentCount);
        }

        private static int MaxRecentCount
        {
            get
            {
                // The browser keeps nine recent images and other platforms keep three.
                return OperatingSystem.IsBrowser() ? 9 : 3;
            }
        }

        #endregion
    }
}
