using System;
using System.ComponentModel;

namespace BriviNex.EasyOpc.DataAccess
{
	/// <summary>
	/// Represents request parameters for reading-for-write or writing the value of a DA item.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DAItemVtqArguments : DAItemArguments, IDisposable
	{
		// Constructors

		/// <summary>
		/// Constructs an instance that is an exact copy of the specified instance.
		/// </summary>
		/// <param name="args">The instance to copy from.</param>
		/// <exception cref="System.ArgumentNullException"><para><paramref name="args"/> is null.</para></exception>
		public DAItemVtqArguments(DAItemVtqArguments args) : base(args)
		{
			// The copy keeps the same DAVtq reference as args instead of creating a new one.
			Construct(args.Vtq);
		}

		/// <overloads>
		/// Constructs an instance.
		/// </overloads>
		/// <summary>
		/// Constructs an instance with specified machine name, server class, item ID, value, timestamp, and quality.
		/// Uses default values for data type and user state.
		/// </summary>
		/// <param name="machineName">Machine name.</param>
		/// <param name="serverClass">Server class.</param>
		/// <param name="itemId">Item ID.</param>
		/// <param name="value">Item value (leaf).</param>
		/// <param name="timestamp">Item timestamp.</param>
		/// <param name="quality">Item quality.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverClass"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemId"/> is null.</para>
		/// </exception>
		public DAItemVtqArguments(string machineName, string serverClass, string itemId,
			object value, DateTime timestamp, DAQuality quality)
			: base(machineName, serverClass, itemId)
		{
			// Data type and user state are left to the base class defaults.
			Construct(value, timestamp, quality);
		}

		/// <summary>
		/// Constructs an instance with specified machine name, server class, item ID, data type, value, timestamp,
		/// quality, and a user state.
		/// </summary>
		/// <param name="machineName">Machine name.</param>
		/// <param name="serverClass">Server class.</param>
		/// <param name="itemId">Item ID.</param>
		/// <param name="dataType">Data type requested by the client.</param>
		/// <param name="value">Item value (leaf).</param>
		/// <param name="timestamp">Item timestamp.</param>
		/// <param name="quality">Item quality.</param>
		/// <param name="state">User state.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverClass"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemId"/> is null.</para>
		/// </exception>
		public DAItemVtqArguments(string machineName, string serverClass, string itemId, VarType dataType,
			object value, DateTime timestamp, DAQuality quality, object state)
			: base(machineName, serverClass, itemId, dataType, state)
		{
			Construct(value, timestamp, quality);
		}

		/// <summary>
		/// Constructs an instance with specified server descriptor, item descriptor, VTQ,
		/// and a user state.
		/// </summary>
		/// <param name="serverDescriptor">Server descriptor.</param>
		/// <param name="itemDescriptor">Item descriptor.</param>
		/// <param name="vtq">VTQ.</param>
		/// <param name="state">User state.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverDescriptor"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemDescriptor"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="vtq"/> is null.</para>
		/// </exception>
		public DAItemVtqArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor,
			DAVtq vtq, object state)
			: base(serverDescriptor, itemDescriptor, state)
		{
			Construct(vtq);
		}

		/// <summary>
		/// Disposes of resources used by the instance.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// No resources are released here, and the held DAVtq is not disposed.
			if (disposing)
			{
				// Dispose of managed resources.
			}
		}

		/// <summary>
		/// Determines whether the specified argument objects are equal.
		/// </summary>
		public static bool operator ==(DAItemVtqArguments args1, DAItemVtqArguments args2)
		{
			bool result;
			// This also covers two null references, which count as equal.
			if (ReferenceEquals(args1, args2))
				result = true;
			else
			{
				// The casts to object keep these null tests from calling this operator again.
				if ((object) args1 != null && (object) args2 != null)
				{
					// The cast selects the DAItemArguments operator for the inherited fields;
					// without it this line would recurse.
					result = ( args1 == (DAItemArguments) args2
							   && args1.vtqValue == args2.vtqValue );
				}
				else
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Determines whether the specified argument objects are not equal.
		/// </summary>
		public static bool operator !=(DAItemVtqArguments args1, DAItemVtqArguments args2)
		{
			return ! (args1 == args2);
		}

		/// <summary>
		/// VTQ.
		/// </summary>
		public DAVtq Vtq
		{
			get { return vtqValue; }
			set
			{
				// Rejecting null keeps vtqValue non-null after construction, which GetHashCode
				// depends on.
				if (value == null) throw new ArgumentNullException("value");
				vtqValue = value;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="obj">Another object to compare to.</param>
		/// <returns>
		/// <b>true</b> if <paramref name="obj"/> has the same value as this instance; otherwise, <b>false</b>.
		/// </returns>
		public override bool Equals(object obj)
		{
			DAItemVtqArguments args2;
			bool result;
			// Exact type matching means a derived-class instance never equals one of this class.
			if (obj == null || GetType() != obj.GetType())
			{
				result = false;
			}
			else
			{
				args2 = obj as DAItemVtqArguments;
				result = ( this == args2
						   && args2.vtqValue == vtqValue );
			}
			return result;
		}

		/// <summary>
		/// Gets the hash code for this instance.
		/// </summary>
		/// <returns>A hash code for the current <strong>DAItemVtqArguments</strong>.</returns>
		public override int GetHashCode()
		{
			// XOR of the two hashes, e.g. 12 ^ 10 = 6. vtqValue is never null here because every
			// constructor and the setter ensure it.
			return base.GetHashCode() ^ this.vtqValue.GetHashCode();
		}

		/// <summary>
		/// Constructor implementation.
		/// </summary>
		private void Construct(object value, DateTime timestamp, DAQuality quality)
		{
			// The value itself is not checked, so a null value is passed to DAVtq as given.
			vtqValue = new DAVtq(value, timestamp, quality);
		}

		/// <summary>
		/// Constructor implementation.
		/// </summary>
		private void Construct(DAVtq vtq)
		{
			// ReferenceEquals avoids any == overload on DAVtq when testing for null.
			if (ReferenceEquals(vtq, null)) throw new ArgumentNullException("vtq");
			vtqValue = vtq;
		}

		/// <summary>
		/// For details, see the Microsoft .NET Framework documentation.
		/// </summary>
		public void Dispose()
		{
			// Call debuggable overridable Dispose(bool) method.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		// Fields
		private DAVtq vtqValue;
	}
}
