namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Text field cell that draws, edits and selects its text centred in the cell's height, so
    /// the caret lines up with the drawn text: the password field's cell without its insets.
    /// </summary>
    public class VerticallyCenteredTextFieldCell : DYMOPasswordTextFieldCell
    {
        public VerticallyCenteredTextFieldCell()
        {
            PaddingLeft = 0;
            PaddingRight = 0;
        }
    }
}
