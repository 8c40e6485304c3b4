/*
 * Lets bindings supply a constructor argument by type instead of by name. The parameter name is
 * found by reflecting on T's sole public constructor and picking its one parameter of type
 * TParameter. That name is then wrapped in a Ninject ConstructorArgument with the given provider.
 */
using System;
using System.Linq;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Norrovo.Distributor.Services.Utils {
    static class ConstructorArgumentExtensions{
        public static IBindingWithSyntax<T> WithConstructorArgument<T, TParameter>(this IBindingWithSyntax<T> bindingWithSyntax, Func<IContext, TParameter> argumentProvider) { 
            return bindingWithSyntax.WithParameter(ConstructorArguments<T>.Create(argumentProvider));
        }
    }

    static class ConstructorArguments<T> {
        internal static ConstructorArgument Create<TParameter>(Func<IContext, TParameter> argumentProvider) {
            return new ConstructorArgument(GetParameterName<TParameter>(), context => argumentProvider(context));
        }

        /// <summary>
        /// Single throws if T does not have exactly one public constructor, or if zero or several
        /// parameters have exactly that type; subtypes do not match.
        /// </summary>
        private static string GetParameterName<TParameter>() {
            var parameterType = typeof (TParameter);
            var constructorsParameter = typeof(T).GetConstructors()
                .Single()
                .GetParameters()
                .Where(a => a.ParameterType == parameterType)
                .Single();

            return constructorsParameter.Name;
        }
    }
}
