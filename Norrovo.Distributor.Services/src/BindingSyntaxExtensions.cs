/*
 * Lets a Ninject binding supply one constructor argument, chosen by its parameter type rather than
 * by name.
 */
using System;
using System.Linq.Expressions;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Syntax;

internal static class BindingSyntaxExtensions {
    public static IBindingWithSyntax<T> WithTypedConstructorArgument<T, TParameter>(this IBindingWithSyntax<T> binding, Func<IContext, TParameter> valueFactory) {
        return binding.WithParameter(ConstructorArgumentFactory<T>.Create(valueFactory));
    }
}
