namespace MbusOpcServerInterface.Properties
{
    /// <summary>
    /// The program keeps no settings here: they are registry values (see ApplicationModel.AppRegKey).
    /// </summary>
    internal sealed class Settings
    {
    }
}
