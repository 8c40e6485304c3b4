/*
 * Exposes the assembly in which AssemblyLocator is defined, found through its own type.
 */
using System.Reflection;
using Microsoft.Licensing;

namespace Norrovo.Runtime.Core.Storage {
    class AssemblyLocator {
        static internal System.Reflection.Assembly DefiningAssembly {
            get {
                return typeof(AssemblyLocator).Assembly;
            }
        }
    }
}
