#pragma warning disable 1591
using System.Linq;
using System;
using Microsoft.Licensing;
namespace Permutation_6e3db {
/// <summary>Base type for option data backed by a byte array.</summary>
class PermutationOptions : IEquatable<PermutationOptions> {
readonly byte[] data;
bool firstFlag;
bool secondFlag;
bool thirdFlag;
 /// <summary>Initializes a new instance of the <see cref="PermutationOptions"/> class. </summary>
 /// <param name="value">The byte array containing the member information.</param>
 protected PermutationOptions(byte[] value) {
 if (value == null) {
 throw new ArgumentNullException(typeof(byte[]).Name);
 }
 // Stored without copying, so later changes to the caller's array change equality and the hash.
 data = value;
 }
public bool FirstFlag {
get { return firstFlag; }
set { firstFlag = value; }
}
public bool SecondFlag {
get { return secondFlag; }
protected set { secondFlag = value; }
}
public bool ThirdFlag {
get { return thirdFlag; }
set { thirdFlag = value; }
}
/// <summary>Determines whether the specified object is equal to the current object.</summary>
public override bool Equals(object obj) {
return Equals(obj as PermutationOptions);
}
/// <summary>Returns a hash code built from the first four bytes of the member information.</summary>
public override int GetHashCode() {
// Arrays shorter than four bytes make this throw ArgumentException; equal arrays always give equal
// hashes, matching Equals.
return BitConverter.ToInt32(data, 0);
}
/// <summary>Determines whether the specified Options object is equal to the current Options object.</summary>
public bool Equals(PermutationOptions other) {
// The exact runtime type must match, so subclasses with the same bytes are unequal; the three
// flags take no part.
return (other != null && GetType() == other.GetType() && data.SequenceEqual(other.data));
}
/// <summary>Gets the byte array containing the member information.</summary>
public byte[] Data {
get { return data; }
}}}
#pragma warning restore 1591
