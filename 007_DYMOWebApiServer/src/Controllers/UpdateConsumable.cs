namespace DYMO.WebApi.Server.Controllers
{
    /// <summary>
    /// Request to move a label onto another label type.
    /// </summary>
    public class UpdateConsumable
    {
        public string CurrentLabelXml { get; set; }
        public string NewLabelName { get; set; }
    }
}
