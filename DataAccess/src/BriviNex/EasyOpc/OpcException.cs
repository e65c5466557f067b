using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc
{
    /// <summary>
    /// The exception that the library throws when an OPC operation fails. <see cref="ExternalException.ErrorCode"/>
    /// is the HRESULT that the server or COM returned, for example 0xC004000F.
    /// </summary>
    public class OpcException : ExternalException
    {
        public OpcException(string message, int errorCode)
            : base(message, errorCode)
        {
        }
    }
}
