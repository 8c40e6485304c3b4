/*
 * Implements stack-machine operators that a Thread runs: each class derives from OperatorBase,
 * gets its settings from a constructor or from ImportFromFixups reading a BytecodeReader, and does
 * its work in Execute by popping and pushing on t.DataStack or by moving the program counter. The
 * branch operators hold target PCs that ResolveFixup passes through FixupContext.FixupPC before
 * they are used. ConditionalCompare holds the comparison logic shared by OperationBranchCond and
 * OperationCompare. Reference-like operands are compared by identity, and other operands are first
 * made comparable (unsigned reinterpretation, widening Single to Double) and then ordered with a
 * typed less-than test in both directions. OperationConvert turns Int32, Int64 or double sources
 * into a chosen numeric type, either checked or unchecked, and can read the source as signed or
 * unsigned.
 */
#pragma warning disable 1591 // cs1591 "missing XML comment applied is well known"

using System;

using Microsoft.Licensing.Utils;
using Norrovo.Engine;

#pragma warning disable 649 // cs0649 "not assigned to, cannot be used"

namespace Microsoft.Licensing.Permutation_6e3db_2_0
{
    /// <summary>
    /// Validates the value on top of the stack without changing it. The value is popped and must be
    /// concrete, and its ConcreteAsDouble reading must be finite; if so, the same Value is pushed
    /// back. Otherwise an EngineError or an ArithmeticException is thrown.
    /// </summary>
    internal sealed class OperationReturn : OperatorBase
    {
        public OperationReturn()
        {
        }

        internal override void Execute( Thread t )
        {
            Value vReturnValue = t.DataStack.PopValue( true );

            if( !vReturnValue.IsConcrete )
            {
                throw new EngineError( "{3F293CC1-7E18-406b-8393-0163F8A28503}" );
            }

            double dValue = vReturnValue.ConcreteAsDouble();

            // A result such as 1.0/0 (infinity) or 0.0/0 (NaN) fails here after the pop has
            // already happened, so the value is not on the stack when the exception propagates.
            if( double.IsInfinity( dValue ) || double.IsNaN( dValue ) )
            {
                throw new ArithmeticException();
            }

            t.DataStack.PushValue( vReturnValue, true );
        }
    }

    /// <summary>
    /// Comparison support for OperationBranchCond and OperationCompare. A derived class first calls
    /// CompareOpsPair; if that returns Ter.na, both operands are concrete value types and it calls
    /// CompareValue for a three-way numeric order. The derived class then maps the Ter or Comp
    /// result onto its own opcode.
    /// </summary>
    internal abstract class ConditionalCompare : OperatorBase
    {
        /// <summary>
        /// Three-way result of CompareValueB, telling where the left operand stands relative to the
        /// right one.
        /// </summary>
        protected enum Comp
        {
            Equal,
            Less,
            More
        };

        /// <summary>
        /// Prepares one operand for CompareValueB. A null Object is rejected, and variable
        /// attributes are stripped. With the unsigned flag, a signed Int32 or Int64 is converted
        /// with TCCToUInt32 or TCCToUInt64, so VerifyLess later compares it as unsigned; other
        /// signed types pass through. Without that conversion a Single is widened to Double. Both
        /// operands go through the same rules, because CompareValueB needs their runtime types to
        /// match exactly.
        /// </summary>
        protected static Value FinalPrep( Value v, bool bOpsAreUnsigned )
        {
            if ( v.Object == null )
            {
                throw new EngineError("{B23333E1-4C07-4d7c-9485-07E9B866E3F8}");
            }

            // Every later step reads the stripped copy v_; the Value passed in is not touched
            // again.
            Value v_ = v.TCCStripVariableAttribs();

            Type type = v_.Object.GetType();
            TypeCode code = Type.GetTypeCode(type);

            // The Single widening is in the else branch, so it only runs when this
            // unsigned-conversion branch is not taken.
            if( bOpsAreUnsigned && v_.IsSigned )
            {
                switch (code)
                {
                    case TypeCode.Int32:
                        v_ = v_.TCCToUInt32();
                        break;

                    case TypeCode.Int64:
                        v_ = v_.TCCToUInt64();
                        break;

                    default:
                        break;
                }
            }
            else if( code == TypeCode.Single )
            {
                v_ = v_.TCCToDouble();
            }

            return v_;
        }

        /// <summary>
        /// Prepares each side on its own with the same flag, then orders them. For example, two
        /// Int32 operands with the unsigned flag both become UInt32 and are compared as UInt32 in
        /// VerifyLess.
        /// </summary>
        private static Comp CompareValueA(Value taLeft, Value taRight, bool bOpsAreUnsigned)
        {
            Value taLeft_  = FinalPrep( taLeft,  bOpsAreUnsigned );
            Value taRight_ = FinalPrep( taRight, bOpsAreUnsigned );

            return CompareValueB( taLeft_, taRight_ );
        }

        /// <summary>
        /// Unwraps the Value from each TypeOpsPair. This is the numeric path that derived classes
        /// take once CompareOpsPair has returned Ter.na.
        /// </summary>
        protected static Comp CompareValue( TypeOpsPair taLeft, TypeOpsPair taRight, bool bOpsAreUnsigned )
        {
            Comp coRetVal = CompareValueA( taLeft.Value, taRight.Value, bOpsAreUnsigned );

            return coRetVal;
        }


        /// <summary>
        /// Decides whether an identity comparison applies. If neither operand is reference-like, it
        /// returns na and the caller must fall back to CompareValue. If both are, it compares the
        /// two Object references with ==, so two null operands give identical. If exactly one is
        /// reference-like, it throws, and the message includes both pairs.
        /// </summary>
        protected static Ter CompareOpsPair( TypeOpsPair taLeft, TypeOpsPair taRight )
        {
            bool bLeftIsRef  = IsRef( taLeft );
            bool bRightIsRef = IsRef( taRight );

            // XOR is true when exactly one side is reference-like. A reference never gets compared
            // numerically with a number.
            if( bLeftIsRef ^ bRightIsRef )
            {
                throw new EngineError( string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                     "{{2CF896EA-1A13-4d13-812B-2AE6D8E6DD49}} {0} <-> {1}"
                                                        , taLeft
                                                        , taRight ) );
            }

            Ter teToRet;

            if( bLeftIsRef )
            {
                Value vLeft  = taLeft.Value;
                Value vRight = taRight.Value;

                bool  bSame = ( vLeft.Object == vRight.Object );

                if( bSame )
                {
                    teToRet = Ter.identical;
                }
                else
                {
                    teToRet = Ter.different;
                }
            }
            else
            {
                teToRet = Ter.na;
            }

            return teToRet;
        }

        /// <summary>
        /// Reports whether an operand is treated as a reference. A non-concrete pair always counts
        /// as one. A concrete pair counts as one if its Object is null or an instance of a class,
        /// such as a string. A concrete boxed Int32 or Double does not, and goes to numeric
        /// comparison.
        /// </summary>
        private static bool IsRef( TypeOpsPair top )
        {
            if( !top.IsConcrete )
            {
                return true;
            }

            Value v = top.Value;

            object o = v.Object;

            if( ( o == null ) || ( o.GetType().IsClass ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Result of CompareOpsPair. na means identity comparison did not apply and the caller must
        /// compare values instead.
        /// </summary>
        protected enum Ter
        {
            different,
            identical,
            na
        }

        /// <summary>
        /// Orders two prepared values. Their runtime types must match exactly, so Int32 against
        /// Int64 (or against UInt32) throws here; this is why FinalPrep applies the same flag to
        /// both sides. It tests left &lt; right and then right &lt; left, and if neither holds the
        /// result is Equal. For example, 5 and 3 give More.
        /// </summary>
        private static ConditionalCompare.Comp CompareValueB( Value vLeft, Value vRight )
        {
            if( vLeft.Object.GetType() != vRight.Object.GetType() )
            {
                throw new EngineError( string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                    "{0} != {1} {{19EA879B-8A61-4fe6-A29F-85BF1CC5CEEB}}"
                                                    , vLeft.Object.GetType()
                                                    , vRight.Object.GetType() ) );
            }

            ConditionalCompare.OpsType coOpsType = GetOpsType( vLeft.Object.GetType() );

            if( VerifyLess( vLeft, vRight, coOpsType ) )
            {
                return ConditionalCompare.Comp.Less;
            }

            if( VerifyLess( vRight, vLeft, coOpsType ) )
            {
                return ConditionalCompare.Comp.More;
            }

            return ConditionalCompare.Comp.Equal;
        }

        /// <summary>
        /// Groups type codes into the five comparison widths that VerifyLess switches on. Decimal,
        /// Boolean, Char, String and every other type code reach the default and throw.
        /// </summary>
        private static OpsType GetOpsType( Type type )
        {
            OpsType enOpsType;

            switch ( System.Type.GetTypeCode ( type ) )
            {
                case TypeCode.Double:
                case TypeCode.Single:
                    enOpsType = ConditionalCompare.OpsType.iDouble;
                    break;

                // Byte and UInt16 are grouped with UInt32, but VerifyLess unboxes with the exact
                // cast for the group, so the boxed object has to match that cast.
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                    enOpsType = ConditionalCompare.OpsType.uInt32;
                    break;

                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                    enOpsType = ConditionalCompare.OpsType.iInt32;
                    break;

                case TypeCode.Int64:
                    enOpsType = ConditionalCompare.OpsType.iInt64;
                    break;

                case TypeCode.UInt64:
                    enOpsType = ConditionalCompare.OpsType.uInt64;
                    break;

                default:
                    throw new EngineError("{D22F6B48-40CA-4eed-971D-D4A1690D37C9}");
            }

            return enOpsType;
        }

        /// <summary>
        /// Strict less-than after unboxing both objects with the CLR type chosen by GetOpsType.
        /// CompareValueB calls it twice with the arguments swapped to get all three outcomes.
        /// </summary>
        private static bool VerifyLess( Value taLeft, Value taRight, OpsType coOpsType )
        {
            bool bDiscriminant;

            switch ( coOpsType )
            {
                case ConditionalCompare.OpsType.iInt32:
                    bDiscriminant = ( (Int32) taLeft.Object < (Int32) taRight.Object );
                break;

                case ConditionalCompare.OpsType.uInt32:
                    bDiscriminant = ( (UInt32) taLeft.Object < (UInt32) taRight.Object );
                break;

                case ConditionalCompare.OpsType.iInt64:
                    bDiscriminant = ( (Int64) taLeft.Object < (Int64) taRight.Object );
                break;

                case ConditionalCompare.OpsType.uInt64:
                    bDiscriminant = ( (UInt64) taLeft.Object < (UInt64) taRight.Object );
                break;

                case ConditionalCompare.OpsType.iDouble:
                    bDiscriminant = ( (double) taLeft.Object < (double) taRight.Object );
                break;

                default :
                    throw new EngineError( "{28E0B6B0-F551-4ccb-93E5-B58519349CE9}" );
            }

            return bDiscriminant;
        }

        /// <summary>
        /// Comparison widths used only inside this class; GetOpsType chooses one and VerifyLess
        /// switches on it.
        /// </summary>
        private enum OpsType
        {
            iInt32,
            uInt32,
            iInt64,
            uInt64,
            iDouble
        }
    }

    /// <summary>
    /// Conditional jump. Depending on m_opcode it pops zero, one or two operands, works out bCond,
    /// and sets th.PC to m_iTargetPC when bCond is true. Unlike OperationBranch, it leaves the rest
    /// of the data stack in place and assigns PC directly rather than calling JumpTo.
    /// </summary>
    internal sealed class OperationBranchCond : ConditionalCompare
    {
        public OperationBranchCond()
        {
        }

        /// <summary>
        /// Builds the operator directly. The parameterless constructor instead leaves the fields to
        /// ImportFromFixups.
        /// </summary>
        public OperationBranchCond(CCOpcode opcode, int iTargetPC, bool bOpsAreUnsigned)
        {
            m_opcode        = opcode;
            m_iTargetPC     = iTargetPC;
            m_bOpsAreUnsigned = bOpsAreUnsigned;
        }

        internal override void Execute( Thread th )
        {
            Boolean bCond;

            switch (m_opcode)
            {
                // Pops nothing. PC is set here and again by the bCond test below, both times to
                // the same target.
                case CCOpcode.AlwaysTrue:
                    th.PC = m_iTargetPC;
                    bCond = true;
                    break;

                case CCOpcode.IfFalse:
                {
					// Pops one operand and branches when IsFalseX judges it zero or null.
					TypeOpsPair toOperand = th.DataStack.PopTypeOpsPair();

                    bCond = IsFalseX( toOperand );
                }
                    break;

                case CCOpcode.IfNotFalse:
                {
					// Same pop as IfFalse with the test inverted, so a non-zero number or a
					// non-null reference branches.
					TypeOpsPair toOperand = th.DataStack.PopTypeOpsPair();

                    bCond = !IsFalseX( toOperand );
                }
                    break;

                case CCOpcode.IfIdentical:
                case CCOpcode.IfGreaterEq:
                case CCOpcode.IfGreater:
                case CCOpcode.IfLessEq:
                case CCOpcode.IfLess:
                case CCOpcode.IfDifferent:
                {
                    // The right operand is on top, so it is popped first. With 3 pushed and then
                    // 5, IfLess tests 3 < 5 and branches.
                    TypeOpsPair toOperand2 = th.DataStack.PopTypeOpsPair();
                    TypeOpsPair toOperand1 = th.DataStack.PopTypeOpsPair();

                    bCond = TestIdentical( toOperand1, toOperand2, m_opcode, m_bOpsAreUnsigned );
                }
                    break;

                default:
                    throw new EngineError( "{5AB8D6EE-EBF8-41c0-B9E2-E9ABEA97C9B7}" );
            }

            // When bCond is false, PC is left as it is, so execution continues at whatever the
            // thread does next.
            if (bCond)
            {
                th.PC = m_iTargetPC;
            }
        }

        /// <summary>
        /// Calls the base import first, then reads the target, the opcode and the unsigned flag in
        /// that order; the stream has to be written in the same order. The opcode is cast without a
        /// range check, so an unknown value only fails later, at the default case in Execute.
        /// </summary>
        public override void ImportFromFixups( BytecodeReader brd )
        {
            base.ImportFromFixups( brd );

            m_iTargetPC = brd.ReadInt32();

            m_opcode = (OperationBranchCond.CCOpcode) brd.ReadInt32();

            m_bOpsAreUnsigned = brd.ReadBoolean();
        }

        /// <summary>
        /// Replaces the stored target with fc.FixupPC's result. Execute uses whatever value is
        /// stored, so this has to run before the operator executes.
        /// </summary>
        internal override void ResolveFixup(FixupContext fc)
        {
            int iTargetPC = fc.FixupPC( m_iTargetPC );
            m_iTargetPC = iTargetPC;
        }

        /// <summary>
        /// Truth test for the IfFalse family. A concrete operand with a non-null TypeLead is false
        /// when it is a zero Int32, Int64 or IntPtr. Any other value type throws, for example a
        /// Double 0.0 or a Boolean. A reference type is false only when null. A non-concrete
        /// operand, or one whose TypeLead object is null, is false only when its Object is null.
        /// </summary>
        private static
        bool
        IsFalseX( TypeOpsPair p )
        {
            bool bRet = false;

            Value vPOperand = p.Value;

            if( p.IsConcrete && ( p.TypeLead.Object != null ) )
            {
                System.Type coVType = vPOperand.Object.GetType();

                if (coVType == typeof(System.Int32))
                {
                    bRet = ( (int) vPOperand.Object == 0);
                }
                else if (coVType == typeof(System.Int64))
                {
                    bRet = ( (Int64) vPOperand.Object == 0);
                }
                else if (coVType == typeof(System.IntPtr))
                {
                    bRet = ( (IntPtr) vPOperand.Object == System.IntPtr.Zero );
                }
                else if( coVType.IsValueType )
                {
                    // The full type name goes into the error so that the unsupported value type
                    // can be identified.
                    string strv = ReflectionUtil.GetFullTypeName( coVType, null, default(ReflectionUtil.TypeFormattingStyle) );

                    throw new EngineError("{9DC1828A-2648-44c0-86AA-AFD4D87C1E3A} " + strv);
                }
                else
                {
                    bRet = vPOperand.Object == null;
                }
            }
            else
            {
                bRet = vPOperand.Object == null;
            }

            return bRet;
        }

        /// <summary>
        /// Decides a two-operand branch. If CompareOpsPair reports references, only IfIdentical and
        /// IfDifferent are allowed, and they test identity. Any ordering opcode on references
        /// throws. Otherwise the numeric Comp result is mapped onto the opcode.
        /// </summary>
        private bool TestIdentical(TypeOpsPair taLeft, TypeOpsPair taRight, OperationBranchCond.CCOpcode opcode, bool bOpsAreUnsigned )
        {
            bool bRetVal;

            Ter coless = CompareOpsPair( taLeft, taRight );

            if( Ter.na != coless )
            {
                switch (opcode)
                {
                    case CCOpcode.IfIdentical:
                        bRetVal = ( Ter.identical == coless );
                        break;

                    case CCOpcode.IfDifferent:
                        bRetVal = ( Ter.different == coless );
                        break;

                    default:
                        throw new EngineError( string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                             "{0} {{F4F60868-56E0-4fa5-B036-5627B1D8D36A}}"
                                                             , opcode ) );
                }

                return bRetVal;
            }

            // The inclusive opcodes are negations: IfGreaterEq is true for Equal or More, and
            // IfLessEq is true for Equal or Less.
            Comp coless2 = CompareValue( taLeft, taRight, bOpsAreUnsigned );

            switch (opcode)
            {
                case CCOpcode.IfIdentical:
                    bRetVal = (Comp.Equal == coless2);
                    break;

                case OperationBranchCond.CCOpcode.IfGreaterEq:
                    bRetVal = !(Comp.Less == coless2);
                    break;

                case OperationBranchCond.CCOpcode.IfGreater:
                    bRetVal = (Comp.More == coless2);
                    break;

                case OperationBranchCond.CCOpcode.IfLessEq:
                    bRetVal = !(Comp.More == coless2);
                    break;

                case OperationBranchCond.CCOpcode.IfLess:
                    bRetVal = (Comp.Less == coless2);
                    break;

                case CCOpcode.IfDifferent:
                    bRetVal = !(Comp.Equal == coless2);
                    break;

                default:
                    throw new EngineError("{407D996A-1BAA-402a-8770-25ABC97C0A6A}");
            }

            return bRetVal;
        }

        /// <summary>
        /// Stored in bytecode as an Int32 and read back by a cast, so the numeric values
        /// (IfIdentical = 0 through IfNotFalse = 8) are part of the serialized format. Inserting or
        /// reordering members changes the meaning of existing bytecode.
        /// </summary>
        public enum CCOpcode : int
        {
            IfIdentical = 0,
            IfGreaterEq,
            IfGreater,
            IfLessEq,
            IfLess,
            IfDifferent,
            AlwaysTrue,
            IfFalse,
            IfNotFalse,
        }

        private CCOpcode m_opcode;
        private int  m_iTargetPC;
        private bool m_bOpsAreUnsigned;
    }

    /// <summary>
    /// Unconditional jump. It empties the thread's data stack and then calls JumpTo with the target
    /// that ResolveFixup has rewritten.
    /// </summary>
    internal sealed class OperationBranch : OperatorBase
    {
        public OperationBranch()
        {
        }

        public OperationBranch(int iTargetPC)
        {
            m_iTargetPC = iTargetPC;
        }

        /// <summary>
        /// Takes the target PC from a Value through Int32Value, then uses the int constructor.
        /// </summary>
        public OperationBranch(Value v)
            : this(v.Int32Value())
        {
        }

        internal override void Execute( Thread t )
        {
            // The clear happens before the jump, so nothing pushed before this operator is left on
            // the stack at the target.
            t.DataStack.Clear();

            t.JumpTo( m_iTargetPC );
        }

        /// <summary>
        /// Reads only the target PC after the base import. The target is resolved later in
        /// ResolveFixup, in the same way as in OperationBranchCond.
        /// </summary>
        public override void ImportFromFixups( BytecodeReader brd )
        {
            base.ImportFromFixups( brd );
            m_iTargetPC = brd.ReadInt32();
        }

        internal override void ResolveFixup(FixupContext fc)
        {
            int iTargetPC = fc.FixupPC( m_iTargetPC );
            m_iTargetPC = iTargetPC;
        }

        private int m_iTargetPC;
    }

    /// <summary>
    /// Pops two operands, compares them with the configured CompOpcode, and pushes the Boolean
    /// result as a new Value, leaving one item where there were two.
    /// </summary>
    internal sealed class OperationCompare : ConditionalCompare
    {
        public OperationCompare()
        {
        }

        public OperationCompare(CompOpcode enOpID, bool bOpsAreUnsigned)
        {
            m_enOpID = enOpID;
            m_bOpsAreUnsigned = bOpsAreUnsigned;
        }

        internal override void Execute( Thread t )
        {
            // Order matters for More and Less: with 2 pushed and then 7, Less yields true because
            // the left value is 2.
            var taRight = t.DataStack.PopTypeOpsPair();    // this is the right-hand operand
            var taLeft  = t.DataStack.PopTypeOpsPair();    // this is the left-hand operand

            bool bVal = CompareTypeOpsPair( taLeft, taRight, m_enOpID, m_bOpsAreUnsigned );

            t.DataStack.PushValue( new Value(bVal), true );
        }

        /// <summary>
        /// Uses CompareOpsPair only for Eq, or for More with the unsigned flag. For references, Eq
        /// means identical and unsigned More means different, so comparing a non-null reference
        /// with a pushed null under unsigned More yields true. Less, and More without the flag, go
        /// straight to CompareValue; there FinalPrep throws for a null Object and GetOpsType throws
        /// for non-numeric types.
        /// </summary>
        private static bool CompareTypeOpsPair( TypeOpsPair taLeft, TypeOpsPair taRight, OperationCompare.CompOpcode enOpID, bool bOpsAreUnsigned )
        {
            bool bRetVal;

            if( ( enOpID == CompOpcode.Eq ) || ( ( enOpID == CompOpcode.More ) && bOpsAreUnsigned ) )
            {
                Ter coless = CompareOpsPair( taLeft, taRight );

                // Ter.na means both operands are concrete value types, so the code falls through
                // to the numeric comparison below. For Eq, this happens with two boxed Int32
                // values such as 4 and 4.
                if( Ter.na != coless )
                {
                    if( enOpID == CompOpcode.Eq )
                    {
                        bRetVal = ( Ter.identical == coless );
                    }
                    else
                    {
                        bRetVal = ( Ter.different == coless );
                    }

                    return bRetVal;
                }
            }

            // just a normal compare

            Comp coless2 = CompareValue( taLeft, taRight, bOpsAreUnsigned );

            // Only three outcomes exist here, unlike OperationBranchCond. Callers need to express
            // greater-or-equal by combining results.
            switch (enOpID)
            {
                case CompOpcode.Eq:
                    bRetVal = (Comp.Equal == coless2);
                    break;

                case OperationCompare.CompOpcode.More:
                    bRetVal =(Comp.More == coless2);
                    break;

                case OperationCompare.CompOpcode.Less:
                    bRetVal = (Comp.Less == coless2);
                    break;

                default:
                    throw new ArgumentOutOfRangeException( "enOpID", coless2, "unhandled");
            }

            return bRetVal;
        }

        /// <summary>
        /// Serialized as an Int32 and restored by a cast in ImportFromFixups, so the member values
        /// (Eq = 0, More = 1, Less = 2) must stay fixed.
        /// </summary>
        public enum CompOpcode : int
        {
            Eq = 0,
            More,
            Less,
        }

        /// <summary>
        /// Reads the unsigned flag first and then the opcode. This order differs from
        /// OperationBranchCond, so each reader must match its own writer.
        /// </summary>
        public override void ImportFromFixups( BytecodeReader brd )
        {
            base.ImportFromFixups( brd );

            m_bOpsAreUnsigned = brd.ReadBoolean();
            m_enOpID          = (CompOpcode) brd.ReadInt32();
        }

        private bool m_bOpsAreUnsigned;
        private CompOpcode m_enOpID;
    }

    /// <summary>
    /// Numeric conversion operator. It pops one value, converts it to the type named by m_eOp, and
    /// pushes the result. m_bChecked chooses between checked and unchecked C# casts, and
    /// m_bFromUnsigned makes an integer source be read as unsigned. Concrete values go through a
    /// double. Non-concrete Int32 or Int64 values keep their integer width, with pointer-sized
    /// targets mapped to a fixed width and converted back afterwards.
    /// </summary>
    internal sealed class OperationConvert : OperatorBase
    {
        public OperationConvert()
        {
        }

        public OperationConvert( ConvOp eOp, bool bChecked, bool bFromUnsigned )
        {
            m_eOp           = eOp;
            m_bChecked      = bChecked;
            m_bFromUnsigned = bFromUnsigned;
        }

        /// <summary>
        /// Checked conversions from a signed 32-bit source. A value that does not fit the target
        /// throws OverflowException; for example, 200 to ixInt8 or -1 to ixUInt32.
        /// </summary>
        private static Value LtoXChecked(Int32 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    checked { o = (System.SByte) d; }
                    break;

                case ConvOp.ixInt16:
                    checked { o = (System.Int16) d; }
                    break;

                case ConvOp.ixInt32:
                    o = d;
                    break;

                // Widening to Int64 cannot overflow, so no checked block is needed.
                case ConvOp.ixInt64:
                    o = (Int64) d;
                    break;

                case ConvOp.ixUInt8:
                    checked { o = (System.Byte) d; }
                    break;

                case ConvOp.ixUInt16:
                    checked { o = (System.UInt16) d; }
                    break;

                case ConvOp.ixUInt32:
                    checked { o = (System.UInt32) d; }
                    break;

                case ConvOp.ixUInt64:
                    checked { o = (System.UInt64) d; }
                    break;

                // Float targets never throw but may round: 16777217 becomes 16777216 as Single.
                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{637988FF-6C60-44d5-8B60-5C177094853D}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Unchecked casts keep the low bits of a signed 32-bit source. For example, 300 to ixUInt8
        /// gives 44, and 200 to ixInt8 gives -56.
        /// </summary>
        private static Value LtoXUnchecked(Int32 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    o = (System.SByte) d;
                    break;

                case ConvOp.ixInt16:
                    o = (System.Int16) d;
                    break;

                case ConvOp.ixInt32:
                    o = d;
                    break;

                case ConvOp.ixInt64:
                    o = (Int64) d;
                    break;

                case ConvOp.ixUInt8:
                    o = (System.Byte) d;
                    break;

                case ConvOp.ixUInt16:
                    o = (System.UInt16) d;
                    break;

                case ConvOp.ixUInt32:
                    o = (System.UInt32) d;
                    break;

                case ConvOp.ixUInt64:
                    // The source passes through UInt32 first, so it is zero-extended: -1 becomes
                    // 4294967295 rather than 18446744073709551615.
                    o = (System.UInt64) (System.UInt32) d;
                    break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{9E7C4542-1C96-458c-9F23-4DFBBCB1BEF3}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Checked conversions from a source already read as unsigned 32-bit.
        /// </summary>
        private static Value ULtoXChecked(UInt32 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    checked { o = (System.SByte) d; }
                    break;

                case ConvOp.ixInt16:
                    checked { o = (System.Int16) d; }
                    break;

                case ConvOp.ixInt32:
                        // A source above Int32.MaxValue, such as 3000000000, throws here.
                        checked { o = (Int32) d; }
                    break;

                case ConvOp.ixInt64:
                    // Plain widening, so 4294967295 stays 4294967295 in Int64.
                    o = (Int64) d;
                    break;

                case ConvOp.ixUInt8:
                    checked { o = (System.Byte) d; }
                    break;

                case ConvOp.ixUInt16:
                    checked { o = (System.UInt16) d; }
                    break;

                case ConvOp.ixUInt32:
                    o = d;
                    break;

                case ConvOp.ixUInt64:
                    o = (System.UInt64) d;
                    break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{A468989C-85FA-45f6-B4C2-C84A6828B234}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Unchecked conversions from an unsigned 32-bit source, keeping the low bits for narrower
        /// targets.
        /// </summary>
        private static Value ULtoXUnchecked(UInt32 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    o = (System.SByte) d;
                    break;

                case ConvOp.ixInt16:
                    o = (System.Int16) d;
                    break;

                case ConvOp.ixInt32:
                    o = (Int32) d;
                    break;

                case ConvOp.ixInt64:
                    // Unlike the checked variant, the source passes through Int32 and is
                    // sign-extended: 4294967295 (all bits set) becomes -1.
                    o = (Int64) (Int32) d;
                    break;

                case ConvOp.ixUInt8:
                    o = (System.Byte) d;
                    break;

                case ConvOp.ixUInt16:
                    o = (System.UInt16) d;
                    break;

                case ConvOp.ixUInt32:
                    o = d;
                    break;

                case ConvOp.ixUInt64:
                    o = (System.UInt64) d;
                    break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{AEAF492B-266C-4b49-B84C-173481E5207E}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Checked conversions from a signed 64-bit source. Every integer target except Int64
        /// itself can overflow; for example, -5 to ixUInt64 throws.
        /// </summary>
        private static Value L64toXChecked( Int64 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    checked { o = (System.SByte) d; }
                break;

                case ConvOp.ixInt16:
                    checked { o = (System.Int16) d; }
                break;

                case ConvOp.ixInt32:
                    checked { o = (Int32) d; }
                break;

                case ConvOp.ixInt64:
                    o = d;
                break;

                case ConvOp.ixUInt8:
                    checked { o = (System.Byte) d; }
                break;

                case ConvOp.ixUInt16:
                    checked { o = (System.UInt16) d; }
                break;

                case ConvOp.ixUInt32:
                    checked { o = (System.UInt32) d; }
                break;

                case ConvOp.ixUInt64:
                    checked { o = (System.UInt64) d; }
                break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                break;

                default:
                    throw new EngineError("{BD119AC9-5557-4292-AD12-438949B0AC4A}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Unchecked conversions from a signed 64-bit source keep the low bits; 4294967301 (2^32 +
        /// 5) to ixInt32 gives 5.
        /// </summary>
        private static Value L64toXUnchecked( Int64 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    o = (System.SByte) d;
                break;

                case ConvOp.ixInt16:
                    o = (System.Int16) d;
                break;

                case ConvOp.ixInt32:
                    o = (Int32) d;
                break;

                case ConvOp.ixInt64:
                    o = d;
                break;

                case ConvOp.ixUInt8:
                    o = (System.Byte) d;
                break;

                case ConvOp.ixUInt16:
                    o = (System.UInt16) d;
                break;

                case ConvOp.ixUInt32:
                    o = (System.UInt32) d;
                break;

                case ConvOp.ixUInt64:
                    o = (System.UInt64) d;
                break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                break;

                default:
                    throw new EngineError("{BD119AC9-5557-4292-AD12-438949B0AC4A}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Checked conversions from an unsigned 64-bit source. Even ixInt64 can overflow here: 2^63
        /// throws.
        /// </summary>
        private static Value UL64toXChecked(UInt64 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    checked { o = (System.SByte) d; }
                    break;

                case ConvOp.ixInt16:
                    checked { o = (System.Int16) d; }
                    break;

                case ConvOp.ixInt32:
                    checked { o = (Int32) d; }
                    break;

                case ConvOp.ixInt64:
                    checked { o = (Int64) d; }
                    break;

                case ConvOp.ixUInt8:
                    checked { o = (System.Byte) d; }
                    break;

                case ConvOp.ixUInt16:
                    checked { o = (System.UInt16) d; }
                    break;

                case ConvOp.ixUInt32:
                    checked { o = (System.UInt32) d; }
                    break;

                case ConvOp.ixUInt64:
                    o = d;
                    break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{BD119AC9-5557-4292-AD12-438949B0AC4A}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Unchecked conversions from an unsigned 64-bit source. Narrow targets keep the low bits,
        /// and a value of 2^63 or more becomes negative as Int64.
        /// </summary>
        private static Value UL64toXUnchecked(UInt64 d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    o = (System.SByte) d;
                    break;

                case ConvOp.ixInt16:
                    o = (System.Int16) d;
                    break;

                case ConvOp.ixInt32:
                    o = (Int32) d;
                    break;

                case ConvOp.ixInt64:
                    o = (Int64) d;
                    break;

                case ConvOp.ixUInt8:
                    o = (System.Byte) d;
                    break;

                case ConvOp.ixUInt16:
                    o = (System.UInt16) d;
                    break;

                case ConvOp.ixUInt32:
                    o = (System.UInt32) d;
                    break;

                case ConvOp.ixUInt64:
                    o = d;
                    break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                    break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                    break;

                default:
                    throw new EngineError("{BD119AC9-5557-4292-AD12-438949B0AC4A}");
            }

            return new Value( o );
        }

        /// <summary>
        /// Checked conversions from double. Integer targets truncate toward zero, so 3.9 gives 3
        /// and -3.9 gives -3. A value outside the target range, or NaN, throws OverflowException;
        /// for example, 300.0 to ixUInt8. ixReal32 never throws.
        /// </summary>
        private static Value DtoXChecked(Double d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    checked { o = (System.SByte) d; }
                break;

                case ConvOp.ixInt16:
                    checked { o = (System.Int16) d; }
                break;

                case ConvOp.ixInt32:
                    checked { o = (Int32) d; }
                break;

                case ConvOp.ixInt64:
                    checked { o = (Int64) d; }
                break;

                case ConvOp.ixUInt8:
                    checked { o = (System.Byte) d; }
                break;

                case ConvOp.ixUInt16:
                    checked { o = (System.UInt16) d; }
                break;

                case ConvOp.ixUInt32:
                    checked { o = (System.UInt32) d; }
                break;

                case ConvOp.ixUInt64:
                    checked { o = (System.UInt64) d; }
                break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                break;

                default:
                    throw new EngineError("{C353B502-0159-43f4-B4BD-428605BA4CDA}");
            }

            return new Value( o );
        }

        /// <summary>
        /// The same targets without overflow checking. In-range values truncate toward zero as in
        /// DtoXChecked, and no OverflowException is raised.
        /// </summary>
        private static Value DtoXUnchecked(Double d, ConvOp eOp)
        {
            object o = null;

            switch ( eOp )
            {
                case ConvOp.ixInt8:
                    o = (System.SByte) d;
                break;

                case ConvOp.ixInt16:
                    o = (System.Int16) d;
                break;

                case ConvOp.ixInt32:
                    o = (Int32) d;
                break;

                case ConvOp.ixInt64:
                    o = (Int64) d;
                break;

                case ConvOp.ixUInt8:
                    o = (System.Byte) d;
                break;

                case ConvOp.ixUInt16:
                    o = (System.UInt16) d;
                break;

                case ConvOp.ixUInt32:
                    o = (System.UInt32) d;
                break;

                case ConvOp.ixUInt64:
                    o = (System.UInt64) d;
                break;

                case ConvOp.ixReal32:
                    o = (System.Single) d;
                break;

                case ConvOp.ixReal64:
                    o = (System.Double) d;
                break;

                default:
                    throw new EngineError("{C8394045-D533-4087-99D5-D0BF4FE8F5FB}");
            }

            return new Value( o );
        }

        /// <summary>
        /// A concrete value is read as a double and converted by DtoX. A non-concrete value must be
        /// Int32 or Int64 after stripping, or EngineError is thrown. Either way, the result is
        /// pushed in place of the popped value.
        /// </summary>
        internal override void Execute( Thread t )
        {
            Value v = t.DataStack.PopValue( true );

            Value vresult;

            if( v.IsConcrete )
            {
                // Every concrete source takes the double path whatever its original type.
                // GetTargetForNormalized is not applied here, so ixIntPtr and ixUIntPtr reach the
                // default case of the Dto converters.
                double d = v.ConcreteAsDouble();

                vresult = DtoX( d, m_eOp );
            }
            else
            {
                v = v.TCCStripVariableAttribs();

                // A pointer-sized target is first converted as Int32/UInt32 or Int64/UInt64. This
                // lets the fixed-width converters, which have no pointer cases, do the range work.
                ConvOp eTarget = GetTargetForNormalized( m_eOp );

                if( v.IsInt32 )
                {
                    Int32 dd = (Int32) v.Object;
                    vresult = LtoX( dd, eTarget );
                }
                else if( v.IsInt64 )
                {
                    Int64 d64 = (Int64) v.Object;
                    vresult = L64toX( d64, eTarget );
                }
                else
                {
                    throw new EngineError( string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                         "{0} {{3E41EFC9-AC13-4157-9E56-1F2A3F8AB870}}"
                                                         , v ) );
                }

                // Turns the fixed-width result back into IntPtr or UIntPtr when the original op
                // asked for one; other ops pass through unchanged.
                vresult = ToNative( vresult, m_eOp );
            }

            t.DataStack.PushValue( vresult, true );
        }

        /// <summary>
        /// Only ixIntPtr and ixUIntPtr change the value. Every other op returns v as it was given.
        /// </summary>
        private static Value ToNative( Value v, ConvOp eOp )
        {
            Value vresult = v;

            switch ( eOp )
            {
                case ConvOp.ixIntPtr:
                    vresult = v.TCCToIntPtr();
                    break;

                case ConvOp.ixUIntPtr:
                    vresult = v.TCCToUIntPtr();
                    break;
            }

            return vresult;
        }

        /// <summary>
        /// Maps pointer-sized ops to the width of the running process. When IntPtr.Size is 4,
        /// ixIntPtr becomes ixInt32; otherwise, as in a 64-bit process, ixUIntPtr becomes ixUInt64.
        /// Other ops are returned as they are.
        /// </summary>
        private static ConvOp GetTargetForNormalized( ConvOp eOp )
        {
            ConvOp eTarget = eOp;

            switch ( eOp )
            {
                case ConvOp.ixIntPtr:
                    if( System.IntPtr.Size == 4 )
                    {
                        eTarget = ConvOp.ixInt32;
                    }
                    else
                    {
                        eTarget = ConvOp.ixInt64;
                    }
                    break;

                case ConvOp.ixUIntPtr:
                    if( System.IntPtr.Size == 4 )
                    {
                        eTarget = ConvOp.ixUInt32;
                    }
                    else
                    {
                        eTarget = ConvOp.ixUInt64;
                    }
                    break;
            }

            return eTarget;
        }

        /// <summary>
        /// Reading a double source as unsigned is not supported, so that combination throws before
        /// any conversion. Otherwise m_bChecked chooses the converter.
        /// </summary>
        private Value DtoX( Double d, ConvOp eOp )
        {
            if( m_bFromUnsigned )
            {
                throw new EngineError("{D2563924-520F-44db-B88B-B77F0D756661}");
            }

            Value vresult;

            if( m_bChecked )
            {
                vresult = DtoXChecked( d, eOp );
            }
            else
            {
                vresult = DtoXUnchecked( d, eOp );
            }

            return vresult;
        }

        /// <summary>
        /// With m_bFromUnsigned, the Int32 bits are reinterpreted as UInt32 (in C#'s default
        /// unchecked context), so -1 is handled as 4294967295. Then m_bChecked chooses between the
        /// checked and unchecked unsigned converters.
        /// </summary>
        private Value LtoX( Int32 d, ConvOp eOp )
        {
            Value vresult;

            if( m_bFromUnsigned )
            {
                UInt32 u = (UInt32) d;

                if( m_bChecked )
                {
                    vresult = ULtoXChecked( u, eOp );
                }
                else
                {
                    vresult = ULtoXUnchecked( u, eOp );
                }
            }
            else if( m_bChecked )
            {
                vresult = LtoXChecked( d, eOp );
            }
            else
            {
                vresult = LtoXUnchecked( d, eOp );
            }

            return vresult;
        }

        /// <summary>
        /// Same choice for 64-bit sources: with m_bFromUnsigned, -1 is handled as
        /// 18446744073709551615 before the UL64 converters run.
        /// </summary>
        private Value L64toX( Int64 d, ConvOp eOp )
        {
            Value vresult;

            if( m_bFromUnsigned )
            {
                UInt64 u = (UInt64) d;

                if( m_bChecked )
                {
                    vresult = UL64toXChecked( u, eOp );
                }
                else
                {
                    vresult = UL64toXUnchecked( u, eOp );
                }
            }
            else if( m_bChecked )
            {
                vresult = L64toXChecked( d, eOp );
            }
            else
            {
                vresult = L64toXUnchecked( d, eOp );
            }

            return vresult;
        }

        /// <summary>
        /// Reads the checked flag, the op and then the from-unsigned flag, in that order. There is
        /// no target PC, so this operator has no ResolveFixup.
        /// </summary>
        public override void ImportFromFixups( BytecodeReader brd )
        {
            base.ImportFromFixups( brd );

            m_bChecked      = brd.ReadBoolean();
            m_eOp           = (ConvOp) brd.ReadInt32();
            m_bFromUnsigned = brd.ReadBoolean();
        }

        /// <summary>
        /// Serialized as an Int32. The ten fixed-width targets come first; ixIntPtr and ixUIntPtr
        /// are supported only on the non-concrete path, through normalization.
        /// </summary>
        public enum ConvOp : int
        {
            ixInt8 = 0,
            ixInt16,
            ixInt32,
            ixInt64,
            ixUInt8,
            ixUInt16,
            ixUInt32,
            ixUInt64,
            ixReal32,
            ixReal64,
            ixIntPtr,
            ixUIntPtr,
        }

        private ConvOp m_eOp;
        private bool m_bChecked;
        private bool m_bFromUnsigned;
    }

    /// <summary>
    /// Duplicates the top stack item by popping one TypeOpsPair and pushing it back twice.
    /// </summary>
    internal sealed class OperationDup : OperatorBase
    {
        public OperationDup()
        {
        }

        internal override void Execute( Thread t )
        {
            TypeOpsPair top = t.DataStack.PopTypeOpsPair();

            t.DataStack.PushTypeOpsPair( top );
            t.DataStack.PushTypeOpsPair( top );
        }
    }

    /// <summary>
    /// Discards the top TypeOpsPair. Nothing is pushed, so the stack becomes one shorter.
    /// </summary>
    internal sealed class OperationPop : OperatorBase
    {
        public OperationPop()
        {
        }

        internal override void Execute( Thread t )
        {
            t.DataStack.PopTypeOpsPair();
        }
    }

    /// <summary>
    /// Pushes a constant Value on every Execute. The constant is set by a constructor or loaded
    /// from bytecode.
    /// </summary>
    internal sealed class OperationPush : OperatorBase
    {
        public OperationPush()
        {
        }

        public OperationPush( Value v )
        {
            m_val = v;
        }

        /// <summary>
        /// The cast to object makes overload resolution pick Value(object) for the boxed int.
        /// </summary>
        public OperationPush( int i )
            : this( new Value( (object) i ) )
        {
        }

        internal override void Execute( Thread t )
        {
            t.DataStack.PushValue( m_val, true );
        }

        /// <summary>
        /// Starts from a null Value, so a true null flag in the stream leaves a null constant.
        /// Otherwise it reads one object and stores it.
        /// </summary>
        public override void ImportFromFixups( BytecodeReader brd )
        {
            m_val = new Value( null );

            bool bIsNull = brd.ReadBoolean();

            if( !bIsNull )
            {
                Object o = brd.ReadObject();

                string s = o as String;
                if (s != null)
                {
                    // Interning makes equal strings loaded from bytecode share one instance.
                    // CompareOpsPair compares references by identity, so two equal string
                    // constants compare as identical.
                    string strIntern = string.Intern(s);
                    o = (Object) strIntern;
                }

                m_val = new Value(o);
            }
        }

        private Value m_val;
    }
}
