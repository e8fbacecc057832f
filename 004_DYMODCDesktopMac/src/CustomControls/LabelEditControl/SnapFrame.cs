/*
 * Overlays snap guide lines on the label editor. Callers add, remove or clear SnapLineViewModel
 * entries and then call Refresh. DrawRect then strokes a line between each entry's two points,
 * which are given in inches. The points are converted to pixels using a Resolution built from the
 * screen DPI and the frame's scale factor. Edge lines (IsLabelEdge) use the warning colour, right
 * or bottom responder lines are green, and all others use the standard DYMO colour.
 */
using System.Collections.Generic;
using CoreGraphics;
using AppKit;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	public class SnapFrame : NSView
	{

		#region Private Variables
		float ScaleFactor;
		Resolution _resolution;
		#endregion

		#region Constructors

		/// <summary>
		/// The public constructor chains to this one, so Snaps is created before any snap is added.
		/// </summary>
		SnapFrame () : base ()
		{
			Snaps = new List<SnapLineViewModel> ();
		}

		public SnapFrame (CGRect frame, float scaleFactor) : this ()
		{
			Frame = frame;
			ScaleFactor = scaleFactor;
		}
		#endregion

		#region Properties

		protected Resolution Resolution {
			get {
				if (_resolution == null) {
					var screenResolution = ServiceLocator.Instance.CreateTypeFromInterface<IScreenResolutionFactory> ().ScreenResolution.DPI;
					_resolution = new Resolution (screenResolution, ScaleFactor);
				}
				// Scale is reassigned on every access, so the cached resolution follows
				// ScaleFactor while the screen DPI is read only once.
				_resolution.Scale = ScaleFactor;
				return _resolution;
			}

		}

		private List<SnapLineViewModel> Snaps { get; set; }
		#endregion

		#region Methods

		public void AddSnap (SnapLineViewModel vm)
		{
			Snaps.Add (vm);
		}

		public void RemoveSnap (SnapLineViewModel vm)
		{
			if ((Snaps == null) || (Snaps.Count == 0)) {
				return;
			}

			Snaps.Remove (vm);
		}

		public void ClearSnap ()
		{
			if (Snaps == null)
				return;
			Snaps.Clear ();
		}

		public void Refresh ()
		{
			NeedsDisplay = true;
		}

		public override void DrawRect (CGRect dirtyRect)
		{
			base.DrawRect (dirtyRect);
			DrawSnaps ();
		}
		#endregion



		#region Implementation
		void DrawSnaps ()
		{
			if ((Snaps == null) || (Snaps.Count == 0)) {
				return;
			}

			foreach (var s in Snaps) {
				DrawLine (s.Point1, s.Point2, GetSnapLineColor(s));
			}
		}

		private void DrawLine (DYMOPoint pt1, DYMOPoint pt2, NSColor lineColor)
		{
			var path = new NSBezierPath () {
				LineWidth = 1,
			};

			lineColor.SetStroke ();

			// Points are converted from inches to view pixels at the current scale before
			// stroking.
			var p1 = MacResolutionHelper.ToScaledPixelFromInches (pt1, Resolution);
			var p2 = MacResolutionHelper.ToScaledPixelFromInches (pt2, Resolution);

			path.MoveTo (p1.CGPoint());
			path.LineTo (p2.CGPoint());
			path.Stroke ();
			path.ClosePath ();
		}

		private NSColor GetSnapLineColor(SnapLineViewModel vm)
		{
			NSColor color = UIColors.DYMOColor;

			// IsLabelEdge is checked first, so an edge line that is also a right or bottom
			// responder line is still drawn in the warning colour.
			if (vm.Payload.IsLabelEdge) {
				color = UIColors.Warning;
			} else if (vm.Payload.ResponderSnapLine == Controls.AllPlatforms.SnapLines.ESnapLine.ResponderRight || 
				vm.Payload.ResponderSnapLine == Controls.AllPlatforms.SnapLines.ESnapLine.ResponderBottom) {

				color = UIColors.Green;
			}

			return color;
		}

		#endregion

	}
}
