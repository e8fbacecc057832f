/*
 * Tests the service locator against exports declared in this assembly. A service export gives one
 * shared instance, and a type export gives a new instance on each call. CreateMany gives every
 * export of a contract, and an export marked Override hides the export it overrides. A contract
 * with no export throws on single creation but gives an empty CreateMany. The Locator property
 * adds this test assembly by name before each use.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using Xunit;

namespace DYMO.Tests.Common
{
    public interface ILocatorTestBaseService { }
    public interface ILocatorTestService : ILocatorTestBaseService { }
    [DYMOServiceExport(typeof(ILocatorTestService))]
    public class LocatorTestService : ILocatorTestService { }

    public interface ILocatorTestType { }
    [DYMOExport(typeof(ILocatorTestType))]
    public class LocatorTestType : ILocatorTestType { }

    public interface ILocatorTestMany { }
    [DYMOExport(typeof(ILocatorTestMany))]
    public class LocatorTestManyA : ILocatorTestMany { }
    [DYMOExport(typeof(ILocatorTestMany))]
    public class LocatorTestManyB : ILocatorTestMany { }

    public interface ILocatorTestOverride { }
    [DYMOExport(typeof(ILocatorTestOverride))]
    public class LocatorTestBase : ILocatorTestOverride { }
    /// <summary>
    /// Both classes export the same contract, and the derived one is marked Override, so it becomes
    /// the only export.
    /// </summary>
    [DYMOExport(typeof(ILocatorTestOverride), Override = true)]
    public class LocatorTestOverride : LocatorTestBase { }

    public interface ILocatorTestNotExported { }

    public class LocatorTests
    {
        private static ServiceLocator Locator
        {
            get
            {
                // The assembly is found by its name, "DYMO.Tests".
                ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Tests");
                return ServiceLocator.Instance;
            }
        }

        [Fact]
        public void ServiceFromAddedAssemblyIsShared()
        {
            var first = Locator.CreateServiceFromInterface<ILocatorTestService>().Value;
            Assert.IsType<LocatorTestService>(first);
            // A second request returns the same instance, so the service is created once and then
            // reused.
            Assert.Same(first, Locator.CreateServiceFromInterface<ILocatorTestService>().Value);
            // Nothing is exported for the base contract: the export of the extending one serves it.
            Assert.Same(first, Locator.CreateServiceFromInterface<ILocatorTestBaseService>().Value);
        }

        [Fact]
        public void TypeIsNewPerCall()
        {
            Assert.NotSame(Locator.CreateTypeFromInterface<ILocatorTestType>(), Locator.CreateTypeFromInterface<ILocatorTestType>());
        }

        [Fact]
        public void CreateManyGivesEveryExport()
        {
            var types = Locator.CreateMany<ILocatorTestMany>().Select(l => l.Value.GetType()).ToList();
            // The names are sorted because the assertion covers the set of exports, not the
            // locator's order.
            Assert.Equal(new[] { typeof(LocatorTestManyA), typeof(LocatorTestManyB) }, types.OrderBy(t => t.Name));
        }

        [Fact]
        public void OverrideReplacesTheOtherExport()
        {
            Assert.IsType<LocatorTestOverride>(Locator.CreateTypeFromInterface<ILocatorTestOverride>());
            Assert.Single(Locator.CreateMany<ILocatorTestOverride>());
        }

        [Fact]
        public void ContractWithoutExportThrows()
        {
            Assert.Throws<InvalidOperationException>(() => Locator.CreateTypeFromInterface<ILocatorTestNotExported>());
            Assert.Empty(Locator.CreateMany<ILocatorTestNotExported>());
        }

        [Fact]
        public void MissingAssemblyIsLeftOut()
        {
            // An unknown assembly name is ignored without throwing, and exports added before stay
            // available.
            Locator.AddAssemblyToLocator("DYMO.NoSuchAssembly");
            Assert.IsType<LocatorTestType>(Locator.CreateTypeFromInterface<ILocatorTestType>());
        }
    }
}
