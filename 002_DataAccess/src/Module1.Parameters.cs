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

    // ---- Mode (CEDAMode: the COCKMode part, whose mode parameters are at +8..+27, then the settings
    // block at +32) ------------------------------------------------------------------------------
    // Settings: +0 pyt (float), +4 pzn and +8 pzo (the two automatic read rates), +12 pzp (automatic
    // write rate), +16 pzv (topic read hold), +20 pzw (server detach hold), +24 pzx (item detach hold),
    // +28 pzy (topic write hold); the setters pzr, pzs, pzt, pzz, qaa, qab, qac follow the getters'
    // order. +32 and +33: the server and property scope isolation flags, one byte each.

    internal static unsafe void SetDataSource(COCKModeParameters* a, tagOPCDATASOURCE b)
        { ParameterField<tagOPCDATASOURCE>(a, 8) = b; }
    internal static unsafe uint pzn(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe uint pzo(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe uint pzp(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 12); }
    internal static unsafe uint pzv(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 16); }
    internal static unsafe uint pzw(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 20); }
    internal static unsafe uint pzx(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 24); }
    internal static unsafe uint pzy(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 28); }
    internal static unsafe void pzr(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe void pzs(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe void pzt(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 12) = b; }
    internal static unsafe void pzz(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 16) = b; }
    internal static unsafe void qaa(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 20) = b; }
    internal static unsafe void qab(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 24) = b; }
    internal static unsafe void qac(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 28) = b; }
    internal static unsafe bool IsServerScopeIsolated(CEDAModeSettings* a)
        { return ParameterField<byte>(a, 32) != 0; }
    internal static unsafe bool IsPropertyScopeIsolated(CEDAModeSettings* a)
        { return ParameterField<byte>(a, 33) != 0; }
    internal static unsafe void SetServerScopeIsolated(CEDAModeSettings* a, bool b)
        { ParameterField<byte>(a, 32) = (byte)(b ? 1 : 0); }
    internal static unsafe void SetPropertyScopeIsolated(CEDAModeSettings* a, bool b)
        { ParameterField<byte>(a, 33) = (byte)(b ? 1 : 0); }

    /// <summary>
    /// The settings' defaults, which no document states: no write progress, automatic reads and writes
    /// every 1000 ms (the desired value age that ResetModeParameters sets), each hold 60000 ms, and
    /// no isolation.
    /// </summary>
    internal static unsafe void InitializeDefaults(CEDAModeSettings* a)
    {
        ParameterField<float>(a, 0) = 0f;
        pzr(a, 1000);
        pzs(a, 1000);
        pzt(a, 1000);
        pzz(a, 60000);
        qaa(a, 60000);
        qab(a, 60000);
        qac(a, 60000);
        SetServerScopeIsolated(a, false);
        SetPropertyScopeIsolated(a, false);
    }
}
