namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// One material of a paper as the paper details list it: selected when it is the material
    /// shown, valid when the design shown comes in it.
    /// </summary>
    public class MaterialWrapper
    {
        public string Name { get; set; }

        public bool Selected { get; set; }

        public bool Valid { get; set; }
    }
}
