namespace BriviNex.EasyOpc.DataAccess
{
    using BriviNex.EasyOpc;

    /// <summary>
    /// Represents a set of arguments that, when combined, provide information about the reason for an event that is
    /// about to occur (pre-action events), about a phase of an event (only for events that consist of phases),
    /// or that has already occured (post-action events).
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DAItemArguments: BriviNex.EasyOpc.OperationArguments
    {
        /// <summary>
        /// Never null once any constructor has finished, because every constructor and the setter
        /// either creates a descriptor or rejects null.
        /// </summary>
        private ServerDescriptor serverDescriptorValue;

        /// <summary>
        /// Same rule as the server descriptor: never null after construction, which lets
        /// GetHashCode and the equality code use it without a null check.
        /// </summary>
        private DAItemDescriptor itemDescriptorValue;

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="args">
        /// Arguments for a read item operation.
        /// </param>
        /// <remarks>
        /// This constructor actually copies the data from other object.
        /// </remarks>
        public DAItemArguments(DAItemArguments args): base(args)
        {
            // The base constructor takes the user state from args first. This call then goes
            // through the null-checking overload, so the new instance shares the same descriptor
            // references as args rather than holding its own copies.
            Construct(args.ServerDescriptor, args.ItemDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="machineName">
        /// The name of the machine where the OPC server with the item resides.
        /// </param>
        /// <param name="serverClass">
        /// The string form of the class identifier of the OPC server that is expected to contain the item.
        /// </param>
        /// <param name="itemId">
        /// The identifier of the item.
        /// </param>
        /// <remarks>
        /// The native data type of the source item value is used.
        /// </remarks>
        public DAItemArguments(string machineName, string serverClass, string itemId)
        {
            // VarType.Empty asks for the native data type of the source item.
            Construct(machineName, serverClass, itemId, VarType.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="machineName">
        /// The name of the machine where the OPC server with the item resides.
        /// </param>
        /// <param name="serverClass">
        /// The string form of the class identifier of the OPC server that is expected to contain the item.
        /// </param>
        /// <param name="itemId">
        /// The identifier of the item.
        /// </param>
        /// <param name="dataType">
        /// The desired type of the value. Pass <b>VarType.Empty</b> to use the native data type of the source item value.
        /// </param>
        public DAItemArguments(string machineName, string serverClass, string itemId, VarType dataType)
        {
            Construct(machineName, serverClass, itemId, dataType);
        }

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="machineName">
        /// The name of the machine where the OPC server with the item resides.
        /// </param>
        /// <param name="serverClass">
        /// The string form of the class identifier of the OPC server that is expected to contain the item.
        /// </param>
        /// <param name="itemId">
        /// The identifier of the item.
        /// </param>
        /// <param name="dataType">
        /// The desired type of the value. Pass <b>VarType.Empty</b> to use the native data type of the source item value.
        /// </param>
        /// <param name="state">
        /// User-defined object that contains information associated with the operation.
        /// </param>
        public DAItemArguments(string machineName, string serverClass, string itemId, VarType dataType,
            object state)
            : base(state)
        {
            // The base constructor stores the state before the descriptors are built, so a failure
            // in Construct leaves no half-built object visible to the caller.
            Construct(machineName, serverClass, itemId, dataType);
        }

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="serverDescriptor">
        /// A server descriptor that specifies the server.
        /// </param>
        /// <param name="itemDescriptor">
        /// An item descriptor that specifies the item.
        /// </param>
        /// <remarks>
        /// None of the descriptors may be <see langword="null"/> (<b>nil</b> in Visual Basic).
        /// </remarks>
        public DAItemArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
        {
            // Throws ArgumentNullException naming the parameter if either descriptor is null.
            Construct(serverDescriptor, itemDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <b>DAItemArguments</b> class.
        /// </summary>
        /// <param name="serverDescriptor">
        /// A server descriptor that specifies the server.
        /// </param>
        /// <param name="itemDescriptor">
        /// An item descriptor that specifies the item.
        /// </param>
        /// <param name="state">
        /// User-defined object that contains information associated with the operation.
        /// </param>
        /// <remarks>
        /// None of the descriptors may be <see langword="null"/> (<b>nil</b> in Visual Basic).
        /// </remarks>
        public DAItemArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, object state)
            : base(state)
        {
            Construct(serverDescriptor, itemDescriptor);
        }

        /// <summary>
        /// Compares two <see cref="DAItemArguments"/> structures for equality.
        /// </summary>
        /// <param name="args1">
        /// The first structure.
        /// </param>
        /// <param name="args2">
        /// The second structure.
        /// </param>
        /// <returns>
        /// True if the structures are equal, false otherwise.
        /// </returns>
        public static bool operator ==(DAItemArguments args1, DAItemArguments args2)
        {
            // ReferenceEquals also covers the case where both arguments are null. Using == on the
            // typed arguments here would call this same operator again and recurse without end.
            if (object.ReferenceEquals(args1, args2))
            {
                return true;
            }
            else if (((object)args1 == null) || ((object)args2 == null))
            {
                // Exactly one side is null here. The object casts in the test above keep it from
                // re-entering this operator.
                return false;
            }
            else
            {
                // The casts make the compiler pick the base type's == for the operation part.
                // Without them this operator would call itself. Descriptors are compared with
                // their own == operators.
                return ((OperationArguments)args1 == (OperationArguments)args2) &&
                    (args1.serverDescriptorValue == args2.serverDescriptorValue) &&
                    (args1.itemDescriptorValue == args2.itemDescriptorValue);
            }
        }

        /// <summary>
        /// Compares two <see cref="DAItemArguments"/> structures for inequality.
        /// </summary>
        /// <param name="args1">
        /// The first structure.
        /// </param>
        /// <param name="args2">
        /// The second structure.
        /// </param>
        /// <returns>
        /// True if the structures are different, false otherwise.
        /// </returns>
        public static bool operator !=(DAItemArguments args1, DAItemArguments args2)
        {
            // Defined through == so the two operators can never disagree.
            return !(args1 == args2);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified <see cref="Object"/>.
        /// </summary>
        /// <param name="obj">
        /// An <see cref="Object"/> to compare with this instance.
        /// -or-
        /// A null reference (<b>Nothing</b> in Visual Basic).
        /// </param>
        /// <returns>
        /// True if this instance equals the given <see cref="Object"/>. False otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            DAItemArguments objAsOurType = null;
            if (obj == null)
            {
                return false;
            }
            else if (this.GetType() != obj.GetType())
            {
                // Requires the exact runtime type, so an instance of a derived type never equals a
                // base instance. This keeps a.Equals(b) and b.Equals(a) giving the same result.
                return false;
            }
            else
            {
                // Cannot give null here, because the exact type was checked above.
                objAsOurType = obj as DAItemArguments;
                return ((OperationArguments)objAsOurType == (OperationArguments)this) &&
                    (objAsOurType.serverDescriptorValue == serverDescriptorValue) &&
                    (objAsOurType.itemDescriptorValue == itemDescriptorValue);
            }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the two descriptor hashes. Neither descriptor can be null, so no guard is
            // needed.
            return serverDescriptorValue.GetHashCode() ^ itemDescriptorValue.GetHashCode();
        }

        private void Construct(string machineName, string serverClass, string itemId,
            VarType dataType)
        {
            // The string overloads always build fresh descriptors. Argument checking is left to
            // the descriptor constructors.
            serverDescriptorValue = new ServerDescriptor(machineName, serverClass);
            itemDescriptorValue = new DAItemDescriptor(itemId, dataType);
        }

        private void Construct(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
        {
            // object.Equals is used so that any == overload on the descriptor types plays no part
            // in the null test.
            if (object.Equals(serverDescriptor, null))
            {
                throw new System.ArgumentNullException("serverDescriptor");
            }
            if (object.Equals(itemDescriptor, null))
            {
                throw new System.ArgumentNullException("itemDescriptor");
            }

            // References are stored as given, so later changes made through the caller's
            // descriptor objects show up in this instance.
            this.serverDescriptorValue = serverDescriptor;
            this.itemDescriptorValue = itemDescriptor;
        }

        /// <summary>
        /// Gets or sets a server descriptor that specifies the server.
        /// </summary>
        /// <value>
        /// A server descriptor that specifies the server. Default value: <b>null</b>.
        /// </value>
        /// <exception cref="System.ArgumentNullException">
        /// <b>value</b> is <b>null</b>.
        /// </exception>
        /// <remarks>
        /// Cannot be <see langword="null"/> (<b>nil</b> in Visual Basic).
        /// </remarks>
        public ServerDescriptor ServerDescriptor
        {
            get { return serverDescriptorValue; }
            set
            { 
                // Same null test as in Construct, so the non-null rule also holds after
                // assignment.
                if (object.Equals(value, null))
                {
                    throw new System.ArgumentNullException("value");
                }
                serverDescriptorValue = value;
            }
        }

        /// <summary>
        /// Gets a item descriptor that specifies the item.
        /// </summary>
        /// <value>
        /// An item descriptor that specifies the item. Default value: <b>null</b>.
        /// </value>
        /// <exception cref="System.ArgumentNullException">
        /// <b>value</b> is <b>null</b>.
        /// </exception>
        /// <remarks>
        /// Cannot be <see langword="null"/> (<b>nil</b> in Visual Basic).
        /// </remarks>
        public DAItemDescriptor ItemDescriptor
        {
            get { return itemDescriptorValue; }
            set
            { 
                // Same null test as in Construct, so the non-null rule also holds after
                // assignment.
                if (object.Equals(value, null))
                {
                    throw new System.ArgumentNullException("value");
                }
                itemDescriptorValue = value;
            }
        }
    }

}
