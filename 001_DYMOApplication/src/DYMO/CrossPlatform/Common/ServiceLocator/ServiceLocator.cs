using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DYMO.CrossPlatform.Common.ServiceLocator
{
    /// <summary>
    /// Creates the classes that the assemblies added to it export with DYMOExport or
    /// DYMOServiceExport, by the contract interface they are exported for.
    /// </summary>
    public class ServiceLocator
    {
        #region nested types

        private class Export
        {
            public Type Type;
            public DYMOExportAttribute Attribute;
        }

        #endregion

        #region fields

        private readonly object _lock = new object();
        private readonly List<Assembly> _assemblies = new List<Assembly>();
        private readonly List<Export> _exports = new List<Export>();
        private readonly Dictionary<Type, object> _sharedInstances = new Dictionary<Type, object>();

        #endregion

        #region properties

        public static ServiceLocator Instance { get; } = new ServiceLocator();

        #endregion

        #region constructors

        private ServiceLocator()
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Loads the assembly by name and registers the classes it exports. An assembly added twice
        /// is registered once. An assembly that cannot be loaded is logged and left out, so
        /// requests for its contracts fail when they are made.
        /// </summary>
        public void AddAssemblyToLocator(string assemblyName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(new AssemblyName(assemblyName));
            }
            catch (Exception e) when (e is System.IO.FileNotFoundException || e is System.IO.FileLoadException || e is BadImageFormatException)
            {
                DYMOLog.Error(new InvalidOperationException($"Assembly '{assemblyName}' could not be added to the service locator.", e));
                return;
            }

            lock (_lock)
            {
                if (_assemblies.Contains(assembly))
                    return;
                _assemblies.Add(assembly);
                foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
                {
                    foreach (DYMOExportAttribute attribute in type.GetCustomAttributes<DYMOExportAttribute>(false))
                        _exports.Add(new Export { Type = type, Attribute = attribute });
                }
            }
        }

        /// <summary>
        /// The one shared instance of the service exported for T, created on first Value.
        /// </summary>
        public Lazy<T> CreateServiceFromInterface<T>()
        {
            Export export = FindExports(typeof(T)).First();
            return new Lazy<T>(() => (T)GetSharedInstance(export.Type));
        }

        /// <summary>
        /// An instance of the class exported for T: a new one on each call, or the shared one when
        /// the export is shared.
        /// </summary>
        public T CreateTypeFromInterface<T>()
        {
            return (T)Create(FindExports(typeof(T)).First());
        }

        /// <summary>
        /// One lazy instance for each class exported for T; an empty list when none is.
        /// </summary>
        public IEnumerable<Lazy<T>> CreateMany<T>()
        {
            return FindExports(typeof(T), false).Select(export => new Lazy<T>(() => (T)Create(export))).ToList();
        }

        /// <summary>
        /// The exports of the contract in the order their assemblies were added. Exports marked
        /// as override replace the others.
        /// </summary>
        private List<Export> FindExports(Type contract, bool required = true)
        {
            List<Export> exports;
            lock (_lock)
            {
                exports = _exports.Where(e => e.Attribute.ContractType == contract).ToList();
                // A contract that nothing exports under its own name is served by the exports of
                // the contracts that extend it (IDesktopPreferenceService serves IPreferenceService).
                if (exports.Count == 0)
                    exports = _exports.Where(e => contract.IsAssignableFrom(e.Attribute.ContractType)).ToList();
            }

            if (exports.Any(e => e.Attribute.Override))
                exports = exports.Where(e => e.Attribute.Override).ToList();
            if (required && exports.Count == 0)
                throw new InvalidOperationException($"No class is exported for {contract.FullName} in the assemblies added to the service locator.");
            return exports;
        }

        private object Create(Export export)
        {
            return export.Attribute.IsShared ? GetSharedInstance(export.Type) : Activator.CreateInstance(export.Type, true);
        }

        /// <summary>
        /// One instance per class, so a class exported for several contracts is shared by all of
        /// them.
        /// </summary>
        private object GetSharedInstance(Type type)
        {
            lock (_lock)
            {
                if (!_sharedInstances.TryGetValue(type, out object instance))
                {
                    instance = Activator.CreateInstance(type, true);
                    _sharedInstances[type] = instance;
                }
                return instance;
            }
        }

        #endregion
    }
}
