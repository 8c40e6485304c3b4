/*
 * Loads the assembly's header resource and wraps it in CF2020_6e3db, returning null when no
 * resource exists.
 */
using System;
using System.Reflection;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;

class CL2020_6e3db
{
    internal static CF2020_6e3db ReadPublicHeader(Assembly assembly, bool lookupFlag)
    {
        try
        {
            byte[] header = ResourcesUtil.GetResource(assembly, SLMConstants.ASM_HEADER_RESOURCE, lookupFlag);
            if (header != null)
            {
                return new CF2020_6e3db(header);
            }
            return null;
        }
        catch (Exception e)
        {
            // Failures from lookup or construction are rewrapped with the assembly name, keeping
            // the inner exception.
            throw new Exception(string.Format("Cannot read public assembly header of {0}: {1}", assembly, e.Message), e);
        }
    }
}
