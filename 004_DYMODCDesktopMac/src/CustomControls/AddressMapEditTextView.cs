/*
 * Implements the text view inside the address map edit box. It starts from an empty formatted text
 * in a default 12-point black Arial font and resizes its frame to the laid-out text whenever the
 * text changes. On every selection change it resets the typing attributes to that font, so newly
 * typed text always uses it. The preference service and the font are created on first use and then
 * cached.
 */
using System;
using CoreGraphics;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using AppKit;
using DYMO.Application.Mac;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class AddressMapEditTextView : MapEditTextView
    {
        #region Private Fields

        private IDesktopPreferenceService _desktopPrefService;

        private FontInfo _fontInfo;
        
        /// <summary>
        /// Resolved from the service locator on first access and cached; the constructor reads it
        /// before anything else, to set the default label object.
        /// </summary>
        private IDesktopPreferenceService DesktopPreferenceService
        {
            get
            {
                if (_desktopPrefService == null)
                {
                    _desktopPrefService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
                }
                return _desktopPrefService;
            }
        }
        
        /// <summary>
        /// Built once and reused, so initialization and every selection change apply the same font
        /// object.
        /// </summary>
        public FontInfo AddressMEBDefaultFont => _fontInfo ?? (_fontInfo = new FontInfo("Arial", 12, new DYMOSolidColorBrush(DYMOColor.LabelBlack)));

        #endregion
        
        public AddressMapEditTextView(CGSize cGSize)
        {
            SetLabelObject(DesktopPreferenceService.GetDefaultLabelObject<ITextObject>());

            // Receive notifications so we can resize the editor when the text changes and reset the typing attributes when the selection changes.
            this.TextDidChange += OnTextChanged;
            this.DidChangeSelection += OnSelectionChanged;

            InitializeFormattedText();

            SetBackground();
        }
        
        /// <summary>
        /// Replaces the text with a single empty span in the default font, which gives the empty
        /// editor a font to type with, then rebuilds the display. ResetContent on the edit box
        /// calls this to clear the editor.
        /// </summary>
        public void InitializeFormattedText()
        {
            DYMOFormattedText result = new DYMOFormattedText();
            result.AddTextSpanToLastLine(new TextSpan("", AddressMEBDefaultFont, ETextFitMode.AlwaysFit));
            FormattedText = result;

            SetMapEditBoxFromFormattedText();
        }
        
        // This is needed for Set and Save Default as button, HostTextInputHandler.FinishEditing
        public override bool ResignFirstResponder()
        {
            return true;
        }
        
        private void OnTextChanged(object sender, EventArgs e)
        {
            UpdateEditorSizeToContent();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            TypingAttributes = FormattedTextNativeHelper.CreateStringAttributes(AddressMEBDefaultFont).Dictionary;
        }
        
        /// <summary>
        /// Forces layout of the whole container, then sets the frame to the rectangle the text
        /// actually uses. With the unbounded container height and no bottom constraint, the view
        /// grows and shrinks with its lines.
        /// </summary>
        public void UpdateEditorSizeToContent()
        {
            LayoutManager.EnsureLayoutForTextContainer(TextContainer);
            Frame = LayoutManager.GetUsedRect(TextContainer);
        }

        protected override void SetFrame()
        {
            // Override base to avoid adjusting frame on initialization
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the two handlers subscribed in the constructor.
                this.TextDidChange -= OnTextChanged;
                this.DidChangeSelection -= OnSelectionChanged;
            }

            base.Dispose(disposing);
        }
    }
}
