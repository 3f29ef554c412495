using System;
using System.Reactive.Disposables;
using Serilog;

namespace Plugin.Extension
{
    public static class DisposableExtension
    {
        /// <summary>
        /// Creates the handler and adds it to the disposables, so unloading the plug-in releases
        /// it; a handler that fails to start is logged and left out.
        /// </summary>
        public static void AddOperation<THandler>(this CompositeDisposable disposables, ILogger logger)
            where THandler : IDisposable, new()
        {
            try
            {
                disposables.Add(new THandler());
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Failed to start {Handler}: {ExMessage}", typeof(THandler).Name,
                    exception.Message);
            }
        }
    }
}
