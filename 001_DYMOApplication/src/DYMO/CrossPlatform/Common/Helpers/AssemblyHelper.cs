/*
 * Answers IAssemblyHelper with the assembly in which a type is declared.
 */
using System;
using System.Reflection;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CrossPlatform.Common.Helpers
{
    [DYMOExport(typeof(IAssemblyHelper), true)]
    public class AssemblyHelper : IAssemblyHelper
    {
        public Assembly AssemblyForType(Type type)
        {
            // A null type throws NullReferenceException here.
            return type.Assembly;
        }
    }
}
