/*
 * Creates presenters either by compile-time type or by a runtime Type.
 */
using System;

namespace SimplePacking.Presenter.Base
{
    public interface IPresentersFactory
    {
        T CreatePresenter<T>() where T : IPresenter;
        IPresenter CreatePresenter(Type type);
    }
}
