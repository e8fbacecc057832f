/*
 * Checks the label edit control's cursor stack, driven by push and pop events. Popping a cursor
 * that is not on top leaves the shown cursor as it is. Popping the top cursor brings back the one
 * beneath it.
 */
using AppKit;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.Tests.DCDesktop;
using Foundation;
using Xunit;

namespace DYMO.Tests.DCDesktopMacCanvas
{
    public class CursorTests
    {
        [Fact]
        public void OnlyThePopOfTheCursorShownGivesBackThePushedOneBefore()
        {
            // Touching Instance sets up the host before its event service is requested.
            _ = DesignerHost.Instance;
            var events = DesignerHost.Service<IDYMOEventService>();
            var control = new LabelEditControl(new NSCoder());
            new NSWindow { ContentView = new NSView() }.ContentView.AddSubview(control);
            var drag = new CursorPacket(CursorPacket.DRAGIMAGENAME, nameof(LabelEditControl));
            var resize = new CursorPacket("cursor_ns", "Text0");

            events.GetEvent<PushLECCursor>().Publish(drag);
            Assert.Same(drag.Image, NSCursor.CurrentCursor.Image);

            // A handle gives back a cursor that is no longer shown: nothing changes.
            events.GetEvent<PushLECCursor>().Publish(resize);
            // The drag cursor is popped while resize is on top, so resize stays shown.
            events.GetEvent<PopLECCursor>().Publish(drag);
            Assert.Same(resize.Image, NSCursor.CurrentCursor.Image);

            events.GetEvent<PopLECCursor>().Publish(resize);
            Assert.Same(drag.Image, NSCursor.CurrentCursor.Image);
        }
    }
}
