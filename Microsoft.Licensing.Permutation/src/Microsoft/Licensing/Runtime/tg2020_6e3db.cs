/*
 * jfg concatenates two object arrays and treats a null array as empty: null plus {a, b} gives a
 * new {a, b}, and null plus null gives an empty array, never null. th.eux uses reflection to call
 * Exception's non-public InternalPreserveStackTrace on an exception, so that a later rethrow keeps
 * its original stack trace.
 */
using System;
using System.Reflection;

namespace Microsoft.Licensing.Runtime
{
static class tg2020_6e3db
{
	#region Section: Statics
	static int jff(object[] acz)
	{
		int fbb = 0;
		if (acz != null)
			fbb = acz.Length;

		return fbb;
	}

	public static object[] jfg(object[] ada, object[] adb)
	{
		int fmc = jff(ada);
		int fme = jff(adb);
		int fmf = fmc + fme;

		object[] fmj = new object[fmf];
		if (fmc > 0)
			System.Array.Copy(ada, 0, fmj, 0, fmc);

		if (fme > 0)
			System.Array.Copy(adb, 0, fmj, fmc, fme);

		return fmj;
	}
	#endregion
}

static class th2020_6e3db
{
    public static void eux(System.Exception adc)
	{
		System.Type ty1 = typeof(System.Exception);
		MethodInfo mi2 = ty1.GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic);

		mi2.Invoke(adc, null);
    }
}
}
