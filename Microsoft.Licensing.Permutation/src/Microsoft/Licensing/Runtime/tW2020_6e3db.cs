/*
 * Implements field load and field store instructions. tW keeps a field token read from the stream
 * and resolves it to a FieldInfo through crf.pbv. tm reads a field and pushes either a reference
 * wrapper or the field's value. tH pops a value, converts it to the field's type and assigns it.
 */
using System;
using System.Reflection;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing.Runtime
{
	abstract class tW2020_6e3db : Lz2020_6e3db
	{
		int ajo;

		public tW2020_6e3db()
		{
		}
		public tW2020_6e3db(int abq)
		{
			ajo = abq;
		}

		public override void ymb(BinaryObjectReader bsm)
		{
			base.ymb(bsm);

			ajo = bsm.ReadInt32();
		}

		internal FieldInfo mcv(tw2020_6e3db abr)
		{
			return abr.crf.pbv(ajo);
		}

		#region Statics
		protected static Lm2020_6e3db mcw(tw2020_6e3db abs)
		{
			Lm2020_6e3db bz = abs.cra.nww(false);
			if (bz.oye == null)
				throw new NullReferenceException();

			return bz;
		}
		#endregion
	}

	class tm2020_6e3db : tW2020_6e3db
	{
		bool akd;

		public tm2020_6e3db()
		{
		}
		public tm2020_6e3db(int abt, bool abu): base(abt)
		{
			akd = abu;
		}

		internal override void yma(tw2020_6e3db brp)
		{
			FieldInfo fi = mcv(brp);

			Lm2020_6e3db bz;
			// A static field has no target object, so the field is read with a null-wrapped target
			// and nothing is popped.
			if (fi.IsStatic)
                bz = new Lm2020_6e3db(null);
			else
                bz = tW2020_6e3db.mcw(brp);
			
			LH2020_6e3db bw;
			if (akd)
			{
				Vp2020_6e3db le = new Vp2020_6e3db(bz, fi);
				bw = LH2020_6e3db.uow(le);
			}
			else
			{
				object o2 = fi.GetValue(bz.oye);
				Lm2020_6e3db bz2 = new Lm2020_6e3db(o2);

				Type vt = fi.FieldType;
				// The pushed value is flagged as value-typed from the field's declared type, not
				// from the runtime type of the value read.
				bw = LH2020_6e3db.uov(bz2, vt.IsValueType);
			}

			brp.cra.nwu(bw);
		}

		public override void ymb(BinaryObjectReader bsn)
		{
			base.ymb(bsn);

			akd = bsn.ReadBool();
		}
	}

	sealed class tH2020_6e3db : tW2020_6e3db
	{
		public tH2020_6e3db()
		{
		}
		public tH2020_6e3db(int abv): base(abv)
		{
		}

		internal override void yma(tw2020_6e3db brq)
		{
			FieldInfo fi = mcv(brq);
			
			// The value sits on top of the stack and is popped first. For an instance field, mcw
			// then pops the target object below it and throws if that object is null.
			Lm2020_6e3db bz = brq.cra.nww(false);
			Lm2020_6e3db bz2 = bz.iny(fi.FieldType, false);

			if (!fi.IsStatic)
				bz = tW2020_6e3db.mcw(brq);

			fi.SetValue(bz.oye, bz2.oye);
		}
	}
}
