/*
 * COM-visible choice of evaluation reminder timing: every execution, custom, or none.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	public enum EvaluationReminderType
	{
		EveryExecution,
		Custom,
		None
	}
}
