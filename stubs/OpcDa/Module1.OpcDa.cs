// Stand-in for the OPC DA SDK's globals that the native engine (Module1) reads: the clipboard formats
// of the IDataObject data stream. The SDK registers them by name with RegisterClipboardFormat, which
// hands out ids from 0xC000 up; there is no clipboard here, so the three formats take the first three.

internal partial class Module1
{
    internal static readonly uint OPCSTMFORMATDATA = 0xC000;
    internal static readonly uint OPCSTMFORMATDATATIME = 0xC001;
    internal static readonly uint OPCSTMFORMATWRITECOMPLETE = 0xC002;
}
