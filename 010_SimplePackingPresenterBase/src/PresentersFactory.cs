/*
 * Resolves presenters from the dependency injection container, so their lifetimes follow their
 * registrations.
 */
using System;

using Microsoft.Extensions.DependencyInjection;

namespace SimplePacking.Presenter.Base
{
    internal class PresentersFactory : IPresentersFactory
    {
        IServiceProvider _serviceProvider;
        public PresentersFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public T CreatePresenter<T>() where T : IPresenter
        {
            // Throws if T is not registered.
            return _serviceProvider.GetRequiredService<T>();
        }

        public IPresenter CreatePresenter(Type type)
        {
            // Returns null when the resolved service is not an IPresenter.
            return _serviceProvider.GetRequiredService(type) as IPresenter;
        }
    }
}
