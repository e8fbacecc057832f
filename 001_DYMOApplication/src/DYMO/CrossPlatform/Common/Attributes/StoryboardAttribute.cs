using System;

namespace DYMO.CrossPlatform.Common.Attributes
{
    /// <summary>
    /// Names the storyboard, and the controller in it, that shows the view model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class StoryboardAttribute : Attribute
    {
        public StoryboardAttribute(string storyboardName, string storyboardID)
        {
            StoryboardName = storyboardName;
            StoryboardID = storyboardID;
        }

        public string StoryboardName { get; }

        public string StoryboardID { get; }
    }
}
