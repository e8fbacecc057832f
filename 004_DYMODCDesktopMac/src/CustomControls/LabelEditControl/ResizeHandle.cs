/*
 * Represents one square grab point on the adorner around a label object, styled as a box with a
 * 1-point blue border. Its ThumbData records which corner or edge center it is, which axes it
 * resizes, and which resize mode it uses. A mouse-down hands that ThumbData to the
 * LabelObjectFrame, and entering or leaving the handle pushes or pops a direction-specific cursor
 * through the event service. Each mouse handler returns early when the object does not support
 * resizing.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Controls.AllPlatforms.LabelEditing;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common;
using ServiceLocator = DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.Controls.AllPlatforms;


namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	[Register ("ResizeHandle")]
	public class ResizeHandle : NSBox
	{
		private CursorPacket _cursorPacket;
		private IDYMOEventService _eventService;

		public ResizeHandle(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public ResizeHandle(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public ResizeHandle (CGRect frame, LabelObjectFrame lof, EThumbLocation loc)
		{
			Frame = frame;
			LabelObjectFrame = lof;

			// initialize our thumb data
			ThumbData = new ThumbData();
			ThumbData.Location = loc;
			ThumbData.ResizeMode = EResizeMode.TransformationAndTranslation;
			// Handles on the right, bottom and bottom-right get TransformationOnly; every other
			// location uses TransformationAndTranslation.
			if (ThumbData.Location == EThumbLocation.BottomRight ||
				ThumbData.Location == EThumbLocation.RightCenter ||
				ThumbData.Location == EThumbLocation.BottomCenter)
			{
				ThumbData.ResizeMode = EResizeMode.TransformationOnly;
			}
			// Corners resize both axes, top and bottom centers resize vertically, and left and
			// right centers resize horizontally.
			ThumbData.ResizeType = EThumbResizeType.Both;
			if (loc == EThumbLocation.TopCenter || loc == EThumbLocation.BottomCenter)
			{
				ThumbData.ResizeType = EThumbResizeType.Vertical;
			}
			else if (loc == EThumbLocation.LeftCenter || loc == EThumbLocation.RightCenter)
			{
				ThumbData.ResizeType = EThumbResizeType.Horizontal;
			}

			Initialize ();
		}

		private void Initialize ()
		{
			BoxType = NSBoxType.NSBoxCustom;
			TitlePosition = NSTitlePosition.NoTitle;
			BorderType = NSBorderType.LineBorder;
			BorderColor = UIColors.DYMOBlue;
			ContentViewMargins = new CGSize ();
			BorderWidth = 1f;
			PostsFrameChangedNotifications = true;
		}

		public override void UpdateTrackingAreas ()
		{
			// Replaces the old tracking area with one over the current Bounds each time AppKit
			// asks, so hover tracking follows the frames set by UpdateHandleLocations.
			if (_trackingArea != null)
			{
				RemoveTrackingArea (_trackingArea);
			}

			_trackingArea = new NSTrackingArea (Bounds,
				NSTrackingAreaOptions.MouseEnteredAndExited |
				NSTrackingAreaOptions.MouseMoved |
				NSTrackingAreaOptions.ActiveInKeyWindow |
				NSTrackingAreaOptions.ActiveAlways,
				this,
				null);
			AddTrackingArea (_trackingArea);
		}

		private NSTrackingArea _trackingArea { get; set; }

		public override void MouseDown (NSEvent theEvent)
		{
			if (!LabelObjectFrame.SupportsResize)
			{
				return;
			}

			// Base is not called, so the click is handled here alone. ResetLastMousePosition is
			// published after the frame enters resize mode with this handle's ThumbData.
			LabelObjectFrame.PutInResizeMode (ThumbData);

			EventService.GetEvent<ResetLastMousePosition>().Publish(true, null);
		}

		public override void MouseEntered (NSEvent theEvent)
		{
			base.MouseEntered (theEvent);

			if (!LabelObjectFrame.SupportsResize)
			{
				return;
			}

			// Push and pop use the same cached CursorPacket, so each exit matches the packet its
			// enter pushed.
			EventService.GetEvent<PushLECCursor>().Publish(CursorPacket, null);
		}

		public override void MouseExited (NSEvent theEvent)
		{
			base.MouseExited (theEvent);

			if (!LabelObjectFrame.SupportsResize)
			{
				return;
			}

			EventService.GetEvent<PopLECCursor>().Publish(CursorPacket, null);
		}

		#region Protected Properties

		private string LabelObjectName { get { return LabelObjectFrame.ViewModel.LabelObject.Name; } }

		/// <summary>
		/// Built on first use and cached, so it keeps the cursor name and object name from that
		/// moment.
		/// </summary>
		protected CursorPacket CursorPacket
		{
			get
			{
				if (_cursorPacket == null) {
					_cursorPacket = new CursorPacket (CursorImageName, LabelObjectName);
				}

				return _cursorPacket;
			}
		}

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

		#region Public Properties/Methods

		public ThumbData ThumbData { get; set; }

		protected LabelObjectFrame LabelObjectFrame { get; set; }

		protected string CursorImageName
		{
			get
			{
				// Stays empty when the object cannot be resized. Otherwise opposite handles share
				// a cursor; for example, TopLeft and BottomRight both use "cursor_nw_se".
				string cursorImageName = "";

				if (!LabelObjectFrame.SupportsResize)
				{
					return cursorImageName;
				}

				switch (ThumbData.Location)
				{
					case EThumbLocation.TopCenter:
					case EThumbLocation.BottomCenter:
						cursorImageName = "cursor_ns";
						break;

					case EThumbLocation.RightCenter:
					case EThumbLocation.LeftCenter:
						cursorImageName = "cursor_ew";
						break;

					case EThumbLocation.TopLeft:
					case EThumbLocation.BottomRight:
						cursorImageName = "cursor_nw_se";
						break;

					case EThumbLocation.BottomLeft:
					case EThumbLocation.TopRight:
						cursorImageName = "cursor_ne_sw";
						break;
				}

				return cursorImageName;
			}
		}

		#endregion
	}
}
