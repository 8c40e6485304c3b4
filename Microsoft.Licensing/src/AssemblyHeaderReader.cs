using System;
using System.Reflection;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;

internal class AssemblyHeaderReader
{
    /// <summary>
    /// This function reads the protected assembly <see cref="AssemblyHeader"/> from the 
    /// header resource of the protected assembly. Returns null if the resource is missing.
    /// </summary>
    internal static AssemblyHeader ReadAssemblyHeader(Assembly protectedAssembly, bool includeNonPublic)
    {
        // Any failure while reading or parsing the resource is rewrapped with the assembly named
        // in the message, and the original is kept as the inner exception.
        try
        {
            byte[] assemblyResource;

            // The resource name is fixed in SLMConstants.ASM_HEADER_RESOURCE. includeNonPublic is
            // passed through to the resource lookup unchanged.
            assemblyResource = ResourcesUtil.GetResource
                               (
                                    protectedAssembly, 
                                    SLMConstants.ASM_HEADER_RESOURCE,
                                    includeNonPublic
                               );

            // A missing resource gives null rather than an exception, so callers must check for
            // null.
            if (assemblyResource != null)
            {
                return new AssemblyHeader(assemblyResource);
            }
            else
            {
                return null;
            }
        }
        catch (System.Exception e)
        {
            throw new System.Exception
            (
                String.Format("Cannot read public assembly header of {0}: {1}", protectedAssembly, e.Message),
                 e
            );
        }

    }
}
