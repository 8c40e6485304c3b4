// Stand-in for Ninject (not served here): a small working container with only the members this
// program calls. Bindings by type, to a type, a method or the type itself; conditions on the type
// injected into; constructor arguments by name; singleton scope; self-binding of concrete classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Ninject
{
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }

    public interface IKernel : IResolutionRoot, IBindingRoot
    {
    }

    public class StandardKernel : IKernel
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        /// <summary>
        /// No extension assemblies are loaded here, while Ninject's StandardKernel by default also
        /// loads the Ninject extension assemblies it finds beside the application.
        /// </summary>
        public StandardKernel(params INinjectModule[] modules)
        {
            Bind<IKernel>().ToMethod(c => this);
            Bind<IResolutionRoot>().ToMethod(c => this);
            foreach (var module in modules)
            {
                module.OnLoad(this);
            }
        }

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            lock (_bindings) _bindings.Add(binding);
            return new BindingBuilder<T>(binding);
        }

        public T Get<T>(params IParameter[] parameters)
        {
            return (T)Get(typeof(T), parameters);
        }

        public object Get(Type service, params IParameter[] parameters)
        {
            return Resolve(new Request(service, null, null, parameters));
        }

        public IEnumerable<T> GetAll<T>(params IParameter[] parameters)
        {
            var request = new Request(typeof(T), null, null, parameters);
            return BindingsFor(request).Select(b => (T)Activate(b, request)).ToList();
        }

        private List<Binding> BindingsFor(Request request)
        {
            List<Binding> all;
            lock (_bindings) all = _bindings.Where(b => b.Service == request.Service).ToList();
            // Only an exact class match counts here, while Ninject's WhenInjectedInto also matches
            // classes derived from the given one.
            var conditional = all.Where(b => b.InjectedInto != null && request.ParentRequest != null && b.InjectedInto == request.ParentRequest.Implementation).ToList();
            return conditional.Count > 0 ? conditional : all.Where(b => b.InjectedInto == null).ToList();
        }

        private object Resolve(Request request)
        {
            var bindings = BindingsFor(request);
            if (bindings.Count > 1)
            {
                throw new ActivationException("More than one matching binding for " + request.Service);
            }
            if (bindings.Count == 1)
            {
                return Activate(bindings[0], request);
            }
            if (IsSelfBindable(request.Service))
            {
                return Activate(new Binding(request.Service) { Implementation = request.Service }, request);
            }
            throw new ActivationException("No matching binding for " + request.Service + (request.Target == null ? "" : " injected into " + request.ParentRequest.Implementation));
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private object Activate(Binding binding, Request request)
        {
            lock (binding)
            {
                if (binding.Singleton && binding.Instance != null)
                {
                    return binding.Instance;
                }
                var context = new Context(this, request, binding.Parameters);
                // A provider that returns null yields null here, while Ninject throws an
                // ActivationException unless its settings allow null injection.
                object instance = binding.Provider != null ? binding.Provider(context) : Create(binding.Implementation, request, context);
                if (binding.Singleton)
                {
                    binding.Instance = instance;
                }
                return instance;
            }
        }

        private object Create(Type implementation, Request request, Context context)
        {
            request.Implementation = implementation;
            var arguments = context.Parameters.Concat(request.Parameters).OfType<ConstructorArgument>().ToList();
            // Internal and protected constructors are candidates here too, while Ninject by
            // default considers only public ones.
            var constructor = implementation.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(c => !c.IsPrivate && c.GetParameters().All(p => arguments.Any(a => a.Name == p.Name) || CanResolve(p.ParameterType, request)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new ActivationException("No usable constructor for " + implementation);
            }
            var values = constructor.GetParameters().Select(p =>
            {
                var target = new Target(p.ParameterType, p.Name);
                var argument = arguments.FirstOrDefault(a => a.Name == p.Name);
                // Nothing here checks for cyclic dependencies, so a class that needs itself,
                // directly or through others, recurses until the stack runs out, while Ninject
                // throws an ActivationException.
                return argument != null ? argument.GetValue(context, target) : Resolve(new Request(p.ParameterType, request, target, new IParameter[0]));
            }).ToArray();
            try
            {
                return constructor.Invoke(values);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private bool CanResolve(Type service, Request parent)
        {
            return BindingsFor(new Request(service, parent, null, new IParameter[0])).Count > 0 || IsSelfBindable(service);
        }

        private class Binding
        {
            public Binding(Type service)
            {
                Service = service;
            }

            public readonly Type Service;
            public Type Implementation;
            public Func<IContext, object> Provider;
            public Type InjectedInto;
            public bool Singleton;
            public object Instance;
            public readonly List<IParameter> Parameters = new List<IParameter>();
        }

        private class BindingBuilder<T> : IBindingToSyntax<T>, IBindingWhenInNamedWithOrOnSyntax<T>
        {
            private readonly Binding _binding;

            public BindingBuilder(Binding binding)
            {
                _binding = binding;
            }

            public IBindingWhenInNamedWithOrOnSyntax<TImplementation> To<TImplementation>() where TImplementation : T
            {
                _binding.Implementation = typeof(TImplementation);
                return new BindingBuilder<TImplementation>(_binding);
            }

            public IBindingWhenInNamedWithOrOnSyntax<T> ToSelf()
            {
                _binding.Implementation = typeof(T);
                return this;
            }

            public IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method)
            {
                _binding.Provider = c => method(c);
                return this;
            }

            public IBindingWhenInNamedWithOrOnSyntax<T> WhenInjectedInto<TParent>()
            {
                _binding.InjectedInto = typeof(TParent);
                return this;
            }

            public IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope()
            {
                _binding.Singleton = true;
                return this;
            }

            public IBindingWithSyntax<T> WithParameter(IParameter parameter)
            {
                _binding.Parameters.Add(parameter);
                return this;
            }

            public IBindingWithSyntax<T> WithConstructorArgument(string name, object value)
            {
                return WithParameter(new ConstructorArgument(name, value));
            }

            public IBindingWithSyntax<T> WithConstructorArgument(string name, Func<IContext, object> callback)
            {
                return WithParameter(new ConstructorArgument(name, callback));
            }
        }

        private class Request : IRequest
        {
            public Request(Type service, IRequest parentRequest, ITarget target, IParameter[] parameters)
            {
                Service = service;
                ParentRequest = parentRequest;
                Target = target;
                Parameters = parameters.ToList();
            }

            public Type Service { get; private set; }
            public Type Implementation { get; set; }
            public IRequest ParentRequest { get; private set; }
            public ITarget Target { get; private set; }
            public ICollection<IParameter> Parameters { get; private set; }
        }

        private class Target : ITarget
        {
            public Target(Type type, string name)
            {
                Type = type;
                Name = name;
            }

            public Type Type { get; private set; }
            public string Name { get; private set; }
        }

        private class Context : IContext
        {
            public Context(IKernel kernel, IRequest request, ICollection<IParameter> parameters)
            {
                Kernel = kernel;
                Request = request;
                Parameters = parameters;
            }

            public IKernel Kernel { get; private set; }
            public IRequest Request { get; private set; }
            public ICollection<IParameter> Parameters { get; private set; }
        }
    }
}

namespace Ninject.Activation
{
    public interface IRequest
    {
        Type Service { get; }
        /// <summary>The class being created for this request, once known.</summary>
        Type Implementation { get; }
        IRequest ParentRequest { get; }
        ITarget Target { get; }
        ICollection<IParameter> Parameters { get; }
    }

    public interface ITarget
    {
        Type Type { get; }
        string Name { get; }
    }

    public interface IContext
    {
        IKernel Kernel { get; }
        IRequest Request { get; }
        ICollection<IParameter> Parameters { get; }
    }
}

namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }
        object GetValue(IContext context, ITarget target);
    }

    public class ConstructorArgument : IParameter
    {
        private readonly Func<IContext, object> _value;

        public ConstructorArgument(string name, object value) : this(name, c => value) { }

        public ConstructorArgument(string name, Func<IContext, object> value)
        {
            Name = name;
            _value = value;
        }

        public string Name { get; private set; }

        public object GetValue(IContext context, ITarget target)
        {
            return _value(context);
        }
    }
}

namespace Ninject.Syntax
{
    public interface IResolutionRoot
    {
        T Get<T>(params IParameter[] parameters);
        object Get(Type service, params IParameter[] parameters);
        IEnumerable<T> GetAll<T>(params IParameter[] parameters);
    }

    public interface IBindingRoot
    {
        IBindingToSyntax<T> Bind<T>();
    }

    public interface IBindingToSyntax<T>
    {
        IBindingWhenInNamedWithOrOnSyntax<TImplementation> To<TImplementation>() where TImplementation : T;
        IBindingWhenInNamedWithOrOnSyntax<T> ToSelf();
        IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method);
    }

    public interface IBindingWithSyntax<out T>
    {
        IBindingWithSyntax<T> WithParameter(IParameter parameter);
        IBindingWithSyntax<T> WithConstructorArgument(string name, object value);
        IBindingWithSyntax<T> WithConstructorArgument(string name, Func<IContext, object> callback);
    }

    public interface IBindingWhenInNamedWithOrOnSyntax<out T> : IBindingWithSyntax<T>
    {
        IBindingWhenInNamedWithOrOnSyntax<T> WhenInjectedInto<TParent>();
        IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope();
    }
}

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(IKernel kernel);
    }

    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        public IBindingToSyntax<T> Bind<T>()
        {
            return Kernel.Bind<T>();
        }
    }
}
