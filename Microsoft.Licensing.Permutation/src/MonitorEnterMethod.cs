/*
 * Finds Monitor.Enter(object, ref bool) by reflection when the runtime's major version is 4 or
 * higher. The nested MonitorEnterInstruction uses it at run time: it takes a lock-taken slot and a
 * lock object from context.cra, calls Enter, and writes the updated flag back into the slot even
 * if Enter throws.
 */
using Microsoft.Licensing.Runtime;
internal class MonitorEnterMethod {
    private readonly System.Reflection.MethodBase enterMethod;
    public MonitorEnterMethod() {
        enterMethod = FindEnterMethod();
    }
    public bool IsSupported {
        get {
            // Environment.Version gives the runtime version. Below 4, FindEnterMethod returns null
            // and EnterMethod throws.
            return System.Environment.Version.Major >= 4;
        }
    }
    private System.Reflection.MethodInfo FindEnterMethod() {
        if (!IsSupported) {
            return null;
        }
        System.Type[] parameterTypes = new System.Type[]{typeof(object), typeof(bool).MakeByRefType()};
        System.Reflection.MethodInfo method = typeof(System.Threading.Monitor).GetMethod("Enter", parameterTypes);
        if ((object)method == null) {
            throw new Microsoft.Licensing.Utils.GenException("{679CA088-E964-4247-96E8-57A146378F9B}");
        }
        return method;
    }
    public System.Reflection.MethodBase EnterMethod {
        get {
            if (!IsSupported) {
                throw new System.Exception("{4B5AE2F8-5D18-439F-8AD2-2759E6B7DE76}");
            }
            return enterMethod;
        }
    }
    internal class MonitorEnterInstruction : Lz2020_6e3db {
        internal override void yma(tw2020_6e3db context) {
            LH2020_6e3db lockTakenSlot = context.cra.nwv();
            Lm2020_6e3db lockObject = context.cra.nww(true);
            if (!lockTakenSlot.bxf) {
                throw new Norrovo.Engine.EngineException("{6519824C-A1A9-4B7F-9138-80D578C678C1}");
            }
            bool lockTaken = lockTakenSlot.bxe.imt();
            object[] arguments = new object[]{lockObject.oye, lockTaken};
            try {
                // A new resolver is built on each execution, so the reflection lookup is repeated
                // every time.
                MonitorEnterMethod resolver = new MonitorEnterMethod();
                resolver.EnterMethod.Invoke((object)null, arguments);
            } finally {
                // Reflection's Invoke copies the ref argument back into the array, so arguments[1]
                // holds whether the lock was taken. Reading it in finally keeps the slot correct
                // when Enter throws after acquiring the lock.
                lockTaken = (bool)arguments[1];
                lockTakenSlot.uoz(new Lm2020_6e3db((object)lockTaken));
            }
        }
        public MonitorEnterInstruction() {
        }
    }
}
