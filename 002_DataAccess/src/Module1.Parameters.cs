// The engine's parameter blocks as the facade's wrappers reach them: the getters and setters of each
// block's fields, and the defaults of the blocks for which no other code sets them. A block keeps its
// fields in 4-byte words from offset 4 on, as every block of the engine does; where Module1 already
// reads or copies a field, its offset is kept.

internal partial class Module1
{
    /// <summary>
    /// The field at an offset of a parameter block. A null block throws, as in every accessor of the
    /// engine.
    /// </summary>
    private static unsafe ref T ParameterField<T>(void* a, int offset) where T : unmanaged
    {
        if (a == null)
            AfxThrowInvalidArgException();
        return ref *(T*)((byte*)a + offset);
    }

    // ---- Group parameters (DAGroupParameters owns its block of 20 bytes) ------------------------
    // +8 locale, +12 requested update rate, +16 percent deadband.

    internal static unsafe uint GroupParameters_GetLocale(COPCGroupParameters* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe void GroupParameters_SetLocale(COPCGroupParameters* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe uint GroupParameters_GetRequestedUpdateRate(COPCGroupParameters* a)
        { return ParameterField<uint>(a, 12); }
    internal static unsafe void GroupParameters_SetRequestedUpdateRate(COPCGroupParameters* a, uint b)
        { ParameterField<uint>(a, 12) = b; }
    internal static unsafe float GroupParameters_GetPercentDeadband(COPCGroupParameters* a)
        { return ParameterField<float>(a, 16); }
    internal static unsafe void GroupParameters_SetPercentDeadband(COPCGroupParameters* a, float b)
        { ParameterField<float>(a, 16) = b; }
}
