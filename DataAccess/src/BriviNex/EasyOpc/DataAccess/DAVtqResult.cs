using System;
using System.ComponentModel;
using System.Security.Permissions;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// The <see cref="DAManagedClient.EndReadVtq(System.IAsyncResult, bool)"/> method returns an instance of <see cref="DAVtqResult"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class DAVtqResult : OperationResult
    {
        /// <summary>
        /// Stays at its default when one of the error constructors is used, so read Vtq only after
        /// checking the result succeeded.
        /// </summary>
        private DAVtq vtqValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="state">Initial value of the <see cref="OperationResult.State"/> property.</param>
        /// <param name="vtq">Initial value of the <see cref="Vtq"/> property.</param>
        public DAVtqResult(object state, DAVtq vtq)
            : base(state)
        {
            vtqValue = vtq;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="state">Initial value of the <see cref="OperationResult.State"/> property.</param>
        /// <param name="errorCode">The code describing a standard error.</param>
        /// <param name="errorInfo">Pointer to the <see cref="CErrorInfo"/> structure holding vendor-specific info that
        /// went along with the error.</param>
        [SecurityPermission(global::System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        public DAVtqResult(object state, int errorCode, IntPtr errorInfo)
            : base(state, errorCode, errorInfo)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="state">Initial value of the <see cref="OperationResult.State"/> property.</param>
        /// <param name="exception">The exception that came from underlying processing in OPC Data Access layer.</param>
        public DAVtqResult(object state, Exception exception)
            : base(state, exception)
        {
        }

        /// <summary>
        /// Gets the VTQ read.
        /// </summary>
        public DAVtq Vtq
        {
            get { return vtqValue; }
        }
    }
}
