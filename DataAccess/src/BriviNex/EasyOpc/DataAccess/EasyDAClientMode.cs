using System.ComponentModel;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Represents the client mode. Inherits from <see cref="DAClientMode"/>.
    /// </summary>
    /// <remarks>
    /// The client mode, which is a client property in standard OPC Data Access API, is represented
    /// by a class in this ActiveX API in order to provide visual editing.
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EasyDAClientMode : DAClientMode
    {
        /// <summary>
        /// Unmanaged pointer to the inner mode; every member checks it for null before use and
        /// throws if it is null.
        /// </summary>
        private unsafe global::CEDAMode* m_pInnerMode;

        /// <summary>
        /// Constructor for internal use. The mode begins with its COCKMode part, which the base wraps;
        /// the base rejects a null mode.
        /// </summary>
        internal unsafe EasyDAClientMode(global::CEDAMode* pInnerMode)
            : base((global::COCKMode*) pInnerMode)
        {
            m_pInnerMode = pInnerMode;
        }

        private void ReleaseInnerMode()
        {
            unsafe
            {
                // Releasing a mode that is already null throws, so Dispose must release it only
                // once.
                if (m_pInnerMode == null)
                    global::Module1.AfxThrowInvalidArgException();

                m_pInnerMode = null;
            }
        }

        /// <summary>
        /// Gets or sets the client isolation flag.
        /// </summary>
        /// <remarks>
        /// If <see cref="Isolated"/> is set to true, it is equivalent to
        /// setting <see cref="DAClientMode.OpenServerScope"/> and <see cref="DAClientMode.OpenPropertyScope"/>
        /// to <see cref="DAScope.ClientInstance"/>.
        /// </remarks>
        public unsafe bool Isolated
        {
            get
            {
                unsafe
                {
                    if (m_pInnerMode == null)
                        global::Module1.AfxThrowInvalidArgException();

                    // Reads as true only when both scopes are isolated.
                    return global::Module1.IsServerScopeIsolated((global::CEDAModeSettings*) ((byte*) m_pInnerMode + 32))
                           && global::Module1.IsPropertyScopeIsolated((global::CEDAModeSettings*) ((byte*) m_pInnerMode + 32));
                }
            }
            set
            {
                unsafe
                {
                    if (m_pInnerMode == null)
                        global::Module1.AfxThrowInvalidArgException();

                    // The setter writes both scopes, so setting and then reading the value always
                    // round-trips.
                    global::Module1.SetPropertyScopeIsolated((global::CEDAModeSettings*) ((byte*) m_pInnerMode + 32), value);
                    global::Module1.SetServerScopeIsolated((global::CEDAModeSettings*) ((byte*) m_pInnerMode + 32), value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name that the client gives the OPC server when it connects (the OPC client
        /// name). Empty by default.
        /// </summary>
        public string Caller { get; set; } = "";

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The finally makes sure base.Dispose(true) runs even when the release throws
                    // because the pointer is already null.
                    ReleaseInnerMode();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
    }
}
