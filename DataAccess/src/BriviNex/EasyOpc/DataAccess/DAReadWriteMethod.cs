namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Controls the method (asynchronous or synchronous) of reading and writing.
    /// </summary>
    /// <remarks>
    /// OPC-DA docs recommend that OPC clients should use the asynchronous I/O, because
    /// it performs better in most cases.
    /// </remarks>
    public enum DAReadWriteMethod
    {
        /// <summary>
        /// Synchronous read/write
        /// </summary>
        Synchronous = 0, 
        /// <summary>
        /// Asynchronous read/write
        /// </summary>
        Asynchronous = 1,
    }
}
