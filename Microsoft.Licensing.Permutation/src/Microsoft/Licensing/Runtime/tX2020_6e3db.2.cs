/*
 * Implements two type-test and conversion instructions on the top stack value. tX resolves type
 * token aki. With akj set it converts the value through iny. Otherwise it keeps the value after
 * checking that its type is assignable to the target, with special handling for null. tG works
 * like an "is instance" test: it pushes the value unchanged when it fits, and otherwise pushes
 * null or throws when akk is set.
 */
using System;
using Microsoft.Licensing.Utils;
using Norrovo.Engine.Execution;

namespace Microsoft.Licensing.Runtime
{
	sealed class tX2020_6e3db : Lz2020_6e3db
	{
		int aki;
		bool akj;

		public tX2020_6e3db()
		{
		}
		public tX2020_6e3db(int abx, bool aby)
		{
			aki = abx;
			akj = aby;
		}

		public override void ymb(BinaryObjectReader bsp)
		{
			base.ymb(bsp);
			
			aki = bsp.ReadInt32();
			akj = bsp.ReadBool();
		}

		internal override void yma(tw2020_6e3db brs)
		{
			Type tj = brs.crf.pbw(aki);
			Lm2020_6e3db oj = brs.cra.nww(false);

			Lm2020_6e3db ro;
			if (akj)
				ro = ijh(tj, oj);
			else
				ro = iji(tj, oj);
			
			// The result is pushed only when the engine's execution stack Pop reports completion
			// for this method. When Pop returns false, the popped operand is consumed and nothing
			// replaces it.
			bool stackIsCompleted = brs.cre.Stack.Pop(brs.crd.gel);
			if (!stackIsCompleted)
				return;
			
			// Converted values (akj) are pushed as references, and checked values are pushed
			// flagged as value-typed.
			bool ob = !akj;
			brs.cra.nwt(ro, ob);
		}

		#region Statics
		static Lm2020_6e3db ijh(Type ty, Lm2020_6e3db bz)
		{
			Lm2020_6e3db le = bz.iny(ty, false);

			return le;
		}
		static Lm2020_6e3db iji(Type ty, Lm2020_6e3db bz0)
		{
			if (bz0.oye == null)
			{
				// A null value is passed through as null when Vv.fkf accepts the type. For other
				// value types a null value throws NullReferenceException.
				if (Vv2020_6e3db.fkf(ty))
					return new Lm2020_6e3db(null);
				else
				{
					if (ty.IsValueType)
						throw new NullReferenceException();
				}
			}

			ijj(bz0, ty);
			return bz0;
		}
		static void ijj(Lm2020_6e3db bza, Type ty2)
		{
			// Both the runtime type and the target type are mapped through Lm.inu before the
			// assignability test, so the check compares the mapped types.
			Type originalType = bza.oye.GetType();
			Type originalTypeObfuscated = Lm2020_6e3db.inu(originalType);

			Type finalTypeObfuscated = Lm2020_6e3db.inu(ty2);

			if (!finalTypeObfuscated.IsAssignableFrom(originalTypeObfuscated))
			{
				string be = string.Format(System.Globalization.CultureInfo.InvariantCulture, "From {0}({1}) to {2}({3}) {{C68AC5BE-CE1D-4ff5-8BFA-B2313483DAFD}}", originalType, originalTypeObfuscated, ty2, finalTypeObfuscated);
				throw new InvalidCastException(be);
			}
		}
		#endregion
	}

	sealed class tG2020_6e3db : Lz2020_6e3db
	{
		bool akk;
		int akl;

		public tG2020_6e3db()
		{
		}
		public tG2020_6e3db(bool acf, int acg)
		{
			akk = acf;
			akl = acg;
		}

		public override void ymb(BinaryObjectReader bsq)
		{
			base.ymb(bsq);
			
			akk = bsq.ReadBool();
			akl = bsq.ReadInt32();
		}

		internal override void yma(tw2020_6e3db brt)
		{
			Type vp = brt.crf.pbw(akl);
			Lm2020_6e3db bz = brt.cra.nww(false);

			Lm2020_6e3db ch;
			if (bz.oye != null)
			{
				//		Checking if the value can be cast to the type, in which case it's returned unchanged
				Type st = bz.oye.GetType();

				bool by = vp.IsInstanceOfType(bz.oye);
				if (by)
				{
					ch = bz;

					// A matching boxed value type is pushed flagged as a reference, because vp
					// becomes object and the flag is read from vp.
					if (st.IsValueType)
						vp = typeof(object);
				}
				else
				{
					if (akk)
					{
						string e = string.Format(System.Globalization.CultureInfo.InvariantCulture, "From {0}({1}) to {2} {{9907DBD1-6FD2-4f97-9AF8-C61FE7A25424}}", bz.oye, st, vp);
						throw new InvalidCastException(e);
					}

					// When the value does not fit and akk is not set, null is pushed as a
					// reference in place of the value.
					ch = new Lm2020_6e3db(null);
					vp = typeof(object);
				}
			}
			else
			{
				ch = new Lm2020_6e3db(null);
			}

			bool et = vp.IsValueType;
			brt.cra.nwt(ch, et);
		}
	}
}
