/*
 * Immutable message with a severity level, carried through TempData to a view; it is marked
 * Serializable so TempData storage can persist it.
 */
using System;

namespace Norrovo.Distributor.Web.Models
{
	[Serializable]
	public class ResponseMessage
	{
		public enum Levels { Error, Warning, Success }

		public Levels Level { get; private set; }
		public string Message { get; private set; }

		public ResponseMessage(Levels level, string message)
		{
			Level = level;
			Message = message;
		}
	}
}
