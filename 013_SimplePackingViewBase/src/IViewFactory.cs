/*
 * Builds views from either a generic type argument or a runtime Type.
 */
using System;

namespace SimplePacking.View.Base
{
    public interface IViewFactory
    {
        IView CreateView<TView>() where TView: IView;
        /// <summary>
        /// Unlike the generic overload, this Type has no compile-time IView constraint.
        /// </summary>
        IView CreateView(Type type);
    }
}
