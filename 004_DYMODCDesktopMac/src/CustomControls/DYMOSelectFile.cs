/*
 * Lets the user choose a file, shows only its file name, and switches between a Browse button and
 * a Remove button. Both buttons share one frame at the right edge, and UpdateButtons shows exactly
 * one of them, depending on whether Path is empty. Browse awaits the user-interaction service's
 * open-file dialog and assigns the result to Path. Remove assigns an empty string. The Path setter
 * raises OnValueChanged and then refreshes the text and the buttons.
 */
using System;
using System.IO;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;


namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOSelectFile")]
    public class DYMOSelectFile : NSView, IPropertyChangedNotification
    {
	    /// <summary>
	    /// Layout constants, in points, for the right-hand button column and the gap before it.
	    /// </summary>
	    private const int ButtonWidth = 80;
	    private const int ButtonSpacing = 3;

	    private NSButton _selectBtn;
	    private NSButton _removeBtn;
	    private NSTextField _textField;

	    private bool _enabled = true;
	    /// <summary>
	    /// Relies on the subviews already existing; every constructor creates them first.
	    /// </summary>
	    public bool Enabled
	    {
		    get { return _enabled; }
		    set
		    {
			    _enabled = value;
			    _selectBtn.Enabled = value;
			    _removeBtn.Enabled = value;
			    _textField.Enabled = value;
		    }
	    }

	    private string _path;
	    public string Path 
	    { 
		    get
		    {
			    return _path;
		    }
		    // Equal values return early. Any value that is not an existing file is stored as an
		    // empty string. The event is raised even when that conversion leaves the stored value
		    // unchanged, for example a missing path assigned while Path was null.
		    set
		    {
			    if (_path == value)
			    {
				    return;
			    }
			    
			    _path = File.Exists(value) ? value : string.Empty;
			    OnValueChanged?.Invoke(this, EventArgs.Empty);
			    UpdatePath();
			    UpdateButtons();
		    }
	    }

	    private string _filter;
	    public string Filter
	    {
		    get
		    {
			    return _filter;
		    }
		    set
		    {
			    _filter = value;
		    }
	    }

		public event EventHandler OnValueChanged;

        /// <summary>
        /// Only the frame constructor lays out at once; the other constructors get their layout on
        /// the next SetFrameSize.
        /// </summary>
        public DYMOSelectFile()
        {
	        AddSubviews();
        }
        
        [Export("initWithFrame:")]
        public DYMOSelectFile(CGRect frame) : base(frame)
        {
	        AddSubviews();
	        LayoutSubviews();
        }

        public DYMOSelectFile(ObjCRuntime.NativeHandle handle) : base(handle)
        { 
	        AddSubviews();
        }

        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            LayoutSubviews();
        }

        /// <summary>
        /// Detaches the button handlers so the buttons no longer call back into this view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
	        if (disposing)
	        {
		        Unsubscribe();
	        }
	        base.Dispose(disposing);
        }        
        
        private void AddSubviews()
        {
	        _selectBtn = new NSButton();
	        SetButtonStyle(_selectBtn, MainWindowLoc.BrowseButtonCaption);
	        AddSubview(_selectBtn);
	        
	        _removeBtn = new NSButton();
	        SetButtonStyle(_removeBtn, MainWindowLoc.RemoveButtonCaption);
	        AddSubview(_removeBtn);
	        
	        _textField = new NSTextField();
	        _textField.SetLabelStyle(NSTextFieldExtension.EStyles.ListItemStyle);
	        AddSubview(_textField);
	        
	        Subscribe();
        }

        private void SetButtonStyle(NSButton button, string title)
        {
	        button.Bordered = false;
	        button.Cell.BackgroundColor = UIColors.UIMain;
	        button.Font = UIFonts.UIFont(EFontStyle.BodyNormalStyle);
	        var textStyle = new NSMutableParagraphStyle();
	        textStyle.Alignment = NSTextAlignment.Center;
	        var foregroundAttributes = new NSStringAttributes
	        {
		        ForegroundColor = UIColors.DYMOColor,
		        ParagraphStyle = textStyle,
	        };
	        var attributedTitle = new NSAttributedString(title, foregroundAttributes);
	        button.AttributedTitle = attributedTitle;
        }

        private void Subscribe()
        {
	        _selectBtn.Activated += SelectButton_Activated;
	        _removeBtn.Activated += RemoveButton_Activated;
        }

        private void Unsubscribe()
        {
	        _selectBtn.Activated -= SelectButton_Activated;
	        _removeBtn.Activated -= RemoveButton_Activated;
        }

        /// <summary>
        /// With a frame 300 wide, the text field is 0..204 (300-80-3-13) and both buttons sit at
        /// x=207 with width 80, at full height.
        /// </summary>
        private void LayoutSubviews()
        {
	        var padding = 13;
	        _textField.Frame = new CGRect(0, 0, Frame.Width - ButtonWidth - ButtonSpacing - padding, Frame.Height);
	        _selectBtn.Frame = new CGRect(Frame.Width - ButtonWidth - padding, 0, ButtonWidth, Frame.Height);
	        _removeBtn.Frame = new CGRect(Frame.Width - ButtonWidth - padding, 0, ButtonWidth, Frame.Height);
	        UpdateButtons();
        }

        private void UpdateButtons()
        {
	        if (string.IsNullOrEmpty(Path))
	        {
		        _selectBtn.Hidden = false;
		        _removeBtn.Hidden = true;
	        }
	        else
	        {
		        _selectBtn.Hidden = true;
		        _removeBtn.Hidden = false;
	        }
        }

        private void UpdatePath()
        {
	        // Only the last path component is shown; the full path stays in Path.
	        _textField.StringValue = string.IsNullOrEmpty(Path) ? string.Empty : System.IO.Path.GetFileName(Path);
        }

        /// <summary>
        /// The chosen path, with Filter passed through unchanged, goes through the Path setter, so
        /// a missing file or empty result clears the selection.
        /// </summary>
        private async void SelectButton_Activated(object sender, EventArgs e)
        {
	        Path = await ServiceLocator.Instance
		        .CreateTypeFromInterface<IUserInteractionHelper>()
		        .BrowseForOpenFile(null, Filter);
        }

        private void RemoveButton_Activated(object sender, EventArgs e)
        {
	        Path = string.Empty;
        }
    }
}
