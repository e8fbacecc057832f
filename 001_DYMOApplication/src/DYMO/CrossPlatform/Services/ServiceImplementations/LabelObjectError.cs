using System;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// A label object that cannot be rendered with the data of one row. Two errors are equal when
    /// they name the same object and row.
    /// </summary>
    public class LabelObjectError : IEquatable<LabelObjectError>
    {
        #region constructors

        public LabelObjectError(string labelObjectName, int errorRowNumber)
        {
            LabelObjectName = labelObjectName;
            ErrorRowNumber = errorRowNumber;
        }

        #endregion

        #region properties

        public string LabelObjectName { get; }

        /// <summary>The data row: 0-based from the service.</summary>
        public int ErrorRowNumber { get; }

        #endregion

        #region methods

        public bool Equals(LabelObjectError other)
        {
            return other != null && other.LabelObjectName == LabelObjectName && other.ErrorRowNumber == ErrorRowNumber;
        }

        public override bool Equals(object obj) => Equals(obj as LabelObjectError);

        public override int GetHashCode() => HashCode.Combine(LabelObjectName, ErrorRowNumber);

        #endregion
    }
}
