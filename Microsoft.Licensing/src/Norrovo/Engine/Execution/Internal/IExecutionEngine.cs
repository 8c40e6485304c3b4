/*
 * Declares the contracts for running a method by assembly and string id. The parameters object
 * pulls the target instance and the argument array out of the method data. The stack tracks entry
 * and exit per method Guid. The generic-arguments contract carries type and method arguments
 * alongside a settable stack.
 */
namespace Norrovo.Engine.Execution.Internal {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IExecutionEngine {
        /// <summary>
        /// Runs the method with the given string id from the assembly and returns its result as
        /// object.
        /// </summary>
        object ExecuteMethod(Assembly methodAssembly, string svmMethodId, IExecutionEngineParams parameters);
    }

    [ComVisible(false)]
    public interface IExecutionEngineGenericArguments {
        Type[] GenericTypeArgs {
            get;
        }
        Type[] GenericMethodArgs {
            get;
        }
        IExecutionStack Stack {
            get;
            set;
        }
    }

    [ComVisible(false)]
    public interface IExecutionEngineParams {
        /// <summary>
        /// Splits opaque method data into the instance to call on and the arguments, both returned
        /// through out parameters.
        /// </summary>
        void ExtractParameters(object methodData, out object objectInstance, out object[] arguments);
    }

    [ComVisible(false)]
    public interface IExecutionStack {
        /// <summary>
        /// Pairs Push with Pop and Enter with Exit for the same Guid; Exit and Pop return a bool.
        /// </summary>
        void Push(Guid methodId);
        void Enter(Guid methodId);
        bool Exit(Guid methodId);
        bool Pop(Guid methodId);
    }
}
