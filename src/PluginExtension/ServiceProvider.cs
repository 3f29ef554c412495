using System;
using Autofac;

namespace Plugin.Extension
{
    /// <summary>
    /// The plug-in's service registrations; the container is built once, when first used, and
    /// then shared, so every registration must come before that.
    /// </summary>
    public static class ServiceProvider
    {
        private static readonly ContainerBuilder Builder = new ContainerBuilder();
        private static readonly Lazy<IContainer> LazyContainer = new Lazy<IContainer>(() => Builder.Build());

        public static IContainer Container => LazyContainer.Value;

        public static void AddSingleton<TService, TImplementation>() where TImplementation : TService
        {
            Builder.RegisterType<TImplementation>().As<TService>().SingleInstance();
        }

        /// <summary> Registers a service the host hands in. </summary>
        public static void AddInstance<TService>(TService instance) where TService : class
        {
            Builder.RegisterInstance(instance).As<TService>();
        }
    }
}
