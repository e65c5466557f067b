using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
	/// <summary>
	/// Represents parameters to write or read methods of OPC Data Access clients.
	/// </summary>
	/// <threadsafety static="true" instance="false"/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
		// This class should not have any useless default (protected or public) constructors.
		// The semantics of this class is very specific, we need to forbid creation of instances
		// from outside.
	// ReSharper disable once ClassCannotBeInstantiated
	public class DAClientMode: IDisposable
	{
		private unsafe global::COCKMode* m_pInnerMode;

		private unsafe void ReleaseInnerMode()
		{
			// A pointer that is already null throws, so a second Dispose call throws instead of
			// doing nothing.
			if (m_pInnerMode == null)
				global::Module1.AfxThrowInvalidArgException();
			m_pInnerMode = null;
		}

				/// <summary>
		/// Constructor for internal use.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		internal unsafe DAClientMode(global::COCKMode* pInnerMode)
		{
			// Null is rejected here, so every instance holds a non-null inner pointer until it is
			// disposed.
			m_pInnerMode = pInnerMode;
			// Make sure that all constructors throw the exception in case of a null inner object.
			if (m_pInnerMode == null)
				global::Module1.AfxThrowInvalidArgException();
		}

		/// <summary>
		/// Default read/write method.
		/// </summary>
		public unsafe DAReadWriteMethod DesiredMethod
		{
			get
			{
				return (DAReadWriteMethod) global::Module1.GetDesiredMethod((global::COCKModeParameters*) m_pInnerMode);
			}
			set
			{
				// The method is passed as its integer value, so DAReadWriteMethod must match the
				// native numbering.
				Module1.SetDesiredMethod((global::COCKModeParameters*)m_pInnerMode, (int)value);
			}
		}
				
		/// <summary>
		/// Whether to allow falling back to using the synchronous OPC item read/write method.
		/// </summary>
		public unsafe bool AllowSynchronousMethod
		{
			// U1 marshals the bool as a single byte.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return global::Module1.GetAllowSynchronousMethod((global::COCKModeParameters*) m_pInnerMode);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetAllowSynchronousMethod((global::COCKModeParameters*)m_pInnerMode, value);
			}
		}

		/// <summary>
		/// Whether to allow falling back to using the asynchronous OPC item read/write method.
		/// </summary>
		public unsafe bool AllowAsynchronousMethod
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return global::Module1.GetAllowAsynchronousMethod((global::COCKModeParameters*) m_pInnerMode);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetAllowAsynchronousMethod((global::COCKModeParameters*)m_pInnerMode, value);
			}
		}
				
		/// <summary>
		/// Data source of reads.
		/// </summary>
		public unsafe DADataSource DataSource
		{
			get
			{
				return (DADataSource) global::Module1.GetDataSource((global::COCKModeParameters*) m_pInnerMode);
			}
			set
			{
				// The enum is cast straight to the native type, so DADataSource members must keep
				// the same numeric values as tagOPCDATASOURCE.
				Module1.SetDataSource((global::COCKModeParameters*)m_pInnerMode, (global::tagOPCDATASOURCE)value);
			}
		}
		/// <summary>
		/// The maximum permitted value age of OPC items in milliseconds.
		/// - 0: Value is not read from cache.
		/// - N: Desired maximum value age must be specified, in milliseconds.
		/// - -1: Any age is accepted (infinite).
		/// </summary>
		public unsafe int DesiredValueAge
		{
			get
			{
				// The native store keeps the age as unsigned. uint.MaxValue reads back as -1 (any
				// age), so a stored 4294967295 returns -1, while 500 returns 500.
				uint result0 = global::Module1.GetDesiredValueAge((global::COCKModeParameters*) m_pInnerMode);
				int result;

				if (result0 == uint.MaxValue)
					result = -1;

				else
					result = (int) result0;

				return result;
			}
			set
			{
				// Only -1 is allowed to be negative
				if (value < 0 && value != -1)
					throw new ArgumentOutOfRangeException("value");

				uint arg2;

				// -1 is stored as uint.MaxValue, the inverse of the getter, so setting -1 and
				// reading it back gives -1 again.
				if (value == -1)
					arg2 = uint.MaxValue;

				else
					arg2 = (uint) value;

				Module1.SetDesiredValueAge((global::COCKModeParameters*)m_pInnerMode, arg2);
			}
		}
	

		/// <summary>
		/// Releases resources used by the object.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Dispose-only parameters are IMPORTANT to free. Dispose() is called by the user
			// and the unmanaged memory will be freed.
			// If the 'disposing' parameter is false, then it means the destructor has been called
			// by the runtime. In this case the unmanaged memory is NOT IMPORTANT to free,
			// as the unmanaged memory will terminate at the end of process.
			// !!!Managed objects cannot be accessed because they may have already been freed!!!
			// Thats why they are NOT disposed.
			if (disposing)
			{
				// The pointer is released only on an explicit Dispose, never on the finalizer
				// path.
				ReleaseInnerMode();
			}
			// A destructor is not needed.
		}

				/// <summary>
		/// Releases resources used by the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
