/*
 * Typed TempData access, keyed by the full name of the generic argument, optionally followed by a
 * suffix. For example, Put<ResponseMessage>(m) stores m under
 * "Norrovo.Distributor.Web.Models.ResponseMessage". Put and Get must use the same T.
 */
using System.Web.Mvc;

namespace Norrovo.Distributor.Web.Extensions {
	public static class TempDataExtensions {
		public static void Put<T>(this TempDataDictionary tempData, T value) where T : class {
			tempData[typeof(T).FullName] = value;
		}

		public static void Put<T>(this TempDataDictionary tempData, string key, T value) where T : class {
			tempData[typeof(T).FullName + key] = value;
		}

		/// <summary>
		/// A missing key gives null. A stored value of another type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		public static T Get<T>(this TempDataDictionary tempData) where T : class {
			tempData.TryGetValue(typeof(T).FullName, out var value);
			return (T)value;
		}

		public static T Get<T>(this TempDataDictionary tempData, string key) where T : class {
			tempData.TryGetValue(typeof(T).FullName + key, out var value);
			return (T)value;
		}
	}
}
