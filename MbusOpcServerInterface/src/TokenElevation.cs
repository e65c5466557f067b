namespace MbusOpcServerInterface
{
    /// <summary>
    /// Matches the Win32 TOKEN_ELEVATION layout; a nonzero TokenIsElevated means the token is
    /// elevated.
    /// </summary>
    public struct TOKEN_ELEVATION
    {
        public uint TokenIsElevated;
    }

    /// <summary>
    /// Values match the Win32 TOKEN_ELEVATION_TYPE numbering, which starts at 1.
    /// </summary>
    public enum TOKEN_ELEVATION_TYPE
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull = 2,
        TokenElevationTypeLimited = 3,
    }
}
