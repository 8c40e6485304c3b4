/*
 * Builds a lessee key from a machine hash plus a non-null instance id. The array form takes the
 * hash from the first element and decodes the second element as UTF-8 text for the id.
 */
using System;
using System.Text;

// ReSharper disable once CheckNamespace
internal class MachineInstanceLesseeKey : zm2072_6e3db
{
    public String InstanceId { get; private set; }

    public MachineInstanceLesseeKey(byte[] machineHash, String instanceId)
        : base(machineHash)
    {
        if (instanceId == null)
            throw new ArgumentNullException(typeof(string).Name);
        InstanceId = instanceId;
        iia = true;
        ihz = true;
    }
    /// <summary>
    /// Array elements beyond the second are ignored.
    /// </summary>
    public MachineInstanceLesseeKey(byte[][] machineHashInstanceIdHead)
        : this(machineHashInstanceIdHead[0], Encoding.UTF8.GetString(machineHashInstanceIdHead[1]))
    {
    }
}
