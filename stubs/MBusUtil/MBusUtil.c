/*
 * Stand-in for MBusUtil.dll, the licence library of the M-Bus device (software, USB flash and
 * Sentinel dongle licences), which is not in this repository. It refuses always, as a machine with
 * no licence answers: every read gives 0 (for parameter 0, PARAMETER_VALIDATE, that is "no licence")
 * and every write gives 0 (not written). Nothing here can make a licence pass.
 * Built as a 64-bit Windows DLL with x86_64-w64-mingw32-gcc by the program's build.
 */

__declspec(dllexport) int _ReadSoftwareLicense(int iParameter)
{
    (void)iParameter;
    return 0;
}

__declspec(dllexport) int _ReadUSBFlashLicense(int iParameter)
{
    (void)iParameter;
    return 0;
}

__declspec(dllexport) int _ReadSentinelLicense(int iParameter)
{
    (void)iParameter;
    return 0;
}

__declspec(dllexport) int _WriteSentinelLicense(int iParameter, int iValue, int iDevId)
{
    (void)iParameter;
    (void)iValue;
    (void)iDevId;
    return 0;
}
