/*
 * Draws the selection frame around one label object: a box 9 points larger than the object on
 * every side. It holds the resize handles, the lines between them, an error or warning icon, and a
 * data-mapping or address-list icon. The target constructor sizes the box, subscribes to the
 * target's frame-change notification, and then builds everything in Initialize. Each later frame
 * change re-runs SetFrame, UpdateHandleLocations, ValidateErrorMessages and ShowDataMappingIcon in
 * that order. Which handles and lines exist depends on whether the object supports resizing and
 * whether the current label uses a continuous layout. Dispose unregisters the observer and
 * disposes the lines and handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using CoreGraphics;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common;
using ServiceLocator = DYMO.CrossPlatform.Common.ServiceLocator;
using Newtonsoft.Json;
using System.Dynamic;
using ObjCRuntime;
using DYMO.Application.Mac;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Mac.CustomControls.AddressBook;
using DYMO.DCDesktop.Mac.CustomControls.DataMapping;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Services;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	[Register ("ResizeAdorner")]
	public class ResizeAdorner : NSBox, ISupportsZIndex, IDisposable
	{
		private List<ResizeLine> _lines;
		private List<ResizeHandle> _handles;
		private NSImageView ErrorFilledImageVW;
		private NSImageView WarningImageVW;
		private DataMappingImageView DataMappingImageVW;
		private AddressListMappingImageView AddressListMappingImageVW;
		/// <summary>
		/// Size of one resize handle, and also the border SetFrame adds on each side of the object.
		/// </summary>
		private const float HANDLE_SIZE = 9f;
		/// <summary>
		/// Inset of the frame's corners from the adorner's edges when the object cannot be resized;
		/// the handles are then zero-sized.
		/// </summary>
		private const float HANDLE_SIZE_NORESIZE = 6f;
		private IDataService _dataService;
		private IDYMOEventService _eventService;

		#region Resize Adorner Setup

		public ResizeAdorner (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public ResizeAdorner (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		/// <summary>
		/// Only this constructor sets LabelObjectFrame, and the cast throws unless target is a
		/// LabelObjectFrame. SetFrame runs before Initialize so that Bounds and Frame already have
		/// their final size when handles and icons are placed.
		/// </summary>
		public ResizeAdorner (NSView target)
		{
			LabelObjectFrame = (LabelObjectFrame) target;
			SetFrame ();

			NSString resizeNotification = new NSString ("NSViewFrameDidChangeNotification");
			// The token is kept so Dispose can remove this observer again.
			ObserverToken = NSNotificationCenter.DefaultCenter.AddObserver (resizeNotification,
				OnLOFFrameChanged, target);

			Initialize ();
		}

		void Initialize ()
		{
			BoxType = NSBoxType.NSBoxCustom;
			BorderType = NSBorderType.NoBorder;
			BorderColor = NSColor.FromCalibratedRgb (0f, 0f, 1f);
			TitlePosition = NSTitlePosition.NoTitle;
			ContentViewMargins = new CGSize (0f, 0f);
			WantsLayer = true;
			LayerContentsRedrawPolicy = NSViewLayerContentsRedrawPolicy.OnSetNeedsDisplay;

			// initialize the handles and handle lines needed for resizing
			InitializeHandles ();
			// Must follow InitializeHandles: the lines fetch handles through GetHandle, which
			// throws while the handle list is still empty.
			InitializeHandleLines ();
			InitializeIcons();
			ValidateErrorMessages();

			ShowDataMappingIcon();
		}

		private void InitializeHandleLines ()
		{
			// if the label object supports resizing then use the extra handles
			if (LabelObjectFrame.SupportsResize) {
				// In a continuous layout only one dimension changes. In portrait, each horizontal
				// edge is drawn as two segments meeting at its center handle, and the vertical
				// edges run corner to corner. Landscape does the reverse, using the left and right
				// center handles.
				if(_supportOnlyReSizeWidth)
				{
					if(_isPortrait)
					{
						Lines.Add (new ResizeLine (HandleTL, HandleBL));
						Lines.Add (new ResizeLine (HandleTR, HandleBR));
						Lines.Add (new ResizeLine (HandleBL, HandleBC));
						Lines.Add (new ResizeLine (HandleTL, HandleTC));
						Lines.Add (new ResizeLine (HandleBR, HandleBC));
						Lines.Add (new ResizeLine (HandleTR, HandleTC));
					} else
					{
						Lines.Add (new ResizeLine (HandleTL, HandleTR));
						Lines.Add (new ResizeLine (HandleBR, HandleBL));
						Lines.Add (new ResizeLine (HandleBL, HandleLC));
						Lines.Add (new ResizeLine (HandleTL, HandleLC));
						Lines.Add (new ResizeLine (HandleBR, HandleRC));
						Lines.Add (new ResizeLine (HandleTR, HandleRC));
					}
				} else
				{
					// Free resize: every edge is split at its center handle, giving eight
					// segments.
					Lines.Add (new ResizeLine (HandleBL, HandleLC));
					Lines.Add (new ResizeLine (HandleTL, HandleLC));
					Lines.Add (new ResizeLine (HandleBR, HandleRC));
					Lines.Add (new ResizeLine (HandleTR, HandleRC));
					Lines.Add (new ResizeLine (HandleTL, HandleTC));
					Lines.Add (new ResizeLine (HandleTR, HandleTC));
					Lines.Add (new ResizeLine (HandleBL, HandleBC));
					Lines.Add (new ResizeLine (HandleBR, HandleBC));
				}
			} else {
				// No resize: four corner-to-corner lines form a plain rectangle.
				Lines.Add (new ResizeLine (HandleTL, HandleTR));
				Lines.Add (new ResizeLine (HandleBR, HandleBL));
				Lines.Add (new ResizeLine (HandleBL, HandleTL));
				Lines.Add (new ResizeLine (HandleTR, HandleBR));
			}

			foreach (ResizeLine line in Lines) {
				AddSubview (line);
			}
		}

		private void InitializeHandles ()
		{
			// initialize the NSViews that represent the resize handles
			CGSize handleSize = LabelObjectFrame.SupportsResize ?
				new CGSize (HANDLE_SIZE, HANDLE_SIZE) :
				new CGSize (0f, 0f);

			// These locals shadow the HandleXX properties; those properties only work once the
			// handles have been added to Handles below.
			ResizeHandle HandleBL = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.BottomLeft);
			ResizeHandle HandleTC = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.TopCenter);
			ResizeHandle HandleBR = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.BottomRight);
			ResizeHandle HandleTL = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.TopLeft);
			ResizeHandle HandleRC = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.RightCenter);
			ResizeHandle HandleBC = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.BottomCenter);
			ResizeHandle HandleLC = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.LeftCenter);
			ResizeHandle HandleTR = new ResizeHandle (new CGRect (new CGPoint (), handleSize),
				LabelObjectFrame, EThumbLocation.TopRight);


			Handles.Add (HandleBL);
			Handles.Add (HandleTL);
			Handles.Add (HandleBR);
			Handles.Add (HandleTR);
			Handles.Add (HandleLC);
			Handles.Add (HandleRC);
			Handles.Add (HandleTC);
			Handles.Add (HandleBC);

			// Runs before the handles become subviews. It reads them back through the Handle
			// properties, so all eight must already be in the list.
			UpdateHandleLocations ();

			if (LabelObjectFrame.SupportsResize)
			{
				// In a continuous layout only the two center handles on the resizable axis become
				// subviews; the rest stay in Handles to anchor the lines. Without resize, no
				// handle is added as a subview.
				if(_supportOnlyReSizeWidth)
				{
					if(_isPortrait)
					{
						AddSubview (HandleTC);
						AddSubview (HandleBC);
					} else
					{
						AddSubview (HandleLC);
						AddSubview (HandleRC);
					}
				} else
				{
					foreach (ResizeHandle handle in Handles)
					{
						AddSubview (handle);
					}
				}

			}
		}

		void InitializeIcons()
		{
			ErrorFilledImageVW = new NSImageView();
			ErrorFilledImageVW.Image = NSImage.ImageNamed("error-filled-14");
			ErrorFilledImageVW.Hidden = true;
			AddSubview(ErrorFilledImageVW);

			WarningImageVW = new NSImageView();
			WarningImageVW.Image = NSImage.ImageNamed("warning-14");
			WarningImageVW.Hidden = true;
			AddSubview(WarningImageVW);

			// Every object gets a data-mapping icon. The address-list icon exists only for
			// IAddressObject, so that field stays null otherwise, and ShowDataMappingIcon checks
			// for this.
			DataMappingImageVW = new DataMappingImageView(LabelObjectFrame.LabelObject);
			DataMappingImageVW.Hidden = true;
			AddSubview(DataMappingImageVW);

			if(LabelObjectFrame.LabelObject is IAddressObject addressObject)
			{
				AddressListMappingImageVW = new AddressListMappingImageView(addressObject);
				AddressListMappingImageVW.Hidden = true;
				AddSubview(AddressListMappingImageVW);
			}
		}
		#endregion
		#region Public Properties/Methods

		/// <summary>
		/// The largest possible int, so no other ZIndex value can exceed the adorner's.
		/// </summary>
		public int ZIndex
		{
			get { return Int32.MaxValue; }
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Created on first access, so Add calls never meet a null list.
		/// </summary>
		protected List<ResizeLine> Lines
		{
			get
			{
				if (_lines == null) {
					_lines = new List<ResizeLine> ();
				}
				return _lines;
			}
		}

		protected List<ResizeHandle> Handles
		{
			get
			{
				if (_handles == null) {
					_handles = new List<ResizeHandle> ();
				}
				return _handles;
			}
		}

		private ResizeHandle GetHandle (EThumbLocation location)
		{
			// First throws InvalidOperationException when no handle has the location. The eight
			// properties below therefore need InitializeHandles to have filled Handles.
			return Handles.First (h => h.ThumbData.Location == location);
		}

		private ResizeHandle HandleBL
		{
			get { return GetHandle (EThumbLocation.BottomLeft); }
		}

		private ResizeHandle HandleTL
		{
			get { return GetHandle (EThumbLocation.TopLeft); }
		}

		private ResizeHandle HandleBR
		{
			get { return GetHandle (EThumbLocation.BottomRight); }
		}

		private ResizeHandle HandleTR
		{
			get { return GetHandle (EThumbLocation.TopRight); }
		}

		private ResizeHandle HandleLC
		{
			get { return GetHandle (EThumbLocation.LeftCenter); }
		}

		private ResizeHandle HandleRC
		{
			get { return GetHandle (EThumbLocation.RightCenter); }
		}

		private ResizeHandle HandleTC
		{
			get { return GetHandle (EThumbLocation.TopCenter); }
		}

		private ResizeHandle HandleBC
		{
			get { return GetHandle (EThumbLocation.BottomCenter); }
		}
		#endregion

		#region Resize Handling
		protected void UpdateHandleLocations ()
		{
			bool supportsResize = LabelObjectFrame.SupportsResize;

			// set the size and location of all handles based on our bounds
			float boundsBottom, boundsLeft, boundsTop, boundsRight, boundsMidX, boundsMidY;

			CGSize handleSize = supportsResize ?
				new CGSize (HANDLE_SIZE, HANDLE_SIZE) :
				new CGSize (0f, 0f);

			// boundsBottom holds the larger y value and is used for the top handles; boundsTop
			// holds the smaller one.
			boundsBottom = (float) Bounds.Height - HANDLE_SIZE_NORESIZE;
			boundsTop = HANDLE_SIZE_NORESIZE;
			boundsLeft = (float) Bounds.Left + HANDLE_SIZE_NORESIZE;
			boundsRight = (float) Bounds.Width - HANDLE_SIZE_NORESIZE;

			// With resize, 4.5 is half a handle. A 9-point handle then spans 4.5 to 13.5 and is
			// centered on the object's edge, 9 points in. For a 100 x 50 object the adorner is 118
			// x 68, and the right handles start at 104.5 and center on 109, the object's right
			// edge. boundsMidX = (4.5 + 104.5) / 2 = 54.5, which centers TC and BC on 59, the
			// object's middle.
			if (supportsResize) {
				boundsBottom = (float) Bounds.Height - 13.5f;
				boundsTop = 4.5f;
				boundsLeft = (float) Bounds.Left + 4.5f;
				boundsRight = (float) Bounds.Width - 13.5f;
			}

			boundsMidY = (boundsBottom + boundsTop) / 2;
			boundsMidX = (boundsLeft + boundsRight) / 2;

			// set the frame of each handle
			HandleTL.Frame = new CGRect (new CGPoint (boundsLeft, boundsBottom), handleSize);
			HandleTR.Frame = new CGRect (new CGPoint (boundsRight, boundsBottom), handleSize);
			HandleBR.Frame = new CGRect (new CGPoint (boundsRight, boundsTop), handleSize);

			HandleBL.Frame = new CGRect (new CGPoint (boundsLeft, boundsTop), handleSize);
			HandleLC.Frame = new CGRect (new CGPoint (boundsLeft, boundsMidY), handleSize);
			HandleRC.Frame = new CGRect (new CGPoint (boundsRight, boundsMidY), handleSize);

			HandleTC.Frame = new CGRect (new CGPoint (boundsMidX, boundsBottom), handleSize);
			HandleBC.Frame = new CGRect (new CGPoint (boundsMidX, boundsTop), handleSize);
		}

		/// <summary>
		/// Shows the 14-point error icon 30 points in from the right edge when the object's render
		/// is not valid, and picks its tooltip by object type. For barcode objects it may show a
		/// too-small warning in the same place. It publishes LabelErrorsForMacChangedEvent on every
		/// call once the icons exist.
		/// </summary>
		public void ValidateErrorMessages()
		{
			if (ErrorFilledImageVW != null)
			{
				ErrorFilledImageVW.Frame = new CGRect(Frame.Width - 30, 8, 14, 14);
				ErrorFilledImageVW.Hidden = LabelObjectFrame.LabelObject.IsValidRender;
				if(LabelObjectFrame.LabelObject is ITextObject)
				{
					ErrorFilledImageVW.ToolTip = EditPropertiesLoc.TextDoesntFit;
				}
				else if (LabelObjectFrame.LabelObject is IBaseBarcodeObject barcodeObject)
				{
					// The barcode's own error name takes precedence; the generic message is used
					// when that name is null or empty.
					string error = DisplayAttributeHelper.GetDisplayName(barcodeObject.BarcodeError);
					if (!string.IsNullOrEmpty(error))
					{
						ErrorFilledImageVW.ToolTip = error;
					}
					else
					{
						ErrorFilledImageVW.ToolTip = EditPropertiesLoc.BarcodeDoesntFit;
					}

					// check if barcode is valid render
					if (LabelObjectFrame.LabelObject is IBarcodeObject barcodeV2Object)
                    	{	
                        	WarningImageVW.Hidden = true;
							
							// The warning appears only when the render is valid, which also keeps
							// the error icon hidden, so the two never show together in the shared
							// spot.
							if (LabelObjectFrame.LabelObject.IsValidRender && barcodeV2Object.BarcodeIsTooSmall && WarningImageVW != null)
							{
								WarningImageVW.Frame = ErrorFilledImageVW.Frame;
								WarningImageVW.Hidden = false;
								WarningImageVW.ToolTip = EditPropertiesLoc.BarcodeIsTooSmallMessage;
							}
                    	}
				}
				EventService.GetEvent<LabelErrorsForMacChangedEvent>().Publish(true, null);
			}
		}

		#endregion

		#region Resize Adorner Protected Properties

		protected NSObject ObserverToken { get; set; }

		protected LabelObjectFrame LabelObjectFrame { get; set; }

		/// <summary>
		/// Fetched from the label service on every access, not cached.
		/// </summary>
		private ILabel<ILayoutManager> currentLabel => ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel;

		/// <summary>
		/// This flag and _isPortrait are read while the handles and lines are built, so the handle
		/// set stays as chosen once Initialize has run.
		/// </summary>
		private bool _supportOnlyReSizeWidth => currentLabel.LayoutManager is IContinuousLayoutManager && LabelObjectFrame.SupportsResize;

		private bool _isPortrait => currentLabel.Orientation == ELabelOrientation.Portrait;

		protected IDataService DataService
		{
			get
			{
				if (_dataService == null) {
					_dataService = ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
				}

				return _dataService;
			}
		}

		/// <summary>
		/// True only for data-mappable objects other than counters and date-times. The current data
		/// table must exist, must not come from the address book, must have at least one row, and
		/// must have no "AddressBook_" column for this object's name.
		/// </summary>
		private bool CanMapData
		{
			get
			{
				bool canMapData = false;

				if (LabelObjectFrame.LabelObject is IDataMappable
					&& !(LabelObjectFrame.LabelObject is ICounterObject)
					&& !(LabelObjectFrame.LabelObject is IDateTimeObject))
				{
					if (DataService.CurrentDataTable?.IsFromAddressBook == false &&
							DataService.CurrentDataTable != null &&
							DataService.CurrentDataTable.Rows.Count > 0)
					{
						if (!(DataService.CurrentDataTable.HasMyAddressBookColumn("AddressBook_" + LabelObjectFrame.LabelObject?.Name)))
						{
							canMapData = true;
						}
					}
				}

				return canMapData;
			}
		}

		/// <summary>
		/// True for address objects that cannot map data when there is no data table, or when the
		/// table has no "AddressBook_" column for this object. If such a column exists, both this
		/// property and CanMapData are false, so both icons stay hidden.
		/// </summary>
		private bool CanMapAddressList
		{
			get
			{
				if(LabelObjectFrame.LabelObject is IAddressObject && !CanMapData)
				{
					if(DataService.CurrentDataTable != null)
					{
						return DataService.CurrentDataTable?.HasMyAddressBookColumn("AddressBook_" + LabelObjectFrame.LabelObject?.Name) == false;
					}

					return true;
				}

				return false;
			}
		}

		public bool IsDataMapOpened { get { return DataMappingImageVW.DataMapOpened; } }

		protected IDYMOEventService EventService
		{
			get
			{
				if (_eventService == null) {
					_eventService = ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
				}

				return _eventService;
			}
		}
		#endregion

		#region Resize Adorner Private Methods

		/// <summary>
		/// Our frame must equal the contained LabelObjectFrame with a resize border
		/// </summary>
		private void SetFrame ()
		{
			// For an object at (20, 30) sized 100 x 50, the adorner is placed at (11, 21) and
			// sized 118 x 68.
			var location = new CGPoint (LabelObjectFrame.Frame.Location.X - HANDLE_SIZE, LabelObjectFrame.Frame.Location.Y - HANDLE_SIZE);
			var size = new CGSize (LabelObjectFrame.Frame.Size.Width + (HANDLE_SIZE * 2), LabelObjectFrame.Frame.Size.Height + (HANDLE_SIZE * 2));

			Frame = new CGRect (location, size);
		}

		private void OnLOFFrameChanged (NSNotification notification)
		{
			// The new frame must be set first, because the handles and icons are positioned from
			// Bounds and Frame.
			SetFrame ();
			UpdateHandleLocations ();
			ValidateErrorMessages();
			ShowDataMappingIcon();
		}

		void ShowDataMappingIcon()
		{
			// At most one mapping icon ends up visible: the address-list icon when
			// CanMapAddressList holds, otherwise the data icon when CanMapData holds.
			if(!CanMapAddressList)
			{
				if(DataMappingImageVW != null)
				{
					DataMappingImageVW.SetPositionBasedOnFrame(Frame);
					DataMappingImageVW.Hidden = !CanMapData;
				}

				if(AddressListMappingImageVW != null && !AddressListMappingImageVW.Hidden)
				{
					AddressListMappingImageVW.Hidden = true;
				}

				return;
			}
			
			if (AddressListMappingImageVW != null)
			{
				AddressListMappingImageVW.SetPositionBasedOnFrame(Frame);
				AddressListMappingImageVW.Hidden = !CanMapAddressList;
				AddressListMappingImageVW.RefreshControl();
			}

			if (DataMappingImageVW != null)
			{
				// CanMapAddressList being true requires CanMapData to be false, so this hides the
				// data icon.
				DataMappingImageVW.Hidden = !CanMapData;
			}
		}

        internal void ShowDataMappingControl()
        {
            ShowDataMappingIcon();
        }

        public void Dispose()
		{
			// Unregisters the frame observer, then disposes every line and handle built in
			// Initialize.
			NSNotificationCenter.DefaultCenter.RemoveObserver (ObserverToken);
			foreach(ResizeLine line in Lines)
			{
				line.Dispose();
			}

			foreach(ResizeHandle handle in Handles)
			{
				handle.Dispose();
			}
		}
		#endregion
	}
}
