using System;

namespace DYMO.CrossPlatform.Common.ServiceLocator
{
    /// <summary>
    /// Marks a class that the ServiceLocator creates for a contract interface. A class may be
    /// exported for several contracts. The attribute is not inherited, so a derived class is
    /// exported only for the contracts it names itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class DYMOExportAttribute : Attribute
    {
        #region constructors

        /// <param name="contractType">The interface the class is requested by.</param>
        /// <param name="isShared">True: every request gets the one shared instance. False: each
        /// CreateTypeFromInterface request gets a new instance.</param>
        public DYMOExportAttribute(Type contractType, bool isShared = false)
        {
            ContractType = contractType;
            IsShared = isShared;
        }

        #endregion

        #region properties

        public Type ContractType { get; }

        public bool IsShared { get; }

        /// <summary>
        /// An export marked as override replaces the other exports of the same contract.
        /// </summary>
        public bool Override { get; set; }

        #endregion
    }
}
