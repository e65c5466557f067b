/*
 * Wraps a 16-bit variant type code in a struct so it can be passed and compared as its own type,
 * while converting implicitly to and from short. The public short constants name the individual
 * codes, and the implicit operators go through FromInt16 and ToInt16, so a constant such as I4 can
 * be assigned straight to a VarType. Equality and the hash code both depend only on the stored
 * short, so two instances holding the same code compare equal and hash alike.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc
{
    public struct VarType
    {
        public const short Empty = 0;
        public const short Null = 1;
        public const short I2 = 2;
        public const short I4 = 3;
        public const short R4 = 4;
        public const short R8 = 5;
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase")]
        public const short Cy = 6;
        public const short Date = 7;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public const short BStr = 8;
        public const short Dispatch = 9;
        public const short Error = 10;
        public const short Bool = 11;
        public const short Variant = 12;
        public const short Unknown = 13;
        public const short Decimal = 14;
        public const short I1 = 16;
        public const short UI1 = 17;
        public const short UI2 = 18;
        public const short UI4 = 19;
        public const short I8 = 20;
        public const short UI8 = 21;
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public const short Int = 22;
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public const short UInt = 23;
        public const short Void = 24;
        public const short HResult = 25;
        public const short Ptr = 26;
        public const short SafeArray = 27;
        public const short CArray = 28;
        public const short UserDefined = 29;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public const short LPStr = 30;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly"), SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        public const short LPWStr = 31;
        public const short Record = 36;
        public const short IntPtr = 37;
        public const short UIntPtr = 38;

        public const short FileTime = 64;
        public const short Blob = 65;
        public const short Stream = 66;
        public const short Storage = 67;
        public const short StreamedObject = 68;
        public const short StoredObject = 69;
        public const short BlobObject = 70;
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase")]
        public const short Cf = 71;
        public const short Clsid = 72;
        public const short VersionedStream = 73;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public const short BStrBlob = 4095;

        /// <summary>
        /// Vector, Array and ByRef are single bits above the low 12 bits and are added to a base
        /// code rather than used alone; for example Array plus I4 is 8192 + 3 = 8195, and masking
        /// 8195 with TypeMask (4095) gives back 3.
        /// </summary>
        public const short Vector = 4096;
        public const short Array = 8192;
        public const short ByRef = 16384;
        public const short Reserved = -32768;
        public const short Illegal = -1;
        public const short IllegalMasked = 4095;
        /// <summary>
        /// Keeps only the low 12 bits, the part that holds the base type code without the Vector,
        /// Array or ByRef bits.
        /// </summary>
        public const short TypeMask = 4095;

        /// <summary>
        /// This is the only state; default(VarType) holds 0, the same code as Empty.
        /// </summary>
        private short vartypeValue;

        // Constructors

        public VarType(short value)
        {
            this.vartypeValue = value;
        }

        public VarType(System.ValueType vt)
        {
            // Accepts only a boxed VarType: this check rejects a null argument, and the unboxing
            // cast below throws InvalidCastException for a boxed short or any other value type.
            if (object.Equals(vt, null))
            {
                throw new System.ArgumentNullException("vt");
            }
            this.vartypeValue = (short) (VarType) vt;
        }

        // Operator methods

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(VarType vt1, VarType vt2)
        {
            return vt1.vartypeValue == vt2.vartypeValue;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(VarType vt1, VarType vt2)
        {
            return !(vt1 == vt2);
        }

        /// <summary>
        /// With implicit conversions in both directions, a VarType can be used wherever a short is
        /// expected, for example in arithmetic or comparisons with the constants above.
        /// </summary>
        public static implicit operator short(VarType vt)
        {
            return ToInt16(vt);
        }

        public static implicit operator VarType(short value)
        {
            return FromInt16(value);
        }

        // Type conversion methods

        public static VarType FromInt16(short value)
        {
            return new VarType(value);
        }

        public static short ToInt16(VarType vt)
        {
            return vt.vartypeValue;
        }

        // Object methods

        public override int GetHashCode()
        {
            // Hashes the stored code, which matches what == compares, so equal values get the same
            // hash.
            return vartypeValue.GetHashCode();
        }
    }
}
