using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts
{
    /// <summary>
    /// A user holding a named seat until Expiry; the wire shape of the server's NamedUserModel.
    /// </summary>
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class NamedUser
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTime Expiry { get; set; }

        [DataMember]
        public int LockDuration { get; set; }
    }

    /// <summary>
    /// How many seats can be taken with the given lock duration.
    /// </summary>
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class NamedUserAvailablePosition
    {
        [DataMember]
        public int LockDuration { get; set; }

        [DataMember]
        public int Available { get; set; }
    }
}
