/*
 * Controller helpers that store a success or error ResponseMessage in TempData under the
 * ResponseMessage type key. Because the key is the same, a later call in the same request replaces
 * the earlier message.
 */
using System.Web.Mvc;
using Norrovo.Distributor.Web.Models;

namespace Norrovo.Distributor.Web.Extensions {
	public static class ControllerResponseMessageExtensions {
		public static void ResponseMessageSuccess(this ControllerBase controllerBase, string message) {
			controllerBase.TempData.Put(new ResponseMessage(ResponseMessage.Levels.Success, message));
		}

		public static void ResponseMessageError(this ControllerBase controllerBase, string message) {
			controllerBase.TempData.Put(new ResponseMessage(ResponseMessage.Levels.Error, message));
		}

		/// <summary>
		/// Returns the text unchanged. The format overload applies string.Format, so ("{0} of {1}",
		/// 3, 5) gives "3 of 5".
		/// </summary>
		public static string ResourceMessage(this ControllerBase controllerBase, string message) {
			return message;
		}

		public static string ResourceMessage(this ControllerBase controllerBase, string format, params object[] args) {
			return string.Format(format, args);
		}
	}
}
