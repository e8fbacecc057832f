using AppKit;
using CoreGraphics;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A cursor that an element of the label edit control pushes or pops: the cursor image and
    /// who asked for it. Packets are cached by their owners, so a pop reaches the cursor pushed.
    /// </summary>
    public class CursorPacket
    {
        #region constants

        /// <summary>
        /// The pointer shown over a label object.
        /// </summary>
        public const string POINTERIMAGENAME = "cursor_pointer";

        /// <summary>
        /// The cursor shown while label objects are dragged.
        /// </summary>
        public const string DRAGIMAGENAME = "cursor_drag";

        #endregion

        /// <param name="hotSpotX">The hot spot across the image, as a fraction of its width.</param>
        /// <param name="hotSpotY">The hot spot down the image, as a fraction of its height.</param>
        public CursorPacket(string imageName, string identifier, float hotSpotX = 0.5f, float hotSpotY = 0.5f)
        {
            ImageName = imageName;
            Identifier = identifier;
            Image = NSImage.ImageNamed(imageName);
            HotSpot = Image == null ? CGPoint.Empty : new CGPoint(Image.Size.Width * hotSpotX, Image.Size.Height * hotSpotY);
        }

        public string ImageName { get; }

        /// <summary>
        /// The owner of the cursor, usually the label object's name.
        /// </summary>
        public string Identifier { get; }

        public NSImage Image { get; }

        public CGPoint HotSpot { get; }
    }
}
