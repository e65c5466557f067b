namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Controls the source of the return values' components.
    /// </summary>
    public enum DADataSource
    {
        /// <summary>
        /// Returns the cache value if fresh enough; otherwise, reads from the device
        /// max age specifies the maximum age in milliseconds. If the cache value exceeds
        /// this value, the device is read. This value corresponds to specifying 
        /// OPC_DS_CACHE or OPC_DS_DEVICE to the number of sources parameter of the 
        /// IOPCAsyncIO2::Read() and IOPCSyncIO2::Read() methods, depending of whether
        /// the return value components are obtained asynchronously or synchronously.
        /// </summary>
        ByValueAge = 0, 
        /// <summary>
        /// Returns the cached value of the components. Cached means that the server 
        /// has a buffer that is updated by the device. It may or may not be in the
        /// device's format - the server is allowed to convert it. The cache is not
        /// necessarily updated at the time of the read request; an update can occur 
        /// exactly at that time, or recently before that time. This value corresponds
        /// to specifying OPC_DS_CACHE to the number of sources parameter of the 
        /// IOPCAsyncIO2::Read() and IOPCSyncIO2::Read() methods.
        /// </summary>
        Cache = 1,
        /// <summary>
        /// Returns the value of the components as contained by the device. This only 
        /// applies to devices that provide the server with the ability to do bus 
        /// cycles in response to a read request. This value corresponds to specifying 
        /// OPC_DS_DEVICE to the number of sources parameter of the IOPCAsyncIO2::Read() and 
        /// IOPCSyncIO2::Read() methods, depending of whether the return value 
        /// components are obtained asynchronously or synchronously.
        /// Please note that polling a serial device is slow (many characters need to be sent),
        /// and therefore, the client should not do it frequently. Mapped devices (i.e. databases) 
        /// are polled faster. In general, specifying a device read for a few items (one or two, or so) 
        /// and a cache read for the rest of the items, is a good way to deal with this issue.
        /// </summary>
        Device = 2,
    }
}
