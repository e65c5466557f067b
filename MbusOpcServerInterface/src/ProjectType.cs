/*
 * Lists project kinds; Unspecified is 0, so default(ProjectType) gives it.
 */
namespace MbusOpcServerInterface
{
    public enum ProjectType
    {
        Unspecified,
        MbusOPC,
        Modbus,
        MbusAscii,
    }
}
