/*
 * Exercises UcfContext's object container. Objects are registered by generic or Type arguments,
 * with a lifetime and an optional name, and are then resolved and probed. Registrations stay in
 * the shared static container from one test to the next. The names shared, multi and named keep
 * registrations of the same interface apart.
 */
using System;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Registration and resolution through UcfContext's container.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class ContainerTests
    {
        public interface IService
        {
        }

        public class Service : IService
        {
        }

        public class MultiService : IService
        {
        }

        public class Plain
        {
        }

        public interface INeverRegistered
        {
        }

        [Fact]
        public void Multi_gives_a_new_instance_per_resolve_and_Singleton_one_shared_instance()
        {
            // Plain is registered with no lifetime or name, and the NotSame check below shows that
            // this default gives a new object on each GetObj.
            Assert.True(UcfContext.RegistObj<Plain>());
            Assert.True(UcfContext.RegistObj<IService, Service>(EnumLifeTime.Singleton, "shared"));
            Assert.True(UcfContext.RegistObj(typeof(IService), typeof(MultiService), EnumLifeTime.Multi, "multi"));

            Assert.NotSame(UcfContext.GetObj<Plain>(), UcfContext.GetObj<Plain>());
            // A Singleton registered under the name shared returns the same object on every
            // resolve.
            Assert.Same(UcfContext.GetObj<IService>("shared"), UcfContext.GetObj<IService>("shared"));
            Assert.IsType<Service>(UcfContext.GetObj<IService>("shared"));
            IService multi = UcfContext.GetObj<IService>("multi");
            Assert.IsType<MultiService>(multi);
            Assert.NotSame(multi, UcfContext.GetObj<IService>("multi"));
        }

        [Fact]
        public void IsRegistered_tells_registrations_apart_by_name()
        {
            UcfContext.RegistObj(typeof(IService), typeof(Service), EnumLifeTime.Singleton, "named");

            Assert.True(UcfContext.IsRegistered<IService>("named"));
            Assert.True(UcfContext.IsRegistered(typeof(IService), "named"));
            // This is the same interface under another name, and only the named registration
            // counts, because the name is part of the lookup.
            Assert.False(UcfContext.IsRegistered<IService>("other"));
            Assert.False(UcfContext.IsRegistered(typeof(INeverRegistered)));
        }

        [Fact]
        public void Resolving_an_unregistered_interface_throws()
        {
            // An interface with no registration cannot be built, so GetObj throws, and the test
            // accepts any exception type.
            Assert.ThrowsAny<Exception>(() => UcfContext.GetObj<INeverRegistered>());
        }
    }
}
