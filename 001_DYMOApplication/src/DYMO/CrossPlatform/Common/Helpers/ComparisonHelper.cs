namespace DYMO.CrossPlatform.Common.Helpers
{
    public static class ComparisonHelper
    {
        /// <summary>
        /// Equals that takes nulls: two nulls are equal, a null and a value are not.
        /// </summary>
        public static bool AreEqual<T>(T first, T second) where T : class
        {
            return first == null ? second == null : first.Equals(second);
        }
    }
}
