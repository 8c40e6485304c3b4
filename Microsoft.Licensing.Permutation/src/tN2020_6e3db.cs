/*
 * Turns a call instruction into an invocation object that runs the call by reflection or in the
 * execution engine. ogv resolves the token to a tT2020_6e3db target through the context's
 * resolver. It then picks a class from the call kind and from whether the target carries a method
 * Guid (ucf). Method calls get either a reflection-based MethodInvocation or an engine-backed
 * invocation; constructor calls get delegate or object construction, depending on whether the
 * reflected type derives from Delegate. Each class implements td2020_6e3db.PerformCall: it pops
 * its arguments from the context's cra stack, makes the call, and pushes any result back onto cra.
 */
using Microsoft.Licensing.Runtime;
using System;
using System.Globalization;
using System.Reflection;
internal class tN2020_6e3db
{
    internal static td2020_6e3db ogv(tw2020_6e3db context, Ls2020_6e3db callKind, int token)
    {
        tT2020_6e3db target = context.crf.pbu(token);
        switch (callKind)
        {
            // dir calls name one exact method. A target with a Guid runs in the engine; any other
            // target is checked by DirectMethodInvocation before reflection runs it.
            case Ls2020_6e3db.dir:
                return target.ucf ? (td2020_6e3db) new tN2020_6e3db.EngineMethodInvocation(context, target) : (td2020_6e3db) new tN2020_6e3db.DirectMethodInvocation(context, target);
            // dis calls use plain MethodInvocation, whose MethodBase.Invoke dispatches virtually
            // on the receiver. A target with a Guid goes to VirtualEngineMethodInvocation instead.
            case Ls2020_6e3db.dis:
                return target.ucf ? (td2020_6e3db) new tN2020_6e3db.VirtualEngineMethodInvocation(context, target) : (td2020_6e3db) new tN2020_6e3db.MethodInvocation(context, target);
            case Ls2020_6e3db.diu:
                if (target.ubz == null)
                    throw new Norrovo.Engine.LW2020_6e3db("{BF1921A9-4EB5-4fbf-9BC3-2C1DDFDE00A8}");
                // For example, new EventHandler(obj, method) reflects EventHandler, which derives
                // from Delegate. Such calls are built with Delegate.CreateDelegate; all other
                // types go through Activator.
                Type reflectedType = target.ubz.ReflectedType;
                if (typeof (Delegate).IsAssignableFrom(reflectedType))
                    return (td2020_6e3db) new tN2020_6e3db.DelegateConstruction(context, target);
                return (td2020_6e3db) new tN2020_6e3db.ObjectConstruction(context, target);
            // dit calls and any unknown kind are each rejected with their own engine error.
            case Ls2020_6e3db.dit:
                throw new Norrovo.Engine.LW2020_6e3db("{262F97E1-0981-412e-8F77-B3141C926109}");
            default:
                throw new Norrovo.Engine.LW2020_6e3db("{76AF5EDD-D1FD-4b4d-831F-156DEFD5EEDA}");
        }
    }

    private abstract class InvocationBase : td2020_6e3db
    {
        public InvocationBase(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        /// <summary>
        /// Unwraps each argument's current value (awg.oye) in order. A null array gives an empty
        /// array, so a call with no parameters passes object[0] rather than null.
        /// </summary>
        protected static object[] GetValues(td2020_6e3db.tD2020_6e3db[] items)
        {
            int count;
            if (items != null)
                count = items.Length;
            else
                count = 0;
            object[] values = new object[count];
            for (int index = 0; index < count; ++index)
                values[index] = items[index].awg.oye;
            return values;
        }

        /// <summary>
        /// Binder that ignores the candidates reflection offers and always binds to the one method
        /// it was given. It passes values through unconverted and refuses field and property
        /// binding. ObjectConstruction uses it so that Activator.CreateInstance runs exactly the
        /// constructor the token named, even a non-public one, instead of letting overload
        /// resolution choose.
        /// </summary>
        protected class FixedMethodBinder : Binder
        {
            private MethodBase method;

            public FixedMethodBinder(MethodBase method)
            {
                this.method = method;
            }

            public override FieldInfo BindToField(BindingFlags enBindingAttr, FieldInfo[] oMatch, object oValue,
                CultureInfo oCulture)
            {
                throw new Norrovo.Engine.LW2020_6e3db("{D57410D2-96D3-41b1-BB5A-45091A4BE41D}");
            }

            public override MethodBase BindToMethod(BindingFlags enBindingAttr, MethodBase[] oMatch,
                ref object[] oArgs, ParameterModifier[] oModifiers, CultureInfo oCulture, string[] oNames,
                out object oState)
            {
                oState = (object) null;
                return this.method;
            }

            /// <summary>
            /// No conversion is needed here: mra has already converted each argument with iny to
            /// its parameter type.
            /// </summary>
            public override object ChangeType(object oValue, Type oType, CultureInfo oCulture)
            {
                return oValue;
            }

            public override void ReorderArgumentArray(ref object[] args, object state)
            {
            }

            public override MethodBase SelectMethod(BindingFlags enBindingAttr, MethodBase[] oMatch, Type[] oTypes,
                ParameterModifier[] oModifiers)
            {
                return this.method;
            }

            public override PropertyInfo SelectProperty(BindingFlags enBindingAttr, PropertyInfo[] oMatch,
                Type oReturnType, Type[] oIndexes, ParameterModifier[] oModifiers)
            {
                throw new Norrovo.Engine.LW2020_6e3db("{C3C700C0-AECB-4d7f-936D-4B2F150E29F0}");
            }
        }
    }

    private class MethodInvocation : tN2020_6e3db.InvocationBase
    {
        public MethodInvocation(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        /// <summary>
        /// Makes the call and lets the callee's own exception escape in place of reflection's
        /// wrapper. It then writes back the receiver and pushes the return value onto the context
        /// stack.
        /// </summary>
        protected override void PerformCall()
        {
            Lm2020_6e3db result;
            try
            {
                result = this.DoCallMethod();
            }
            catch (TargetInvocationException ex)
            {
                Exception innerException = ex.InnerException;
                if (innerException != null)
                {
                    // The inner exception is handed to th2020_6e3db.eux before being rethrown, so
                    // callers see the callee's exception type, not TargetInvocationException.
                    th2020_6e3db.eux(innerException);
                    throw innerException;
                }

                throw;
            }
            finally
            {
                // This finally runs even when the call throws. For a constructor, and for a
                // value-type receiver, xjm stores jql's value back into its slot. A boxed struct
                // receiver is changed by Invoke only inside the box held in jql, so without this
                // write-back the slot would keep the old value. A reference-type receiver needs no
                // write-back, because its slot already refers to the same object.
                if (this.nxp.xva)
                {
                    this.jql.xjm();
                }
                else
                {
                    object instance = this.jql.awg.oye;
                    if (instance != null && instance.GetType().IsValueType)
                        this.jql.xjm();
                }
            }

            // Constructor calls and void methods push nothing. Any other result is pushed with a
            // flag telling whether its declared return type is a value type.
            if (this.nxp.xva)
                return;
            Type returnType = this.nxp.xvd;
            if (returnType == typeof (void))
                return;
            this.jqg.cra.nwt(result, returnType.IsValueType);
        }

        protected virtual Lm2020_6e3db DoCallMethod()
        {
            object value;
            // Targets without a Guid whose method Uh2020_6e3db.pmb accepts have their second
            // argument copied back after the call; every other target goes straight to
            // RawCallMethod.
            if (!this.jqh.ucf && Uh2020_6e3db.pmb(this.jqh.ubz))
                value = this.CallAndUpdateSecondArgument();
            else
                value = this.RawCallMethod();
            return new Lm2020_6e3db(value);
        }

        private object CallAndUpdateSecondArgument()
        {
            this.mra(true);
            object instance = this.jql.awg.oye;
            object[] arguments = tN2020_6e3db.InvocationBase.GetValues(this.jqk);
            object result = this.InvokeTarget(instance, arguments);
            // Reflection copies ref and out results into the array passed to Invoke, so
            // arguments[1] now holds the callee's updated second argument. It is rewrapped with
            // its original slot so that the write-back in mrc stores it.
            this.jqk[1] = new td2020_6e3db.tD2020_6e3db(this.jqk[1].awf, new Lm2020_6e3db(arguments[1]));
            return result;
        }

        protected virtual object RawCallMethod()
        {
            // mra(true) pops the arguments and, for instance methods, the receiver. If the
            // arguments were popped earlier, it does nothing.
            this.mra(true);
            object instance = this.jql.awg.oye;
            object[] arguments = tN2020_6e3db.InvocationBase.GetValues(this.jqk);
            return this.InvokeTarget(instance, arguments);
        }

        protected object InvokeTarget(object instance, object[] arguments)
        {
            if (this.jqh.ubz == null)
                throw new Norrovo.Engine.LW2020_6e3db("Null method {40E6ABCC-566F-4b9b-A23E-23DF00B28272}");
            // When VJ2020_6e3db.wkn claims the method for this receiver, VJ2020_6e3db.wko runs it.
            // wko gets SetInstance as a callback that can replace the receiver. Otherwise plain
            // MethodBase.Invoke is used.
            if (VJ2020_6e3db.wkn(this.jqh.ubz, instance))
            {
                Action<object> setInstance = new Action<object>(this.SetInstance);
                return VJ2020_6e3db.wko(this.jqh.ubz, setInstance, arguments);
            }

            // Reflection would throw TargetException for a null receiver of an instance method; a
            // NullReferenceException is raised instead, as a direct call would.
            if (!this.jqh.ubz.IsStatic && instance == null)
                throw new NullReferenceException(new NullReferenceException().Message +
                                                 " (Code you Protected tried to call a non-static method on a null reference)");
            return this.jqh.ubz.Invoke(instance, arguments);
        }

        private void SetInstance(object instance)
        {
            // Keeps the slot but swaps in the new receiver value, so the finally in PerformCall
            // writes the replacement back.
            this.jql = new td2020_6e3db.tD2020_6e3db(this.jql.awf, new Lm2020_6e3db(instance));
        }
    }

    private class DirectMethodInvocation : tN2020_6e3db.MethodInvocation
    {
        public DirectMethodInvocation(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        protected override Lm2020_6e3db DoCallMethod()
        {
            // Arguments and receiver are popped before the null check, so they leave the stack
            // even when the check throws.
            this.mra(true);
            MethodBase method = this.jqh.ubz;
            if (method == null)
                throw new Microsoft.Licensing.Utils.GenException((Exception) new ArgumentNullException(),
                    "{{0EA97106-B28F-42a5-A1B5-A722E95397F0}}");
            bool callable = tN2020_6e3db.DirectMethodInvocation.CanCallDirectly(this.jql.awg, method);
            if (callable)
                return base.DoCallMethod();
            throw new Microsoft.Licensing.Utils.GenException((Exception) new NotImplementedException(),
                "{{19D06DC4-99EF-4478-B7BA-40CF4BDC3955}}");
        }

        /// <summary>
        /// Allows the call when the method is not virtual, when the receiver's runtime type equals
        /// the method's reflected type, or when the method was reflected from its declaring type.
        /// Example: a virtual M declared on Base and reflected from Derived passes with a Derived
        /// receiver, while a receiver of a subclass of Derived is refused. DoCallMethod then throws
        /// a wrapped NotImplementedException, because Invoke would dispatch to an override rather
        /// than the named method.
        /// </summary>
        private static bool CanCallDirectly(Lm2020_6e3db instance, MethodBase method)
        {
            bool result = true;
            if (method.IsVirtual)
            {
                Type instanceType = instance.oye.GetType();
                Type reflectedType = method.ReflectedType;
                if ((Type) instanceType == (Type) reflectedType)
                    result = true;
                else if ((Type) reflectedType == (Type) method.DeclaringType)
                    result = true;
                else
                    result = false;
            }

            return result;
        }
    }

    /// <summary>
    /// Runs a target that has a method Guid in the execution engine. This object is itself the
    /// parameter object handed to the engine, which calls ExtractParameters to get the receiver and
    /// arguments. The engine sees no generic arguments and a stack that does nothing.
    /// </summary>
    private class EngineMethodInvocation : tN2020_6e3db.MethodInvocation, Norrovo.Engine.Execution.Internal.IExecutionEngineParams,
        Norrovo.Engine.Execution.Internal.IExecutionEngineGenericArguments
    {
        private tN2020_6e3db.EngineMethodInvocation.EmptyExecutionStack stack = new tN2020_6e3db.EngineMethodInvocation.EmptyExecutionStack();

        public EngineMethodInvocation(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        protected object ExecuteInEngine()
        {
            Guid methodId = this.jqh.ucd;
            object result;
            Assembly assembly = this.jqh.ucc;
            // The Guid in string form is the engine's method key. An external target yields a null
            // ucc and goes through SLMRuntimeRedirect.pcq; an internal one goes through
            // SLMRuntime.InternalExecuteMethod with its assembly.
            string methodKey = methodId.ToString();
            if (assembly == null)
                result = Microsoft.Licensing.SLMRuntimeRedirect.pcq(methodKey, (Norrovo.Engine.Execution.Internal.IExecutionEngineParams) this);
            else
                result = Microsoft.Licensing.SLMRuntime.InternalExecuteMethod(assembly, methodKey,
                    (Norrovo.Engine.Execution.Internal.IExecutionEngineParams) this);
            return result;
        }

        protected override object RawCallMethod()
        {
            object result = this.ExecuteInEngine();
            return result;
        }

        /// <summary>
        /// Called back by the engine. It first records the engine's method data, so that the
        /// signature comes from EF2020_6e3db rather than from reflection, and then pops the
        /// receiver and arguments. nxp caches the first signature it builds, so mqz must run before
        /// anything reads nxp; a later mqz would not change the signature. Data that is not a
        /// tw2020_6e3db becomes null and makes mqz throw.
        /// </summary>
        public void ExtractParameters(object oMethodData, out object oObjectInstance, out object[] oArguments)
        {
            this.mqz(oMethodData as tw2020_6e3db);
            this.mra(true);
            object instance = this.jql.awg.oye;
            object[] arguments = tN2020_6e3db.InvocationBase.GetValues(this.jqk);
            oObjectInstance = instance;
            oArguments = arguments;
        }

        public Type[] GenericTypeArgs
        {
            get { return (Type[]) null; }
        }

        public Type[] GenericMethodArgs
        {
            get { return (Type[]) null; }
        }

        public Norrovo.Engine.Execution.Internal.IExecutionStack Stack
        {
            // The engine gets a stack whose push, enter, exit and pop do nothing and report
            // success. Assigning Stack has no effect.
            get { return (Norrovo.Engine.Execution.Internal.IExecutionStack) this.stack; }
            set
            {
            }
        }

        private class EmptyExecutionStack : Norrovo.Engine.Execution.Internal.IExecutionStack
        {
            public void Push(Guid methodId)
            {
            }

            public void Enter(Guid methodId)
            {
            }

            public bool Exit(Guid methodId)
            {
                return true;
            }

            public bool Pop(Guid methodId)
            {
                return true;
            }
        }
    }

    private sealed class VirtualEngineMethodInvocation : tN2020_6e3db.EngineMethodInvocation
    {
        public VirtualEngineMethodInvocation(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        /// <summary>
        /// Pops the receiver and arguments first, then requires the reflected signature to be
        /// virtual. ShouldUseEngine returns false for every instance, so each call goes through
        /// InvokeTarget, where reflection's virtual dispatch picks the receiver's override.
        /// </summary>
        protected override object RawCallMethod()
        {
            this.mra(true);
            object instance = this.jql.awg.oye;
            object[] arguments = tN2020_6e3db.InvocationBase.GetValues(this.jqk);
            this.EnsureVirtual();
            object result;
            if (tN2020_6e3db.VirtualEngineMethodInvocation.ShouldUseEngine(instance))
                result = this.ExecuteInEngine();
            else
                result = this.InvokeTarget(instance, arguments);
            return result;
        }

        private void EnsureVirtual()
        {
            if (!this.nxp.xvb)
                throw new Norrovo.Engine.LW2020_6e3db("{C1247F34-5994-42ed-BB73-06CA24783CBA}");
        }

        private static bool ShouldUseEngine(object instance)
        {
            return false;
        }
    }

    private abstract class ConstructorInvocation : tN2020_6e3db.InvocationBase
    {
        public ConstructorInvocation(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        /// <summary>
        /// mra(false) pops only the constructor arguments, because no receiver exists yet; jql is
        /// left unset. The built value is pushed with nwu.
        /// </summary>
        protected override void PerformCall()
        {
            this.mra(false);
            MethodBase method = this.jqh.ubz;
            if (method == null)
                throw new Norrovo.Engine.LW2020_6e3db("Null method {56A2002E-1A97-401a-9DE4-40BAA8E2C44B}");
            LH2020_6e3db created = this.ConstructorActivate(method, this.jqk);
            this.jqg.cra.nwu(created);
        }

        protected abstract LH2020_6e3db ConstructorActivate(MethodBase oMethod, td2020_6e3db.tD2020_6e3db[] oParams);
    }

    private sealed class DelegateConstruction : tN2020_6e3db.ConstructorInvocation
    {
        public DelegateConstruction(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        protected override LH2020_6e3db ConstructorActivate(MethodBase oMethod, td2020_6e3db.tD2020_6e3db[] oParams)
        {
            Type delegateType = oMethod.ReflectedType;
            // The last argument holds the target MethodInfo. With two or more arguments the first
            // holds the target object; with only one, the delegate is bound with a null target.
            MethodInfo targetMethod = (MethodInfo) oParams[oParams.Length - 1].awg.oye;
            Lm2020_6e3db targetInstance;
            if (oParams.Length > 1)
                targetInstance = oParams[0].awg;
            else
                targetInstance = new Lm2020_6e3db((object) null);
            object created = Delegate.CreateDelegate(delegateType, targetInstance.oye, targetMethod);
            Lm2020_6e3db value = new Lm2020_6e3db(created);
            // The value-type flag given to uov comes from the target method's return type, not
            // from the delegate type.
            LH2020_6e3db result = LH2020_6e3db.uov(value, targetMethod.ReturnType.IsValueType);
            return result;
        }
    }

    private sealed class ObjectConstruction : tN2020_6e3db.ConstructorInvocation
    {
        public ObjectConstruction(tw2020_6e3db context, tT2020_6e3db target)
            : base(context, target)
        {
        }

        protected override LH2020_6e3db ConstructorActivate(MethodBase oMethod, td2020_6e3db.tD2020_6e3db[] oParams)
        {
            Type type = oMethod.ReflectedType;
            // Non-public constructors are included, and the static or instance flag matches
            // oMethod. FixedMethodBinder then makes Activator invoke exactly oMethod with the
            // arguments as given.
            BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic;
            if (oMethod.IsStatic)
                bindingFlags |= BindingFlags.Static;
            else
                bindingFlags |= BindingFlags.Instance;
            object[] arguments = tN2020_6e3db.InvocationBase.GetValues(oParams);
            object created = Activator.CreateInstance(type, bindingFlags,
                (Binder) new tN2020_6e3db.InvocationBase.FixedMethodBinder(oMethod), arguments, (CultureInfo) null);
            Lm2020_6e3db value = new Lm2020_6e3db(created);
            // Unlike DelegateConstruction, the created object is always wrapped with the
            // value-type flag set to true.
            LH2020_6e3db result = LH2020_6e3db.uov(value, true);
            return result;
        }
    }
}
