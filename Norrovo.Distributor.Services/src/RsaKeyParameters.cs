/*
 * Holds RSA key components; the private components are marked NonSerialized, so formatter
 * serialization keeps only Modulus and Exponent.
 */
using System;

internal struct RsaKeyParameters
{
	[NonSerialized]
	public byte[] D;

	[NonSerialized]
	public byte[] P;

	[NonSerialized]
	public byte[] Q;

	[NonSerialized]
	public byte[] DP;

	[NonSerialized]
	public byte[] DQ;

	[NonSerialized]
	public byte[] InverseQ;

	public byte[] Modulus;

	public byte[] Exponent;
}
