/*
 * Builds Ninject constructor arguments by parameter type, using reflection to find the parameter's
 * name on TImplementation's only public constructor.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Ninject.Activation;
using Ninject.Parameters;

internal static class ConstructorArgumentFactory<TImplementation> {
    static string ParameterNameOf<TParameter>() {
        var type = typeof(TImplementation);
        // Single() throws InvalidOperationException when there are zero or several public
        // constructors. It runs at binding time, inside Create.
        var ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Single();
        var parameters = ctor.GetParameters();
        // Only an exact type match counts, so two parameters of type TParameter, or none, also
        // throw.
        return parameters.Where(parameter => parameter.ParameterType == typeof(TParameter)).Single().Name;
    }

    internal static ConstructorArgument Create<TParameter>(Func<IContext, TParameter> valueFactory) {
        // The lambda turns TParameter into object, boxing value types, because Func<IContext,int>
        // is not a Func<IContext,object>.
        return new ConstructorArgument(ParameterNameOf<TParameter>(), context => valueFactory(context));
    }
}
