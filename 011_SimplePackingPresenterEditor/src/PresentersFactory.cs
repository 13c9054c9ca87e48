/*
 * Resolves presenters from the dependency injection container, so each presenter gets the lifetime
 * and dependencies its registration defines.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace SimplePacking.Presenter.Editor
{
    internal class PresentersFactory : IPresentersFactory
    {
        private readonly IServiceProvider _serviceProvider;

        public PresentersFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public T CreatePresenter<T>() where T : IPresenter
        {
            // GetRequiredService throws InvalidOperationException when T is not registered, rather
            // than returning null.
            return _serviceProvider.GetRequiredService<T>();
        }
    }
}
