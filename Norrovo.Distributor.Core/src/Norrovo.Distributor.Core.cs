/*
 * Builds WCF client proxies and supports them with settings lookup and trace logging.
 * ProxyFactory.CreateProxyFor asks ProxyFactoryBase for a ChannelFactory. That factory comes from
 * a client endpoint in the serviceModel configuration whose contract and name both equal the
 * interface's full name; if there is none, it is built through ChannelFactoryCreator from a URI
 * produced by an AddressForInterfaceResolver. SettingsReaderAddressForInterfaceResolver produces
 * that URI from settings read through a SettingsReader, such as appSettings via
 * ConfigurationManagerAppSettingsReader. ProxyBase wraps the channel: construct it, call Execute
 * as often as needed, then Dispose it. LogSink and its extensions write to a TraceSource that
 * TraceSourceCache shares, and ServicesDiagnostics probes the resolved host over TCP.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Settings\ConfigurationManagerAppSettingsReader.cs
namespace Norrovo.Distributor.Core.Settings
{
	using System.Configuration;

	using Norrovo.Distributor.Core.Logging;

	/// <summary>
	/// SettingsReader backed by the application's appSettings section; every lookup is logged at
	/// Verbose level through the injected sink.
	/// </summary>
	public class ConfigurationManagerAppSettingsReader : SettingsReader
	{
		private readonly LogSink _logSink;

		public ConfigurationManagerAppSettingsReader(LogSink logSink)
		{
			_logSink = logSink;
		}

		public override string TryReadSetting(string configKey)
		{
			// The AppSettings indexer yields null for a missing key, and callers such as
			// ResolveBaseUri and ReadBooleanSetting treat null as "not set", so the null is passed
			// through unchanged (and logged as '').
			string value = ConfigurationManager.AppSettings[configKey];
			_logSink.Debug("Read setting {0} = '{1}'", configKey, value);

			return value;
		}

		public override string FormatExplanationMessage(string baseMessage)
		{
			// The hint is appended after a space, so baseMessage should end with its own
			// punctuation.
			return baseMessage + " Settings can be added in the <configuration><appSettings> section of the application .config file.";
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Settings\SettingsReader.cs
namespace Norrovo.Distributor.Core.Settings
{
	/// <summary>
	/// Source of named string settings; subclasses supply the lookup and a hint that is added to
	/// error messages telling the user where settings live.
	/// </summary>
	public abstract class SettingsReader
	{
		public abstract string TryReadSetting(string name);

		public abstract string FormatExplanationMessage(string baseMessage);

		public bool ReadBooleanSetting(string name)
		{
			var value = TryReadSetting(name);
			// A missing setting reads as false. Otherwise bool.Parse accepts "true" or "false" in
			// any letter case with surrounding whitespace, and throws FormatException for text
			// such as "1" or "yes".
			return value != null && bool.Parse(value);
		}
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\AddressForInterfaceResolver.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;

	/// <summary>
	/// Turns an interface's full name into a service URI; subclasses supply only the base address.
	/// </summary>
	public abstract class AddressForInterfaceResolver
	{
		public abstract Uri ResolveBaseUri(string interfaceName);

		public Uri Resolve(string interfaceName)
		{
			// Keeps the text two characters past the last ".I", matched ignoring case:
			// "Foo.Contracts.ILoyalty" gives index 13 and then "Loyalty". Because case is ignored,
			// a later segment starting with ".i" is also taken as the match.
			string interfaceNameWithOutLeadingNamespaceOrLeadingI =
				interfaceName.Substring(interfaceName.LastIndexOf(".I", StringComparison.OrdinalIgnoreCase) + 1 + 1);
			return new Uri(ResolveBaseUri(interfaceName), "Norrovo.Distributor.Services/" + interfaceNameWithOutLeadingNamespaceOrLeadingI);
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\ServiceResolver\ProxyBase.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Supply a ChannelFactory in the constructor and this class will build a Proxy from it straight away.
	/// Aborts the channel if a call fails.
	/// </summary>
	/// <typeparam name="T">The client contract interface used to generate calls, such as IApplicationLoyalty.</typeparam>
	public class ProxyBase<T> : IDisposable
		where T : class
	{
		private readonly ChannelFactory<T> _factory;
		private T _proxy;

		private T Proxy
		{
			get { return _proxy; }

			set { _proxy = value; }
		}

		/// <summary>
		/// The channel is created here, so a ProxyBase is usable as soon as it is constructed; the
		/// factory is kept so that Dispose can close it.
		/// </summary>
		protected internal ProxyBase(ChannelFactory<T> factory)
		{
			_factory = factory;
			Establish();
		}

		protected void Establish()
		{
			// ChannelFactory.CreateChannel returns a channel that WCF opens implicitly on the
			// first call through it.
			Proxy = _factory.CreateChannel();
		}

		protected void Abort()
		{
			ICommunicationObject communicationObject = Communication;
			communicationObject.Abort();
		}

		protected TResult Apply<TResult>(Func<T, TResult> function)
		{
			return function(Proxy);
		}

		public void Execute(Action<T> action)
		{
			// Adapts a void action to the function overload so that both share the same
			// abort-on-failure handling; the 0 is discarded.
			Execute(a =>
			{
				action(a);
				return 0;
			});
		}

		/// <summary>
		/// Virtual so that subclasses can wrap every call. Any exception from the call aborts the
		/// channel and is rethrown with its stack intact.
		/// </summary>
		public virtual TResult Execute<TResult>(Func<T, TResult> function)
		{
			try
			{
				return Apply(function);
			}
			catch
			{
				// Execute never calls Establish, so after this abort the field keeps the aborted
				// channel and later calls on this instance fail unless a subclass calls Establish.
				Abort();
				throw;
			}
		}

		private ICommunicationObject Communication
		{
			// The cast holds because channels produced by ChannelFactory implement
			// ICommunicationObject.
			get { return (ICommunicationObject)Proxy; }
		}

		public void Dispose()
		{
			// The channel is closed before the factory. Each ProxyBase from ProxyFactory owns its
			// own factory, so closing it affects no other proxy.
			Communication.Close();
			_factory.Close();
		}
	}
}
#endregion

#region Base file: System.Type_extensions.cs
/// <summary>
/// Passing false reads only attributes declared on the type itself, not ones inherited from base
/// types.
/// </summary>
internal static class TypeAttributeExtensions
{
	internal static IEnumerable<T> GetCustomAttributesOf<T>(this Type type)
	{
		return type.GetCustomAttributes(typeof(T), false).Cast<T>();
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\ProxyFactoryBase.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Configuration;

	using Norrovo.Distributor.Core.Logging;

	/// <summary>
	/// Picks how a client channel factory is built for a contract: from an explicitly configured
	/// endpoint when one matches, otherwise from a resolved default address.
	/// </summary>
	public abstract class ProxyFactoryBase
	{
		private readonly ServiceModelConfiguration _serviceModelConfiguration;
		private readonly AddressForInterfaceResolver _addressForInterfaceResolver;
		private readonly ChannelFactoryCreator _channelFactoryCreator;
		private readonly LogSink _logger;

		public ProxyFactoryBase(LogSink logger, AddressForInterfaceResolver addressForInterfaceResolver, ChannelFactoryCreator channelFactoryCreator, ServiceModelConfiguration serviceModelConfiguration)
		{
			_serviceModelConfiguration = serviceModelConfiguration;
			_channelFactoryCreator = channelFactoryCreator;
			_addressForInterfaceResolver = addressForInterfaceResolver;
			_logger = logger;
		}

		public ChannelFactory<T> CreateChannelFactory<T>()
		{
			string configurationNameFromServiceContractInterface = ServiceModelConfiguration.ConfigurationNameFromServiceContractInterface<T>();
			// Only whether at least one match exists matters here; which endpoint is used is
			// decided by WCF from the name passed below.
			bool serviceExists = ServiceModelConfigurationEndpointElementsCompatibleWithChannelFactory(configurationNameFromServiceContractInterface).Any();
			if (serviceExists)
			{
				_logger.Info("Using custom service binding for {0}", configurationNameFromServiceContractInterface);
				// This ChannelFactory constructor looks the endpoint up by its configuration name,
				// which is why the filter also requires Name to equal the contract name.
				return new ChannelFactory<T>(configurationNameFromServiceContractInterface);
			}

			_logger.Debug("Using default service binding for {0}", configurationNameFromServiceContractInterface);
			// Resolving may throw SettingsReaderAddressForInterfaceResolutionException when
			// neither base-URI setting is present.
			Uri uri = _addressForInterfaceResolver.Resolve(configurationNameFromServiceContractInterface);
			_logger.Info("Using default service binding to Uri {0} for interface {1}", uri.ToString(), configurationNameFromServiceContractInterface);
			return _channelFactoryCreator.Create<T>(uri);
		}

		/// <summary>
		/// An endpoint counts only if both its contract and its name equal the given name, compared
		/// ignoring case; an endpoint with the right contract but another name is skipped.
		/// </summary>
		public IEnumerable<ChannelEndpointElement> ServiceModelConfigurationEndpointElementsCompatibleWithChannelFactory(string configurationNameOnServiceContract)
		{
			return
				_serviceModelConfiguration
					.EndpointsAsEnumerable().Where(
						c => string.Equals(configurationNameOnServiceContract, c.Contract, StringComparison.OrdinalIgnoreCase) &&
						     string.Equals(configurationNameOnServiceContract, c.Name, StringComparison.OrdinalIgnoreCase));
		}
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\ServicesDiagnostics.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System.Net.Sockets;

	/// <summary>
	/// Checks whether the default service host currently accepts TCP connections, without making
	/// any WCF call.
	/// </summary>
	public class ServicesDiagnostics
	{
		private readonly AddressForInterfaceResolver _addressForInterfaceResolver;

		public ServicesDiagnostics(AddressForInterfaceResolver addressForInterfaceResolver)
		{
			_addressForInterfaceResolver = addressForInterfaceResolver;
		}

		public bool IsServiceContactableNow()
		{
			// Any name of the "namespace.I..." shape works for this. Through
			// SettingsReaderAddressForInterfaceResolver the per-service key becomes
			// "Norrovo.Distributor.Service.BaseUri-", so normally the generic base URI is probed.
			string interfaceName = "Namespace.I";
			var uri = _addressForInterfaceResolver.ResolveBaseUri(interfaceName);
			try
			{
				// This TcpClient constructor connects synchronously and throws SocketException on
				// failure; the client is disposed right after the check.
				using (var tcpClient = new TcpClient(uri.Host, uri.Port))
				{
					return tcpClient.Connected;
				}
			}
			catch (SocketException e)
			{
				// Refused and timed-out connections mean "not reachable now"; other socket errors,
				// such as an unknown host, propagate to the caller.
				if (e.SocketErrorCode == SocketError.ConnectionRefused || e.SocketErrorCode == SocketError.TimedOut)
				{
					return false;
				}

				throw;
			}
		}
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\SettingsReaderAddressForInterfaceResolutionException.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;
	using System.Runtime.Serialization;

	using Norrovo.Distributor.Core.Settings;

	/// <summary>
	/// Thrown when no base URI setting can be found for an interface; the message names both keys
	/// that were tried.
	/// </summary>
	public class SettingsReaderAddressForInterfaceResolutionException : Exception
	{
		public SettingsReaderAddressForInterfaceResolutionException(string message)
			: base(message)
		{
		}

		public SettingsReaderAddressForInterfaceResolutionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization constructor, used when the exception is deserialized.
		/// </summary>
		protected SettingsReaderAddressForInterfaceResolutionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\ServiceResolver\SettingsReaderAddressForInterfaceResolver.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;

	using Norrovo.Distributor.Core.Settings;

	/// <summary>
	/// Resolves base URIs from two settings keys, trying the per-service key before the generic
	/// one.
	/// </summary>
	public class SettingsReaderAddressForInterfaceResolver : AddressForInterfaceResolver
	{
		private SettingsReader _settingsReader;

		public SettingsReaderAddressForInterfaceResolver(SettingsReader settingsReader)
		{
			_settingsReader = settingsReader;
		}

		public override Uri ResolveBaseUri(string interfaceName)
		{
			// The per-service key wins over the generic key, e.g.
			// "Norrovo.Distributor.Service.BaseUri-Loyalty" for "Foo.ILoyalty". Only a null
			// setting falls through; an empty value is passed to new Uri.
			string specificServiceAddressConfigKey = "Norrovo.Distributor.Service.BaseUri-" + GetInterfaceNameWithoutPrefix(interfaceName);
			var specificServiceTarget = _settingsReader.TryReadSetting(specificServiceAddressConfigKey);

			if (specificServiceTarget != null)
			{
				return new Uri(specificServiceTarget);
			}

			string genericConfigKey = "Norrovo.Distributor.Service.BaseUri";
			var genericServiceTarget = _settingsReader.TryReadSetting(genericConfigKey);
			if (genericServiceTarget == null)
			{
				var message = string.Format(
					"Could not resolve server name for interface \"{0}\"; Please supply a \"{1}\" or \"{2}\" entry indicating the preferred server.",
					interfaceName,
					specificServiceAddressConfigKey,
					genericConfigKey);

				// The reader adds its own hint; for the appSettings reader this points at the
				// <appSettings> section of the .config file.
				string explanationMessage = _settingsReader.FormatExplanationMessage(message);
				throw new SettingsReaderAddressForInterfaceResolutionException(explanationMessage);
			}

			// new Uri throws UriFormatException if the setting is not an absolute URI.
			return new Uri(genericServiceTarget);
		}

		private static string GetInterfaceNameWithoutPrefix(string interfaceName)
		{
			// Unlike the base class's Resolve, this match is case-sensitive; a name with no ".I"
			// throws before any setting is read.
			int lastIndexOfInterfacePrefix = interfaceName.LastIndexOf(".I");
			if (lastIndexOfInterfacePrefix == -1)
			{
				throw new ArgumentOutOfRangeException("interfaceName", interfaceName, "Expected name to have a namespace and an I prefix");
			}

			// "Foo.ILoyalty" has ".I" at 3, so the substring starts at 5 and gives "Loyalty".
			return interfaceName.Substring(lastIndexOfInterfacePrefix + ".I".Length);
		}
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\ServiceModelConfiguration.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Configuration;

	/// <summary>
	/// Reads the client endpoint list from a serviceModel configuration supplied by a
	/// ConfigurationSource.
	/// </summary>
	public class ServiceModelConfiguration
	{
		private readonly ConfigurationSource _configurationSource;

		public ServiceModelConfiguration(ConfigurationSource configurationSource)
		{
			_configurationSource = configurationSource;
		}

		public IEnumerable<ChannelEndpointElement> EndpointsAsEnumerable()
		{
			// A null source means no endpoints, so ProxyFactoryBase always falls back to resolved
			// addresses.
			if (_configurationSource == null)
			{
				return new ChannelEndpointElement[] { };
			}

			// GetSectionGroup returns null when the configuration has no system.serviceModel
			// group; that case also yields an empty list.
			var sectionGroup = ServiceModelSectionGroup.GetSectionGroup(_configurationSource.Configuration);
			return sectionGroup == null
				? new ChannelEndpointElement[] { }
				: sectionGroup.Client.Endpoints.Cast<ChannelEndpointElement>();
		}

		/// <summary>
		/// Expects a type like Foo.IBar, where Bar is defined by the ServiceContractAttribute
		/// </summary>
		public static string ConfigurationNameFromServiceContractInterface<T>()
		{
			// Uses the CLR full name as is, so a nested interface gives "Outer+IBar" and must be
			// configured under that name.
			return typeof(T).FullName;
		}

		/// <summary>
		/// Expects a type like Foo.Bar, where Bar was generated from a WCF service interface.
		/// Reads the ServiceContractAttribute off it.
		/// </summary>
		public static string ConfigurationNameFromServiceContractProxy<T>()
		{
			// SingleOrDefault returns null for a type without ServiceContractAttribute, and
			// reading ConfigurationName from it then throws NullReferenceException.
			return typeof(T).GetCustomAttributesOf<ServiceContractAttribute>().SingleOrDefault().ConfigurationName;
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\ServiceResolver\ProxyFactory.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using Norrovo.Distributor.Core.Logging;

	/// <summary>
	/// Adds proxy creation on top of the channel-factory selection in ProxyFactoryBase.
	/// </summary>
	public class ProxyFactory : ProxyFactoryBase
	{
		public ProxyFactory(LogSink logger, AddressForInterfaceResolver addressForInterfaceResolver, ChannelFactoryCreator channelFactoryCreator, ServiceModelConfiguration serviceModelConfiguration)
			: base(logger, addressForInterfaceResolver, channelFactoryCreator, serviceModelConfiguration)
		{
		}

		public ProxyBase<T> CreateProxyFor<T>() where T : class
		{
			// Each call builds a new ChannelFactory and channel; the caller owns the returned
			// proxy and should dispose it.
			return new ProxyBase<T>(CreateChannelFactory<T>());
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\SystemDiagnosticsTraceLogSinkFactory.cs
namespace Norrovo.Distributor.Core.Logging
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// Creates LogSinks that write to a single TraceSource shared by every caller.
	/// </summary>
	public class SystemDiagnosticsTraceLogSinkFactory : LogSinkFactory
	{
		/// <summary>
		/// The holder's static constructor runs on first access, so the instance is created lazily
		/// and only once.
		/// </summary>
		public static LogSinkFactory Instance => InstanceHolder.Instance2;

		/// <summary>
		/// Explicit interface implementation: it is reachable only through a LogSinkFactory
		/// reference or the CreateFor&lt;T&gt; extension. The type argument is not used to pick the
		/// source.
		/// </summary>
		LogSink LogSinkFactory.CreateFor(Type type)
		{
			return CreateFor(type, traceSource => { });
		}

		private LogSink CreateFor(Type type, Action<TraceSource> onTraceSource)
		{
			// The source name is this class's namespace, "Norrovo.Distributor.Core.Logging", so
			// switches and listeners must be configured under that name.
			var traceSource = TraceSourceCache.Instance.For(typeof(SystemDiagnosticsTraceLogSinkFactory).Namespace);
			onTraceSource(traceSource);

			return new TraceSourceLogSink(traceSource);
		}
			private static class InstanceHolder
			{
				internal static readonly SystemDiagnosticsTraceLogSinkFactory Instance2;
				static InstanceHolder()
				{
    Instance2 = new SystemDiagnosticsTraceLogSinkFactory();
				}
			}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\LogSink.cs
namespace Norrovo.Distributor.Core.Logging
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// Logging front end with three levels. Subclasses decide whether a level is enabled and how to
	/// write it.
	/// </summary>
	public abstract class LogSink
	{
		protected abstract bool IsEnabled(TraceEventType level);

		protected abstract void Emit(TraceEventType level, string message);

		protected abstract void Emit(TraceEventType level, string format, object[] @params);

		/// <summary>
		/// The string overloads call Emit without checking IsEnabled and leave filtering to the
		/// Emit implementation.
		/// </summary>
		public void Debug(string message)
		{
			Emit(TraceEventType.Verbose, message);
		}

		public void Debug(string format, params object[] @params)
		{
			Emit(TraceEventType.Verbose, format, @params);
		}

		/// <summary>
		/// The delegate overloads check IsEnabled first, so messageFormatter runs only when the
		/// level would be written.
		/// </summary>
		public void Debug(Func<string> messageFormatter)
		{
			// The method group binds to Debug(string), the exact match for Action<string>, not the
			// params overload.
			TryEmitOnlyIfEnabled(Debug, IsEnabled(TraceEventType.Verbose), messageFormatter);
		}

		public void Info(string message)
		{
			Emit(TraceEventType.Information, message);
		}

		public void Info(string format, params object[] @params)
		{
			Emit(TraceEventType.Information, format, @params);
		}

		public void Info(Func<string> messageFormatter)
		{
			TryEmitOnlyIfEnabled(Info, IsEnabled(TraceEventType.Information), messageFormatter);
		}

		public void Warn(string message)
		{
			Emit(TraceEventType.Warning, message);
		}

		public void Warn(string format, params object[] @params)
		{
			Emit(TraceEventType.Warning, format, @params);
		}

		public void Warn(Func<string> messageFormatter)
		{
			TryEmitOnlyIfEnabled(Warn, IsEnabled(TraceEventType.Warning), messageFormatter);
		}

		private static void TryEmitOnlyIfEnabled(Action<string> loggingAction, bool isEnabled, Func<string> messageFormatter)
		{
			if (!isEnabled)
			{
				return;
			}

			FormatAndEmit(loggingAction, messageFormatter);
		}

		/// <summary>
		/// Formats first and then emits; callers are expected to have checked the level already.
		/// </summary>
		protected static void FormatAndEmit(Action<string> loggingAction, Func<string> messageFormatter)
		{
			var formattedMessage = messageFormatter();
			loggingAction(formattedMessage);
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\LogSinkExceptionExtensions.cs
namespace Norrovo.Distributor.Core.Logging
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// Helpers that log exceptions and internal-only messages through a LogSink.
	/// </summary>
	public static class LogSinkExceptionExtensions
	{
		/// <summary>
		/// Because of [Conditional], calls to any of these four methods, including evaluation of
		/// their arguments, are compiled away in callers built without INCLUDE_INTERNAL.
		/// </summary>
		[Conditional("INCLUDE_INTERNAL")]
		public static void InternalOnlyDebug(this LogSink logSink, string format, params object[] @params)
		{

		}

		[Conditional("INCLUDE_INTERNAL")]
		public static void InternalOnlyDebug(this LogSink logSink, Func<string> format)
		{
			// The prefix is added inside a new delegate, so format() still runs only when Verbose
			// is enabled.
			logSink.Debug(() => "INTERNAL ONLY: " + format());
		}

		[Conditional("INCLUDE_INTERNAL")]
		public static void InternalOnlyInfo(this LogSink logSink, string format, params object[] @params)
		{

		}

		[Conditional("INCLUDE_INTERNAL")]
		public static void InternalOnlyInfo(this LogSink logSink, Func<string> format)
		{
			logSink.Info("INTERNAL ONLY: " + format());
		}

		/// <summary>
		/// This method and Translating and Swallowing only log, at Warning level through Dump; none
		/// of them rethrows, so the caller decides what happens to the exception.
		/// </summary>
		public static void UnhandledGlobalException(this LogSink logSink, Exception ex)
		{
			logSink.Dump(ex, "Global unhandled exception: ");
		}

		public static void Translating(this LogSink logSink, Exception ex)
		{
			logSink.Dump(ex, "Yielding translated Exception in lieu of:");
		}

		public static void Swallowing(this LogSink logSink, Exception ex, string format, params object[] @params)
		{
			// string.Format is applied before Dump, so a format string whose placeholders do not
			// match @params throws FormatException here.
			logSink.Dump(ex, string.Format(format, @params) + "; Swallowing Exception:");
		}

		public static void Swallowing(this LogSink logSink, Exception ex)
		{
			logSink.Dump(ex, "Swallowing Exception:");
		}

		public static void SwallowIfRelease(this LogSink logSink, Exception ex, string format, params object[] @params)
		{
			// This forwards to Swallowing in every build configuration.
			logSink.Swallowing(ex, format, @params);
		}

		public static void Dump(this LogSink logSink, Exception ex, string message)
		{
			// Exception.ToString includes the type, message, stack trace and inner exceptions, all
			// on lines after the message.
			logSink.Warn(message + Environment.NewLine + ex);
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\LogSinkFactory.cs
namespace Norrovo.Distributor.Core.Logging
{
	using System;

	/// <summary>
	/// Creates a LogSink for a given type.
	/// </summary>
	public interface LogSinkFactory
	{
		LogSink CreateFor(Type type);
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\LogSinkFactoryExtensions.cs
namespace Norrovo.Distributor.Core.Logging
{
	public static class LogSinkFactoryExtensions
	{
		/// <summary>
		/// Generic shorthand for CreateFor(typeof(T)).
		/// </summary>
		public static LogSink CreateFor<T>(this LogSinkFactory that)
		{
			return that.CreateFor(typeof(T));
		}
	}
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Core\Logging\TraceSourceCache.cs
namespace Norrovo.Distributor.Core.Logging
{
	using System.Collections.Generic;
	using System.Diagnostics;

	/// <summary>
	/// Hands out one TraceSource per name, so every sink asking for the same name shares its switch
	/// and listeners.
	/// </summary>
	public class TraceSourceCache
	{
		public static TraceSourceCache Instance => SharedInstanceHolder.Instance3;

		private readonly Dictionary<string, TraceSource> _dictionary;

		public TraceSourceCache()
		{
			_dictionary = new Dictionary<string, TraceSource>();
		}

		public TraceSource For(string name)
		{
			// The lock makes the check and the add atomic, so concurrent callers asking for a new
			// name get the same TraceSource instance. A null name throws ArgumentNullException
			// from the dictionary.
			lock (_dictionary)
			{
				TraceSource value;
				if (!_dictionary.TryGetValue(name, out value))
				{
					// A TraceSource built from just a name defaults to SourceLevels.Off unless the
					// .config file configures a source with this name.
					value = new TraceSource(name);
					_dictionary.Add(name, value);
				}

				return value;
			}
		}
			/// <summary>
			/// Lazily created shared cache. The constructor is public as well, so separate caches
			/// can exist, but they do not share sources with Instance.
			/// </summary>
			private static class SharedInstanceHolder
			{
				internal static readonly TraceSourceCache Instance3;
				static SharedInstanceHolder()
				{
    Instance3 = new TraceSourceCache();
				}
			}
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\Logging\SystemDiagnosticsTraceLogSink.cs
/// <summary>
/// LogSink that forwards every message to one TraceSource.
/// </summary>
internal class TraceSourceLogSink : Norrovo.Distributor.Core.Logging.LogSink
{
	private TraceSource _traceSource;

	public TraceSourceLogSink(TraceSource traceSource)
	{
		_traceSource = traceSource;
	}

	protected override void Emit(TraceEventType level, string message)
	{
		// Every event uses id 0; only the level and the text tell entries apart.
		_traceSource.TraceEvent(level, 0, message);
	}

	protected override void Emit(TraceEventType level, string format, object[] @params)
	{
		_traceSource.TraceEvent(level, 0, format, @params);
	}

	protected override bool IsEnabled(TraceEventType level)
	{
		// Checks the source's switch, which is the same check TraceEvent applies before writing.
		return _traceSource.Switch.ShouldTrace(level);
	}
}
#endregion

#region Base file: ServiceConstants.cs
internal static class ServiceConstants
{
	/// <summary>
	/// Same text as the generic key in SettingsReaderAddressForInterfaceResolver.ResolveBaseUri,
	/// which spells it out inline, so changing this constant does not change that lookup.
	/// </summary>
	internal const string BaseUriSettingName = "Norrovo.Distributor.Service.BaseUri";
}
#endregion

#region Base file: C:\projects\Prism\Norrovo.Distributor.Client.Core\Syntax\IHideObjectMembers.cs
namespace Norrovo.Distributor.Client.Core.Syntax
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Interfaces deriving from this one hide the System.Object members from IntelliSense. Any
	/// class already satisfies these members through its inherited object methods.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IHideObjectMembers
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		new Type GetType();

		[EditorBrowsable(EditorBrowsableState.Never)]
		new int GetHashCode();

		[EditorBrowsable(EditorBrowsableState.Never)]
		new string ToString();

		[EditorBrowsable(EditorBrowsableState.Never)]
		new bool Equals(object obj);
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\ChannelFactoryCreator.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Builds a channel factory bound to an explicit address; ProxyFactoryBase uses it when no
	/// matching configured endpoint exists.
	/// </summary>
	public interface ChannelFactoryCreator
	{
		ChannelFactory<T> Create<T>(Uri address);
	}
}
#endregion

#region Base file: Norrovo.Distributor.Core\ServiceResolver\ConfigurationSource.cs
namespace Norrovo.Distributor.Core.ServiceResolver
{
	using System.Configuration;

	/// <summary>
	/// Supplies the configuration that ServiceModelConfiguration reads client endpoints from;
	/// ServiceModelConfiguration accepts a null source and treats it as having no endpoints.
	/// </summary>
	public interface ConfigurationSource
	{
		Configuration Configuration { get; }
	}
}
#endregion
