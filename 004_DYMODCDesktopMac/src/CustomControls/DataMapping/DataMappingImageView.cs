/*
 * Shows a small icon on a label object that, when clicked, toggles a popover hosting a
 * DataMappingListControl built for that object. Initialization loads the popover controller from
 * the PopOver storyboard, wraps it in a DYMOPopOver and adds the list control once, guarded by
 * _controlsAlreadyAdded. Hovering publishes PushLECCursor and PopLECCursor events carrying a
 * lazily created CursorPacket. A single click arms DataMapOpened in MouseDown, so that MouseUp
 * refreshes the list and then opens or closes the popover.
 */
using CoreGraphics;
using DYMO.DCDesktop.Mac.Helpers;
using AppKit;
using DYMO.Application.Mac.Styles;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using CoreText;
using Foundation;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.DCDesktop.Mac.CustomControls.DataMapping
{
	public class DataMappingImageView : NSImageView
	{
		#region Constants

		private const float POPOVER_WIDTH = 190f;
		private const float POPOVER_HEIGHT = 200f;

		#endregion


		#region Variables

		protected DYMOPopOver dymoPO;
		protected PopOverController popoverVC;

		protected DataMappingListControl DMControl;


		private IDYMOEventService _eventService;
		private string _iconImage;
		private CursorPacket _cursorPacket;

		#endregion

		#region Properties
		protected bool _controlsAlreadyAdded { get; set; }

		protected IDYMOEventService EventService {
			get {
				if (_eventService == null) {
					_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
				}
				return _eventService;
			}
		}

		public bool DataMapOpened { get; set; }

		public ILabelObject LabelObject { get; set; }

		public string IconImage {
			get { return _iconImage; }
			set {
				_iconImage = value;
				Image = NSImage.ImageNamed(_iconImage);
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// LabelObject must be assigned before Initialize, because SetPopOverControls passes it to
		/// the DataMappingListControl it builds.
		/// </summary>
		public DataMappingImageView (ILabelObject labelObj) : base ()
		{
			LabelObject = labelObj;
			Initialize ();
		}

		public DataMappingImageView (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		public DataMappingImageView (CGRect frameRect) : base (frameRect)
		{
			Initialize ();
		}
		#endregion



		#region Methods
		void Initialize ()
		{
			WantsLayer = true;
			Image = NSImage.ImageNamed ("data-selector-icon");
			// The icon starts hidden, so a caller has to clear Hidden to show it.
			Hidden = true;

			var sb = NSStoryboard.FromName ("PopOver", null);
			popoverVC = (PopOverController)sb.InstantiateControllerWithIdentifier ("PopOver");

			dymoPO = new DYMOPopOver (POPOVER_WIDTH, POPOVER_HEIGHT, true, false);
			dymoPO.SetViewController (popoverVC);

			SetPopOverControls ();
		}

		public void SetPositionBasedOnFrame (CGRect frameRect)
		{
			// Only the given frame's width is used. The 14x14 icon is pinned 60 points left of the
			// right edge at y = 3, so a frame 200 wide puts it at x = 140.
			Frame = new CGRect (frameRect.Width - 60, 3, 14, 14);
		}

		void SetPopOverControls ()
		{
			if (!_controlsAlreadyAdded) {
				dymoPO.SetWindowSize (POPOVER_WIDTH, POPOVER_HEIGHT);

				DMControl = new DataMappingListControl (LabelObject, new CGRect (0, 0, POPOVER_WIDTH, POPOVER_HEIGHT));
				dymoPO.AddSubView (DMControl);

				_controlsAlreadyAdded = true;
			}
		}

		public CursorPacket CursorPacket
		{
			get {
				// The packet is created once and then reused, so the same instance is pushed on
				// enter and popped on exit.
				if (_cursorPacket == null)
					_cursorPacket = new CursorPacket (CursorPacket.POINTERIMAGENAME, LabelObject.Name, 0.25f, 0.1f);

				return _cursorPacket;
			}
		}

		#endregion


		#region Overrides

		public override void MouseEntered (NSEvent theEvent)
		{
			base.MouseEntered (theEvent);
			EventService.GetEvent<PushLECCursor>().Publish(CursorPacket);
		}

		public override void MouseExited (NSEvent theEvent)
		{
			base.MouseExited (theEvent);
			EventService.GetEvent<PopLECCursor>().Publish(CursorPacket);
		}

		public override void MouseDown (NSEvent theEvent)
		{
			base.MouseDown (theEvent);
			// Only a single click arms the toggle. A double click leaves DataMapOpened false, so
			// MouseUp does nothing.
			DataMapOpened = false;
			if (theEvent.ClickCount == 1) {
				DataMapOpened = true;
			}
		}

		public override void MouseUp (NSEvent theEvent)
		{
			base.MouseUp (theEvent);

			// The list is refreshed before the toggle, so it reflects current data. An open
			// popover is closed, and a closed one is shown at the bottom right of this view.
			if (DataMapOpened && (DMControl != null)) {
				DMControl.RefreshControls ();
				DataMapOpened = false;
				if (dymoPO.Showing) {
					dymoPO.CloseWindow ();
				} else {
					dymoPO.ShowWindow (this, EPopOverPlacement.BottomRight, 0f, 62f);
				}
			}
		}
		#endregion
	}
}
