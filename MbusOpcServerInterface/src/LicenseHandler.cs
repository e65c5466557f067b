/*
 * Declares the demo limits and numeric parameter codes used with the license functions, and binds
 * three reader functions and one writer from MBusUtil.dll. A caller passes one of the PARAMETER_
 * codes to a reader and gets back an int.
 */
using System.Runtime.InteropServices;

namespace MbusOpcServerInterface
{
    public static class LicenseHandler
    {
        /// <summary>
        /// Limits for demo mode: channel count, device count and a demo time.
        /// </summary>
        public const int DEMO_CHANNELS = 1;
        public const int DEMO_DEVICES = 5;
        public const int DEMO_TIME = 30;

        public const int DEVID = 29812;
        public const int REQUIREDVERSION = 2;

        /// <summary>
        /// Parameter codes from 0 to 4 ask for license contents.
        /// </summary>
        public const int PARAMETER_VALIDATE = 0;
        public const int PARAMETER_VERSION = 1;
        public const int PARAMETER_MAXCHANNELS = 2;
        public const int PARAMETER_MAXDEVICES = 3;

        public const int PARAMETER_DEMOTIME = 4;

        /// <summary>
        /// Parameter codes from 100 up ask for identifiers of the system, volume or Sentinel key
        /// instead of license contents.
        /// </summary>
        public const int PARAMETER_SYSTEMID = 100;
        public const int PARAMETER_VOLUMESERIALNUMBER = 101;
        public const int PARAMETER_SENTINELSERIALNUMBER = 102;

        [DllImport("MBusUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int _ReadSentinelLicense(int iParameter);

        [DllImport("MBusUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int _ReadUSBFlashLicense(int iParameter);

        [DllImport("MBusUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int _ReadSoftwareLicense(int iParameter);

        /// <summary>
        /// Takes a parameter code, the value to write and a device id such as DEVID.
        /// </summary>
        [DllImport("MBusUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int _WriteSentinelLicense(int iParameter, int iValue, int iDevId);


    }
}
