/*
 * Runs a camera capture dialog on a camera helper obtained from the service locator. The
 * constructor gets the helper, its preview view and the device list. LoadedCommand then selects
 * the first device, which starts the preview through the SelectedCamera setter. TakePhotoCommand
 * captures an image, shrinks it and stores it as a Base64 string; TakeAnotherPhotoCommand clears
 * it. Cancel and Add close the window with a false or true result, and they, like Dispose, stop
 * the camera.
 */
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
	public class AddImageFromCameraViewModel : BaseViewModelWithServices, IDisposable
	{
		private ICameraHelper _camHelper;
		private IFileHelper _fileHelper;

		private IFileHelper FileHelper
		{
			get
			{
				// Created on first use, so a dialog closed without taking a photo never resolves a
				// file helper.
				return _fileHelper ?? (_fileHelper = ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>());
			}
		}

        public string ImageFileName { get; set; }
		private IEnumerable<string> _cameraDevices;
        public IEnumerable<string> CameraDevices 
		{
			get
            {
				return _cameraDevices;
			} 
			set
            {
				_cameraDevices = value;
				OnPropertyChanged("CameraDevices");
			}
		}
		
		private String _selectedCamera;
		public string SelectedCamera
		{
			get
			{
				return _selectedCamera;
			}
			set
			{
				_selectedCamera = value;
				OnPropertyChanged("SelectedCamera");

				// The running camera is stopped before any switch. A null or empty value therefore
				// leaves no camera running.
				_camHelper.Stop();
				if (!String.IsNullOrEmpty(_selectedCamera))
				{
					_camHelper.Start(_selectedCamera);
				}
			}
		}

		private object _cameraHost;
		public object CameraHost
		{
			get
            {
				return _cameraHost;
			}
			set
            {
				_cameraHost = value;
				OnPropertyChanged("CameraHost");
			}
		}

		public bool PhotoTaken
		{
			get
            {
				// Derived from Base64Image, whose setter also raises PhotoTaken so the binding
				// refreshes.
				return !string.IsNullOrEmpty(Base64Image);
			}
		}

		private String _base64Image;
        public String Base64Image
		{
			get
			{
				return _base64Image;
			}
			private set
			{
				_base64Image = value;
				OnPropertyChanged("Base64Image");
                OnPropertyChanged("PhotoTaken");
			}
		}
		
		/// <summary>
		/// This method is run when the view environment is finished loading
		/// </summary>
		private DelegateCommand _loadedCommand;
		public ICommand LoadedCommand
		{
			get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(OnLoad)); }
		}

		private void OnLoad()
        {
			// Assigning through the property rather than the field starts the preview. With no
			// devices, nothing is started.
			if (CameraDevices.Count() > 0)
            {
				SelectedCamera = CameraDevices.First();
			}
		}

		private DelegateCommand _takePhotoCommand;
		
        public ICommand TakePhotoCommand
		{
			get { return _takePhotoCommand ?? (_takePhotoCommand = new DelegateCommand(OnTakePhoto)); }
		}

		private void OnTakePhoto()
        {
			var b64 = _camHelper.GetBase64Image(ImageFileName);
			// The captured image is reduced by the file helper, and that result is encoded back to
			// Base64 for storage.
			var reducedB64 = FileHelper.ReduceImageSize(b64);
			Base64Image = Convert.ToBase64String(reducedB64);
		}

		private DelegateCommand _takeAnotherPhotoCommand;
		public ICommand TakeAnotherPhotoCommand
		{
			get { return _takeAnotherPhotoCommand ?? (_takeAnotherPhotoCommand = new DelegateCommand(OnTakeAnotherPhoto)); }
		}

		private void OnTakeAnotherPhoto()
        {
			// Clearing the image makes PhotoTaken false again.
			Base64Image = null;
		}

		private DelegateCommand _cancelCommand;
		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel)); }
		}

		private void OnCancel()
        {
			// The window closes with a false result before the camera is stopped.
			UserInteractionService.CloseActiveWindow(false);
			_camHelper.Stop();
		}

		private DelegateCommand _addCommand;
		public ICommand AddCommand
		{
			get { return _addCommand ?? (_addCommand = new DelegateCommand(OnAdd, CanAdd)); }
		}

		private void OnAdd()
		{
			// Same sequence as cancel, but the window closes with a true result.
			UserInteractionService.CloseActiveWindow(true);
			_camHelper.Stop();
		}

		private bool CanAdd()
        {
			return true;
		}

		public AddImageFromCameraViewModel()
        {
			// The helper must exist first, because the CameraHost and CameraDevices calls and the
			// SelectedCamera setter all use it.
			_camHelper = ServiceLocator.Instance.CreateTypeFromInterface<ICameraHelper>();
			CameraHost = _camHelper.GetCameraView();
			CameraDevices = _camHelper.GetCameraDevices();
		}

		public void Dispose()
        {
			// Stops the camera for callers that dispose the dialog instead of using Cancel or Add.
			_camHelper.Stop();
		}
	}
}
