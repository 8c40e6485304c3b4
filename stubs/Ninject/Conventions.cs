// Stand-in for Ninject.Extensions.Conventions and Ninject.Extensions.Wcf (not served here): the
// convention scan this program calls (the classes of an assembly carrying an attribute, bound by a
// binding generator) and the WCF service host base class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Extensions.Conventions.BindingGenerators;
using Ninject.Extensions.Conventions.Syntax;
using Ninject.Syntax;

namespace Ninject.Extensions.Conventions
{
    public static class ExtensionsForIKernel
    {
        public static void Bind(this IKernel kernel, Action<IFromSyntax> configure)
        {
            var scan = new ConventionScan();
            configure(scan);
            foreach (var type in scan.Types())
            {
                scan.Generator.CreateBindings(type, kernel).ToList();
            }
        }
    }

    namespace Syntax
    {
        public interface IFromSyntax
        {
            IIncludingNonePublicTypesSelectSyntax FromAssemblyContaining(Type type);
        }

        public interface IIncludingNonePublicTypesSelectSyntax
        {
            IIncludingNonePublicTypesSelectSyntax IncludingNonePublicTypes();
            IJoinFilterWhereExcludeIncludeBindSyntax SelectAllClasses();
        }

        public interface IJoinFilterWhereExcludeIncludeBindSyntax
        {
            IJoinFilterWhereExcludeIncludeBindSyntax WithAttribute<TAttribute>() where TAttribute : Attribute;
            void BindWith<TGenerator>() where TGenerator : IBindingGenerator;
        }
    }

    internal class ConventionScan : IFromSyntax, IIncludingNonePublicTypesSelectSyntax, IJoinFilterWhereExcludeIncludeBindSyntax
    {
        private Assembly _assembly;
        private bool _nonPublic;
        private readonly List<Type> _attributes = new List<Type>();

        public IBindingGenerator Generator { get; private set; }

        public IEnumerable<Type> Types()
        {
            return _assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && (_nonPublic || t.IsPublic || t.IsNestedPublic)
                && _attributes.All(a => t.IsDefined(a, false)));
        }

        public IIncludingNonePublicTypesSelectSyntax FromAssemblyContaining(Type type)
        {
            _assembly = type.Assembly;
            return this;
        }

        public IIncludingNonePublicTypesSelectSyntax IncludingNonePublicTypes()
        {
            _nonPublic = true;
            return this;
        }

        public IJoinFilterWhereExcludeIncludeBindSyntax SelectAllClasses()
        {
            return this;
        }

        public IJoinFilterWhereExcludeIncludeBindSyntax WithAttribute<TAttribute>() where TAttribute : Attribute
        {
            _attributes.Add(typeof(TAttribute));
            return this;
        }

        public void BindWith<TGenerator>() where TGenerator : IBindingGenerator
        {
            Generator = (IBindingGenerator)Activator.CreateInstance(typeof(TGenerator), true);
        }
    }
}

namespace Ninject.Extensions.Conventions.BindingGenerators
{
    public interface IBindingGenerator
    {
        IEnumerable<IBindingWhenInNamedWithOrOnSyntax<object>> CreateBindings(Type type, IBindingRoot bindingRoot);
    }
}

namespace Ninject.Extensions.Wcf
{
    /// <summary>
    /// Adds nothing to ServiceHost here, while Ninject's own NinjectServiceHost has the kernel
    /// create the service instances.
    /// </summary>
    public class NinjectServiceHost : System.ServiceModel.ServiceHost
    {
    }
}
