namespace DYMO.WebApi.Server.Controllers
{
    /// <summary>
    /// Body of every JSON answer: whether the call succeeded, its value and an error text.
    /// </summary>
    public class DymoResponse
    {
        public bool Status { get; set; }
        public object ResponseValue { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// A response that has not succeeded yet.
        /// </summary>
        public static DymoResponse Create()
        {
            return new DymoResponse();
        }
    }
}
