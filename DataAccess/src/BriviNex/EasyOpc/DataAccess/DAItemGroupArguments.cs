using System;
using System.ComponentModel;

namespace BriviNex.EasyOpc.DataAccess
{
	/// <summary>
	/// Represents arguments for reading or writing the value of a DA item that belongs to a specific DA group.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DAItemGroupArguments : DAItemArguments, IDisposable
	{
		/// <summary>
		/// Constructs an instance that is an exact copy of the specified instance.
		/// </summary>
		/// <param name="args">The instance to copy from.</param>
		/// <exception cref="System.ArgumentNullException"><para><paramref name="args"/> is null.</para></exception>
		public DAItemGroupArguments(DAItemGroupArguments args) : base(args)
		{
			// The copy stores the same DAGroupParameters reference as args rather than a new one,
			// and Construct throws ArgumentNullException if that source's GroupParameters was set
			// to null.
			Construct(args.GroupParameters);
		}

		/// <summary>
		/// Constructs an instance with specified machine name, server class, item ID, data type, requested update rate,
		/// and a user state, using default value for the percent deadband.
		/// </summary>
		/// <param name="machineName">Machine name.</param>
		/// <param name="serverClass">Server class.</param>
		/// <param name="itemId">Item ID.</param>
		/// <param name="dataType">Data type requested by the client.</param>
		/// <param name="requestedUpdateRate">Requested update rate in milliseconds.</param>
		/// <param name="state">User state.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverClass"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemId"/> is null.</para>
		/// </exception>
		public DAItemGroupArguments(string machineName, string serverClass, string itemId, VarType dataType, int requestedUpdateRate,
			object state)
			: base(machineName, serverClass, itemId, dataType, state)
		{
			// This overload always uses a percent deadband of 0.0, so only the update rate comes
			// from the caller.
			Construct(requestedUpdateRate, 0.0f);
		}

		/// <summary>
		/// Constructs an instance with specified machine name, server class, item ID, data type, requested update rate,
		/// percent deadband, and a user state.
		/// </summary>
		/// <param name="machineName">Machine name.</param>
		/// <param name="serverClass">Server class.</param>
		/// <param name="itemId">Item ID.</param>
		/// <param name="dataType">Data type requested by the client.</param>
		/// <param name="requestedUpdateRate">Requested update rate in milliseconds.</param>
		/// <param name="percentDeadband">Percent deadband.</param>
		/// <param name="state">User state.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverClass"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemId"/> is null.</para>
		/// </exception>
		public DAItemGroupArguments(string machineName, string serverClass, string itemId,
			VarType dataType, int requestedUpdateRate, float percentDeadband,
			object state)
			: base(machineName, serverClass, itemId, dataType, state)
		{
			Construct(requestedUpdateRate, percentDeadband);
		}

		/// <summary>
		/// Constructs an instance with specified server descriptor, item descriptor, group parameters,
		/// and a user state.
		/// </summary>
		/// <param name="serverDescriptor">Server descriptor.</param>
		/// <param name="itemDescriptor">Item descriptor.</param>
		/// <param name="groupParameters">Group parameters.</param>
		/// <param name="state">User state.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="serverDescriptor"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="itemDescriptor"/> is null.</para>
		/// <para>-or-</para>
		/// <para><paramref name="groupParameters"/> is null.</para>
		/// </exception>
		public DAItemGroupArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor,
			DAGroupParameters groupParameters, object state)
			: base(serverDescriptor, itemDescriptor, state)
		{
			Construct(groupParameters);
		}

		/// <summary>
		/// Disposes of resources used by the instance.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Only the managed group parameters are released, and only on the Dispose() path; with
			// disposing false nothing is touched.
			if (disposing)
			{
				// Dispose of managed resources.
				((IDisposable) this.groupParametersValue).Dispose();
			}
		}

		/// <summary>
		/// Determines whether the specified argument objects are equal.
		/// </summary>
		public static bool operator ==(DAItemGroupArguments args1, DAItemGroupArguments args2)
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
					// without it this line would call itself without end.
					result = ( args1 == (DAItemArguments) args2
							   && args1.groupParametersValue == args2.groupParametersValue );
				}
				else
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Determines whether the specified argument objects are not equal.
		/// </summary>
		public static bool operator !=(DAItemGroupArguments args1, DAItemGroupArguments args2)
		{
			return ! (args1 == args2);
		}

		/// <summary>
		/// Group parameters.
		/// </summary>
		public DAGroupParameters GroupParameters
		{
			get { return groupParametersValue; }
			set { groupParametersValue = value; }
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
			DAItemGroupArguments args2;
			bool result;
			// Exact type matching means an instance of a derived class never equals one of this
			// class, even with the same field values.
			if (obj == null || GetType() != obj.GetType())
			{
				result = false;
			}
			else
			{
				args2 = obj as DAItemGroupArguments;
				result = ( this == args2
						   && args2.groupParametersValue == groupParametersValue );
			}
			return result;
		}

		/// <summary>
		/// Gets the hash code for this instance.
		/// </summary>
		/// <returns>A hash code for the current <strong>DAItemGroupArguments</strong>.</returns>
		public override int GetHashCode()
		{
			// XOR combines the two hashes, e.g. 12 ^ 10 = 6. Both parts must come from the values
			// the == operator compares so that equal instances hash alike.
			return base.GetHashCode() ^ this.groupParametersValue.GetHashCode();
		}

		/// <summary>
		/// Constructor implementation.
		/// </summary>
		private void Construct(int requestedUpdateRate, float percentDeadband)
		{
			// Each instance built from a rate and deadband gets its own DAGroupParameters object.
			groupParametersValue = new DAGroupParameters(requestedUpdateRate, percentDeadband);
		}

		/// <summary>
		/// Constructor implementation.
		/// </summary>
		private void Construct(DAGroupParameters groupParameters)
		{
			// ReferenceEquals avoids any == overload on DAGroupParameters when testing for null.
			if (ReferenceEquals(groupParameters, null)) throw new ArgumentNullException("groupParameters");
			groupParametersValue = groupParameters;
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
		private DAGroupParameters groupParametersValue;
	}
}
