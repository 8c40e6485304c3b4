/*
 * Builds the runtime implementation for one permutation on first use and keeps it for the life of
 * the instance. The first read of PermutationImplementation maps the short id to an assembly name
 * and tries that assembly from the loaded set or by a normal load. If that fails, it asks
 * CustomResolve subscribers, and if none answers it loads a DLL of that name from the calling
 * assembly's folder. The chosen assembly must hold exactly one type assignable to ISLMRuntimeImpl,
 * which is created, initialized with the calling assembly, short id and customization callback,
 * and released by Dispose.
 */
using System;
using System.Reflection;
using Microsoft.Licensing.Utils;
using Norrovo.Runtime.Customizations.Internal;

namespace Microsoft.Licensing.Permutations
{
	/// <summary>
	/// Represents manager for license runtime library, which acts as factory for runtime objects.
	/// </summary>
	[Serializable]
	class PermutationRuntimeServices : IDisposable
	{
		readonly Assembly _associatedAssembly;
		readonly string _permutationShortId;

		ISLMRuntimeImpl m_oImpl;

		/// <summary>
		/// Initializes a new instance of the <see cref="PermutationRuntimeServices"/> class.
		/// </summary>
		/// <param name="callingAssembly">Client assembly, which provides licensing.</param>
		/// <param name="permutationShortId">5 character permutation short-id</param>
		public PermutationRuntimeServices(Assembly callingAssembly, string permutationShortId)
		{
			_associatedAssembly = callingAssembly;
			if (callingAssembly == null)
			{
				throw new GenException("{11145165-B4A7-42aa-BA04-9074DCFE7122}");
			}

			// With no usable short id given, the id comes from the calling assembly's header, or a
			// fixed default when no header is found.
			if (StringUtil.IsStringInitialized(permutationShortId))
			{
				_permutationShortId = permutationShortId;
			}
			else
			{
				var header = AssemblyHeaderReader.ReadAssemblyHeader(callingAssembly, false);
				_permutationShortId = header == null ? "b0eb8" : header.HeaderText;
			}
		}

		/// <summary>
		/// Occurs when an assembly could not be resolved per default behavior of PermutationRuntimeServices class.
		/// </summary>
		public event ResolveEventHandler CustomResolve;

		/// <summary>
		/// Gets the permutation implementation.
		/// </summary>
		/// <value>The permutation implementation.</value>
		public ISLMRuntimeImpl PermutationImplementation
		{
			get
			{
				// The lock on the instance makes concurrent first reads build and initialize the
				// implementation only once.
				lock (this)
				{
					// ReSharper disable RedundantCheckBeforeAssignment
					if (m_oImpl == null)
					{
						// The field is set only after a successful build, so a failed build leaves
						// it null and the next read tries again from the start.
						m_oImpl = BuildRuntimeImplementation();
					}
					// ReSharper restore RedundantCheckBeforeAssignment

					return m_oImpl;
				}
			}
		}

		/// <summary>
		/// Performs tasks associated with freeing, releasing, or resetting data.
		/// </summary>
		public void Dispose()
		{
			DisposeOfRuntime();
		}

		/// <summary>
		/// Gets the 5 letter permutation short-id
		/// </summary>
		/// <value>The 5 letter permutation short-id</value>
		public string PermutationShortId
		{
			get { return _permutationShortId; }
		}

		private ISLMRuntimeImpl BuildRuntimeImplementation()
		{
			var assemblyName = RedistributableAssemblyNameFormatter.Probing.Permutations.GetCorrespondingPermutationAssemblyName(_permutationShortId);
			ISLMRuntimeImpl i;

			// first, try the regular load
			try
			{
				var a = LoadAndReuseOrDefaultProbeAssembly(assemblyName);
				i = CreatePermutationImpl(a);
			}
			catch (Exception ex)
			{
				// Any failure in the standard path is caught here, both from loading the assembly
				// and from finding or creating the implementation type.
				Log.Write(LogSeverity.Warning, $"Exception encountered in STANDARD loading {assemblyName}; doing local load adjacent to caller...");
				// then try manual probing...
				Assembly lastA = null;
				try
				{
					lastA = ResolveAssemblyFallback(assemblyName);
					i = CreatePermutationImpl(lastA);
				}
				catch (Exception ex2)
				{
					Log.Write(ex);
					// The location shows whether the fallback got as far as loading an assembly
					// before creating the implementation failed.
					var message = $"Failed to load permutation assembly for runtime {RuntimeVersion}; Short Code: {_permutationShortId} Assembly Name: {assemblyName}; Location: {(lastA == null ? "(none loaded)" : new Uri(lastA.CodeBase).LocalPath)}";
					Log.Write(LogSeverity.Error, message);
					Log.Write(ex2);
					throw new ImplementationLoadException(message, ex2);
				}
			}

			// Initialize runs outside both try blocks, so its exceptions reach the caller without
			// being wrapped in ImplementationLoadException.
			Initialize(i);
			return i;
		}

		private void Initialize(ISLMRuntimeImpl i)
		{
			i.Initialize(_associatedAssembly, _permutationShortId, customizeToConstructWith);
		}

		private static Assembly LoadAndReuseOrDefaultProbeAssembly(string assemblyName)
		{
			var aReused = FindOrLoadAssembly(assemblyName);
			return aReused;
		}

		static public Assembly FindOrLoadAssembly(string assemblyName)
		{
			Assembly a = null;

			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (var l in assemblies)
			{
				// Full names are compared ignoring case; two loaded matches throw rather than
				// picking one.
				if (l.GetName().FullName.Equals(assemblyName,StringComparison.OrdinalIgnoreCase))
				{
					if (a != null)
					{
						throw new Exception("Ambiguous assembly: " + assemblyName);
					}
					a = l;
				}
			}

			if (a != null)
			{
				return a;
			}

			// Assembly.Load throws when the name cannot be resolved, which sends
			// BuildRuntimeImplementation to the fallback path.
			return Assembly.Load(assemblyName);
		}

		protected Assembly ResolveAssemblyFallback(string assemblyName)
		{
			var handler = CustomResolve;
			// With several subscribers, the multicast call returns the result of the last handler
			// invoked.
			Assembly a = handler == null ? null : handler(this, new ResolveEventArgs(assemblyName));
			if (a != null)
			{
				Log.Write(LogSeverity.Info, "Default Permutation Loading failed, Custom Resolution Returned {0}", a);
				return a;
			}

			Log.Write(LogSeverity.Info, "Default Permutation Loading failed, Looking beside {0}", _associatedAssembly);
			var myDir = PathUtil.GetAssemblyDirectory(_associatedAssembly);
			var aName = new AssemblyName(assemblyName).Name + ".dll";
			var fullPath = System.IO.Path.Combine(myDir, aName);
			Log.Write(LogSeverity.Warning, "Default Permutation Loading failed, using LoadFrom {0}", fullPath);
			return Assembly.Load(new AssemblyName() { CodeBase = fullPath });
		}

		private static ISLMRuntimeImpl CreatePermutationImpl(Assembly a)
		{
			Type implType;
			try
			{
				implType = FindImpl(a);
			}
			catch (Exception ex)
			{
				Log.Write(ex);
				throw new ImplementationLoadException("Failed to find implementation type", ex);
			}
			try
			{
				// Activator.CreateInstance needs a public parameterless constructor on the found
				// type.
				var slmPermutationRuntime = (ISLMRuntimeImpl) Activator.CreateInstance(implType);
				return slmPermutationRuntime;
			}
			catch (Exception ex)
			{
				Log.Write(ex);
				throw new ImplementationLoadException("Failed to create implementation class", ex);
			}
		}

		private static Type FindImpl(Assembly ar)
		{
			Exception[] exceptions;
			var types = ReflectionUtil.SafeGetTypes(ar, out exceptions);
			var l = new System.Collections.ArrayList();
			foreach (var t in types)
			{
				if (typeof(ISLMRuntimeImpl).IsAssignableFrom(t))
				{
					l.Add(t);
				}
			}
			// Zero matches and more than one match both fail, with different messages.
			if (l.Count != 1)
			{
				throw new GenException(l.Count == 0 ? "Loading/Searching for Type {0} in Permutation Assembly failed" : "More than 1 type of {0} in PermutationAssembly", typeof(ISLMRuntimeImpl));
			}
			return (Type)l[0];
		}

		private void DisposeOfRuntime()
		{
			if (m_oImpl != null)
			{
				m_oImpl.Dispose();
				// Clearing the field makes a second Dispose do nothing.
				m_oImpl = null;
			}
		}

		private static string RuntimeVersion
		{
			get { return AssemblyHolder.OwnAssembly.ImageRuntimeVersion; }
		}

		/// <summary>
		/// Handed to the implementation in Initialize, so customizations are applied with this
		/// instance's assembly and short id.
		/// </summary>
		private void customizeToConstructWith(ISLMCustomizations c)
		{
			GlobalCustomizationsHelpers.OnCustomize(c, _associatedAssembly, _permutationShortId);            
		}
	}

}
