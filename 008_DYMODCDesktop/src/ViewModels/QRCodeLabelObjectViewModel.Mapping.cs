namespace DYMO.DCDesktop.ViewModels
{
    public partial class QRCodeLabelObjectViewModel
    {
        /// <summary>
        /// Maps the chosen column into the code; a null or empty column leaves it unmapped.
        /// </summary>
        private void UpdateMapping()
        {
            if (!string.IsNullOrEmpty(MappedColumn))
                LabelObject.AddMapping(MappedColumn);
        }
    }
}
