/*
 * Holds byte-array resources keyed by Guid. etn creates a store and loads it from a named manifest
 * resource of an assembly by passing the stream to the inherited wfe. Handle reads an Int32 count
 * and then that many Guid and byte-array pairs, adding each through eto. etp returns a resource,
 * or throws GenException when the Guid is unknown or its bytes are null.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing.Runtime
{
class te2020_6e3db : VersionedSerializable
{
    readonly Dictionary<Guid, byte[]> muh = new Dictionary<Guid, byte[]>();

    #region Section: Creation
    public static te2020_6e3db etn(Assembly acs, string act)
    {
        te2020_6e3db rr = new te2020_6e3db();
        rr.etq(acs, act);

        return rr;
    }
    #endregion

    public void eto(Guid acu, byte[] acv)
    {
        // Dictionary.Add throws on a Guid that is already present, so a duplicate id in the stream
        // aborts loading.
        muh.Add(acu, acv);
    }
    public byte[] etp(Guid acw)
    {
        byte[] bz;
        if (!muh.TryGetValue(acw, out bz) || bz == null)
            throw new GenException("Could not locate resource by Id '{0}' (Marker: {{55D58BAD-3BE8-4058-9C6E-A30B8A336E59}})", acw);

        return bz;
    }

    #region Implementation of VersionedSerializable
    public override void Handle(BinaryObjectReader bnl)
    {
        int num1 = bnl.ReadInt32();
        for (int i0 = 0; i0 < num1; i0++)
        {
            Guid guidID = bnl.ReadGuid();

            byte[] resource = bnl.ReadByteArray();
            eto(guidID, resource);
        }
    }
    #endregion

    #region Section: Loading from file
    void etq(Assembly acx, string acy)
    {
        if (acx == null)
            throw new GenException("{3E492F95-F557-434d-8CDC-DD86C90B4312}");

        // The stream is disposed as soon as wfe returns, so all reading has to finish inside that
        // call.
        using (Stream acz = acx.GetManifestResourceStream(acy))
        {
            if (acz == null)
                throw new GenException("{C32B001C-492F-4726-AC2A-C0A9574F195F}");

            wfe(acz);
        }
    }
    #endregion
}
}
