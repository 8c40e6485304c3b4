/*
 * Returns the assembly that contains this code, using typeof(AssemblyHolder).Assembly.
 */
using System.Reflection;

internal class AssemblyHolder
{
    internal static Assembly OwnAssembly
    {
        get
        {
            return typeof(AssemblyHolder).Assembly;
        }
    }
}
