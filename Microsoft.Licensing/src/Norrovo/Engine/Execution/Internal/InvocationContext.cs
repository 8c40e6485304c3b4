/*
 * Bundles a call target, its argument array and any generic type and method arguments for an
 * execution engine, exposing them through two engine interfaces. Everything is fixed at
 * construction except Stack, which callers may assign later.
 */
using System;
using System.Runtime.InteropServices;

namespace Norrovo.Engine.Execution.Internal
{
	[ComVisible(false)]
	public sealed class InvocationContext : IExecutionEngineParams, IExecutionEngineGenericArguments
	{
		public InvocationContext(object instance, object[] arguments, Type[] genericTypeParameters, Type[] genericMethodParameters)
		{
			this.instanceObject = instance;
			this.argumentValues = arguments;
			this.genericTypeArguments = genericTypeParameters;
			this.genericMethodArguments = genericMethodParameters;
		}

		/// <summary>
		/// methodData is ignored; the stored instance and argument array are handed back by
		/// reference, so the caller receives the same array that was passed in.
		/// </summary>
		public void ExtractParameters(object methodData, out object objectInstance, out object[] arguments)
		{
			objectInstance = this.instanceObject;
			arguments = this.argumentValues;
		}

		public Type[] GenericTypeArgs
		{
			get
			{
				return this.genericTypeArguments;
			}
		}

		public Type[] GenericMethodArgs
		{
			get
			{
				return this.genericMethodArguments;
			}
		}

		/// <summary>
		/// Auto-property that starts as null until a caller assigns a stack.
		/// </summary>
		public IExecutionStack Stack { get; set; }

		private readonly object instanceObject;

		private readonly object[] argumentValues;

		private readonly Type[] genericTypeArguments;

		private readonly Type[] genericMethodArguments;
	}
}
