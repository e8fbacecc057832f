/*
 * Builds custom menu items for AppKit menus, where the string and frame constructors of each item
 * create a matching view and hand it to the menu, either through DymoView on BaseMenuItem<T> or
 * through NSMenuItem.View. Header views draw a 150x18 text label, and one of them places a 14x14
 * named image beside it. Divider views draw a 2-point strip inside a filled box, and static header
 * views draw a headline-styled label. Each view stores its text before calling its layout method,
 * because that method reads the text once to build subviews, and later changes to it do not
 * redraw.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Menu item whose view is a plain text header; the header string goes both to the base menu
    /// item and to the view that draws it.
    /// </summary>
    public class HeaderMenuItem<T>
        : BaseMenuItem<T>
    {
        #region Constructors

        /// <summary>
        /// Used when the runtime wraps an existing native object; no header view is created here.
        /// </summary>
        public HeaderMenuItem(NativeHandle handle)
            : base(handle)
        {
        }

        public HeaderMenuItem(string header, T dymoTag = default(T))
            : base(header, dymoTag)
        {
            DymoView = new HeaderMenuItemView(header, this);
        }

        /// <summary>
        /// Lets the caller choose the view's frame, while the other constructor leaves sizing to
        /// the base view constructor.
        /// </summary>
        public HeaderMenuItem(string header, CGRect frame, T dymoTag = default(T))
            : base(header, dymoTag)
        {
            DymoView = new HeaderMenuItemView(header, this, frame);
        }

        #endregion Constructors
    }

    /// <summary>
    /// Selectable view drawing one header label, coloured with NotSelectedColor from
    /// BaseSelectableMenuItemView.
    /// </summary>
    public class HeaderMenuItemView
        : BaseSelectableMenuItemView
    {
        #region Constructors

        public HeaderMenuItemView(string header, NSMenuItem menuItem)
            : base(menuItem)
        {
            // Header must be set before LayoutControls, which copies it into the label only once.
            Header = header;
            LayoutControls();
        }

        public HeaderMenuItemView(string header, NSMenuItem menuItem, CGRect frame)
            : base(menuItem, frame, false)
        {
            Header = header;
            LayoutControls();
        }

        #endregion Constructors

        #region Properties

        string Header { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Places the label 15 points from the left and 6 up, 150 wide and 18 tall, so a longer
        /// header does not widen it.
        /// </summary>
        protected void LayoutControls()
        {
            var label = new NSTextField(new CGRect(new CGPoint(15, 6), new CGSize(150, 18)));
            label.SetLabelStyle(NSTextFieldExtension.EStyles.Body, NotSelectedColor);
            label.StringValue = Header;
            AddSubview(label);
        }

        #endregion Methods
    }

    /// <summary>
    /// Like HeaderMenuItem, but its view also shows an image looked up by iconName.
    /// </summary>
    public class IconHeaderMenuItem<T>
        : BaseMenuItem<T>
    {
        #region Constructors

        public IconHeaderMenuItem(NativeHandle handle)
            : base(handle)
        {
        }

        public IconHeaderMenuItem(string iconName, string header, T dymoTag = default(T))
            : base(header, dymoTag)
        {
            DymoView = new IconHeaderMenuItemView(iconName, header, this);
        }

        public IconHeaderMenuItem(string iconName, string header, CGRect frame, T dymoTag = default(T))
            : base(header, dymoTag)
        {
            DymoView = new IconHeaderMenuItemView(iconName, header, this, frame);
        }

        #endregion Constructors
    }

    /// <summary>
    /// Puts a 14x14 icon at x=15 and moves the label to x=40, which leaves an 11-point gap after
    /// the icon (15+14=29, 40-29=11).
    /// </summary>
    public class IconHeaderMenuItemView
        : BaseSelectableMenuItemView
    {
        #region Constructors

        public IconHeaderMenuItemView(string iconName, string header, NSMenuItem menuItem)
            : base(menuItem)
        {
            IconName = iconName;
            Header = header;
            LayoutControls();
        }

        public IconHeaderMenuItemView(string iconName, string header, NSMenuItem menuItem, CGRect frame)
            : base(menuItem, frame, false)
        {
            IconName = iconName;
            Header = header;
            LayoutControls();
        }

        #endregion Constructors

        #region Properties

        string Header { get; set; }
        string IconName { get; set; }

        #endregion Properties

        #region Methods

        protected void LayoutControls()
        {
            // The label keeps the same 150x18 size as in the plain header view and only moves
            // right to make room for the icon.
            var label = new NSTextField(new CGRect(new CGPoint(40, 6), new CGSize(150, 18)));
            label.StringValue = Header;
            label.SetLabelStyle(NSTextFieldExtension.EStyles.Body, NotSelectedColor);
            AddSubview(label);

            // With y=8 and height 14 the icon's centre sits at 15, matching the label's centre at
            // 6+18/2=15, so the two line up; an unknown image name gives a null image and the
            // image view stays empty.
            var image = new NSImageView(new CGRect(new CGPoint(15, 8), new CGSize(14, 14)));
            image.Image = NSImage.ImageNamed(IconName);
            AddSubview(image);
        }

        #endregion Methods
    }

    /// <summary>
    /// Menu item with an empty title and key equivalent that exists only to show a divider view.
    /// </summary>
    public class MenuDividerItem
        : NSMenuItem
    {
        #region Constructors

        public MenuDividerItem()
            : base("", "")
        {
            View = new MenuDividerItemView();
        }

        public MenuDividerItem(CGRect frame)
            : base("", "")
        {
            View = new MenuDividerItemView(frame);
        }

        #endregion Constructors
    }

    /// <summary>
    /// Box filled with the main UI colour that holds a thin divider strip; its default size is
    /// 200x30.
    /// </summary>
    public class MenuDividerItemView
        : AppKit.NSBox
    {
        #region Constructors

        public MenuDividerItemView()
        {
            FrameRect = new CGRect(new CGPoint(0, 0), new CGSize(200, 30));
            Initialize();
        }

        public MenuDividerItemView(CGRect frame)
        {
            FrameRect = frame;
            Initialize();
        }

        #endregion Constructors

        #region Properties

        AppKit.NSColor NotSelectedColor { get { return UIColors.UIMain; } }
        AppKit.NSColor DividerColor { get { return UIColors.BorderBrush; } }
        /// <summary>
        /// Holds the requested frame until Initialize copies it into Frame; LayoutControls then
        /// reads Frame.Width, so this order matters.
        /// </summary>
        CGRect FrameRect { get; set; }

        #endregion Properties

        #region Methods

        void Initialize()
        {
            Frame = FrameRect;
            BoxType = AppKit.NSBoxType.NSBoxCustom;
            BorderType = AppKit.NSBorderType.NoBorder;
            TitlePosition = AppKit.NSTitlePosition.NoTitle;
            FillColor = NotSelectedColor;
            // Zero margins let the divider strip run from edge to edge of the box.
            ContentViewMargins = new CGSize(0, 0);
            LayoutControls();
        }

        void LayoutControls()
        {
            // With the default 30-point height, y=14 and height 2 centre the strip: (30-2)/2=14. A
            // custom frame keeps y=14 whatever its height, and the width is read only once, so a
            // later resize does not stretch the strip.
            var divider = new AppKit.NSBox(new CGRect(new CGPoint(0, 14), new CGSize(Frame.Width, 2)));
            divider.FillColor = DividerColor;
            divider.BorderColor = DividerColor;
            divider.BoxType = AppKit.NSBoxType.NSBoxCustom;
            divider.TitlePosition = AppKit.NSTitlePosition.NoTitle;
            AddSubview(divider);
        }

        #endregion Methods
    }

    /// <summary>
    /// Header item that cannot be selected: its view is a plain NSBox rather than a
    /// BaseSelectableMenuItemView.
    /// </summary>
    public class StaticMenuHeaderItem
        : NSMenuItem
    {
        #region Constructors

        public StaticMenuHeaderItem(string header)
            : base(header, "")
        {
            View = new StaticMenuHeaderItemView(header);
        }

        #endregion Constructors
    }

    public class StaticMenuHeaderItemView
        : AppKit.NSBox
    {
        #region Constructors

        public StaticMenuHeaderItemView(string header)
        {
            // Frame is set directly before Initialize, so the label is laid out inside a 200x30
            // box.
            Frame = new CGRect(new CGPoint(0, 0), new CGSize(200, 30));
            Header = header;
            Initialize();
        }

        public StaticMenuHeaderItemView(string header, CGRect frame)
        {
            Frame = frame;
            Header = header;
            Initialize();
        }

        #endregion Constructors

        #region Properties

        AppKit.NSColor NotSelectedColor { get { return UIColors.UIMain; } }
        string Header { get; set; }

        #endregion Properties

        #region Methods

        void Initialize()
        {
            BoxType = AppKit.NSBoxType.NSBoxCustom;
            BorderType = AppKit.NSBorderType.NoBorder;
            TitlePosition = AppKit.NSTitlePosition.NoTitle;
            FillColor = NotSelectedColor;
            ContentViewMargins = new CGSize(0, 0);
            LayoutControls();
        }

        void LayoutControls()
        {
            var label = new NSTextField(new CGRect(new CGPoint(15, 6), new CGSize(150, 18)));
            label.StringValue = Header;
            // HeadLine style sets this static header apart from the Body-styled headers above.
            label.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, NotSelectedColor);
            AddSubview(label);
        }

        #endregion Methods
    }
}
