using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace BriviNex.EasyOpc.DataAccess
{
/// <summary>
/// The members that the convenience overloads of EasyDAClient.CodeDOM.cs end in. Each request goes to
/// the engine (Module1), which gives an HRESULT per item; a failure becomes an
/// <see cref="T:BriviNex.EasyOpc.OpcException"/>, in the item's result for the batch members, thrown by
/// the single-item ones.
/// </summary>
public partial class EasyDAClient
{
    #region Construction and destruction

    /// <summary>
    /// Sets up the client: the engine, the client's own mode block with its wrappers, its event queue
    /// and its map of subscribed items. The worker that raises ItemChanged starts with the first
    /// subscription.
    /// </summary>
    private unsafe void Construct()
    {
        InitializeComponent();
        // process leaves its loop at once while this is false.
        runningValue = true;
        m_pInnerEngine = FindEngine();
        m_pInnerMode = global::Module1.CreateMode();
        clientModeValue = new EasyDAClientMode(m_pInnerMode);
        holdPeriodsValue = new EasyDAClientHoldPeriods(m_pInnerMode);
        updateRatesValue = new EasyDAClientUpdateRates(m_pInnerMode);
        timeoutsValue = new EasyDAClientTimeouts();
        m_pEventQueue = global::Module1.CreateEventQueue();
        m_pSubscribedItems = global::Module1.CreateSubscribedItemMap();
    }

    /// <summary>
    /// The counterpart of Construct: ends every subscription of the client, then the worker, and
    /// frees the client's blocks. The closed queue lets a worker that waits for an event return at
    /// once.
    /// </summary>
    private unsafe void Destruct()
    {
        UnsubscribeAllItems();
        global::Module1.CloseEventQueue(m_pEventQueue);
        stop();
        if (activeValue)
        {
            Passivate();
        }
        clientModeValue.Dispose();
        holdPeriodsValue.Dispose();
        updateRatesValue.Dispose();
        components.Dispose();
        global::Module1.ReleaseSubscribedItemMap(m_pSubscribedItems);
        global::Module1.ReleaseEventQueue(m_pEventQueue);
        global::Module1.ReleaseMode(m_pInnerMode);
        m_pSubscribedItems = null;
        m_pEventQueue = null;
        m_pInnerMode = null;
    }

    /// <summary>
    /// Starts the event loop and marks the client active; the counterpart of Passivate.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool Activate()
    {
        bool returnValue = StartEvents();
        activeValue = true;
        return returnValue;
    }

    /// <summary>
    /// One pass of the worker loop: takes the engine's next event for this client, if one comes
    /// within the engine's worker sleep delay, and raises ItemChanged for it through the
    /// synchronization context when one is set, or else on this thread. An event of an item that
    /// has been unsubscribed meanwhile is dropped.
    /// </summary>
    private unsafe void execute()
    {
        int handle;
        int errorCode;
        DAVtq vtq;
        if (!global::Module1.TakeEvent(m_pInnerEngine, m_pEventQueue, out handle, out errorCode, out vtq))
        {
            return;
        }
        DAItemGroupArguments arguments = global::Module1.GetSubscribedItem(m_pSubscribedItems, handle);
        if (object.Equals(arguments, null))
        {
            return;
        }
        var eventArgs = new EasyDAItemChangedEventArgs();
        eventArgs.Handle = handle;
        eventArgs.ServerDescriptor = arguments.ServerDescriptor;
        eventArgs.ItemDescriptor = arguments.ItemDescriptor;
        eventArgs.GroupParameters = arguments.GroupParameters;
        eventArgs.State = arguments.State;
        if (errorCode == 0)
        {
            eventArgs.Vtq = vtq;
        }
        else
        {
            eventArgs.Exception = CreateOpcException(errorCode);
        }
        var callbackState = new CallbackState();
        callbackState.client = this;
        callbackState.itemChangedEventArgs = eventArgs;
        if (synchronizationContextValue != null)
        {
            synchronizationContextValue.Post(ItemChangedCallback, callbackState);
        }
        else
        {
            ItemChangedCallback(callbackState);
        }
    }

    private static OpcException CreateOpcException(int errorCode)
    {
        return new OpcException(global::Module1.GetEngineErrorString(errorCode), errorCode);
    }

    /// <summary>
    /// The batch members' check: the array and each of its elements must be non-null, and a null
    /// element is named by its index, as in SubscribeMultipleItems.
    /// </summary>
    private static void CheckArgumentsArray(object[] argumentsArray)
    {
        if (object.Equals(argumentsArray, null))
        {
            throw new ArgumentNullException("argumentsArray");
        }
        for (int i = 0; i < argumentsArray.Length; i = i + 1)
        {
            if (object.Equals(argumentsArray[i], null))
            {
                throw new ArgumentNullException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "argumentsArray[{0}]", i));
            }
        }
    }

    #endregion
    #region Reading and writing

    /// <summary>
    /// Reads a single OPC item and returns its value, quality and timestamp.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server to read from.</param>
    /// <param name="itemDescriptor">The item, with the data type that the value is to be converted to.</param>
    /// <returns>The read value (in a <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/>).</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The server or the conversion failed.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public DAVtq ReadItem(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
    {
        DAItemArguments[] batchArguments = new DAItemArguments[] { new DAItemArguments(serverDescriptor, itemDescriptor) };
        DAVtqResult result = ReadMultipleItems(batchArguments)[0];
        result.ThrowIfFailed();
        return result.Vtq;
    }

    /// <summary>
    /// Reads a single OPC item and returns its value only (without quality and timestamp); null when
    /// the quality carries no value.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server to read from.</param>
    /// <param name="itemDescriptor">The item, with the data type that the value is to be converted to.</param>
    /// <returns>The read value.</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The server or the conversion failed.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public object ReadItemValue(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
    {
        DAItemArguments[] batchArguments = new DAItemArguments[] { new DAItemArguments(serverDescriptor, itemDescriptor) };
        ValueResult result = ReadMultipleItemValues(batchArguments)[0];
        result.ThrowIfFailed();
        return result.Value;
    }

    /// <summary>
    /// Reads multiple OPC items and returns their values, qualities and timestamps.
    /// </summary>
    /// <param name="argumentsArray">The items to be read, each with its server and state.</param>
    /// <returns>An array of <see cref="DAVtqResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array; a failed item holds its exception.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe DAVtqResult[] ReadMultipleItems(DAItemArguments[] argumentsArray)
    {
        CheckArgumentsArray(argumentsArray);
        DAVtqResult[] returnValue = new DAVtqResult[argumentsArray.Length];
        for (int i = 0; i < argumentsArray.Length; i = i + 1)
        {
            DAItemArguments arguments = argumentsArray[i];
            DAVtq vtq;
            int errorCode = global::Module1.ReadEngineItem(m_pInnerEngine, arguments.ServerDescriptor, arguments.ItemDescriptor, out vtq);
            returnValue[i] = (errorCode == 0) ? new DAVtqResult(arguments.State, vtq) : new DAVtqResult(arguments.State, CreateOpcException(errorCode));
        }
        return returnValue;
    }

    /// <summary>
    /// Reads multiple OPC items and returns their values only (without quality and timestamp).
    /// </summary>
    /// <param name="argumentsArray">The items to be read, each with its server and state.</param>
    /// <returns>An array of <see cref="ValueResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array; a failed item holds its exception.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public ValueResult[] ReadMultipleItemValues(DAItemArguments[] argumentsArray)
    {
        DAVtqResult[] vtqResults = ReadMultipleItems(argumentsArray);
        ValueResult[] returnValue = new ValueResult[vtqResults.Length];
        for (int i = 0; i < vtqResults.Length; i = i + 1)
        {
            DAVtqResult vtqResult = vtqResults[i];
            returnValue[i] = object.Equals(vtqResult.Exception, null)
                ? new ValueResult(vtqResult.State, vtqResult.Vtq.Value)
                : new ValueResult(vtqResult.State, vtqResult.Exception);
        }
        return returnValue;
    }

    /// <summary>
    /// Writes a value, timestamp and quality to a single OPC item. The server takes the value, in
    /// the item descriptor's requested data type when one is given (VarType.Empty: as it is).
    /// </summary>
    /// <param name="serverDescriptor">The OPC server to write to.</param>
    /// <param name="itemDescriptor">The item, with the data type that the value is to be converted to.</param>
    /// <param name="vtq">The <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/> to be written.</param>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The server refused the write, or the value did not convert.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe void WriteItem(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, DAVtq vtq)
    {
        if (object.Equals(serverDescriptor, null))
        {
            throw new ArgumentNullException("serverDescriptor");
        }
        if (object.Equals(itemDescriptor, null))
        {
            throw new ArgumentNullException("itemDescriptor");
        }
        if (object.Equals(vtq, null))
        {
            throw new ArgumentNullException("vtq");
        }
        int errorCode = global::Module1.WriteEngineItem(m_pInnerEngine, serverDescriptor, itemDescriptor, vtq);
        if (errorCode != 0)
        {
            throw CreateOpcException(errorCode);
        }
    }

    /// <summary>
    /// Writes a value to a single OPC item.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server to write to.</param>
    /// <param name="itemDescriptor">The item, with the data type that the value is to be converted to.</param>
    /// <param name="value">The value to be written.</param>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The server refused the write, or the value did not convert.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItemValue(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, object value)
    {
        WriteItem(serverDescriptor, itemDescriptor, new DAVtq(value));
    }

    #endregion
    #region Properties and browsing

    /// <summary>
    /// Retrieves the value of an item property (attribute).
    /// </summary>
    /// <param name="serverDescriptor">The OPC server.</param>
    /// <param name="itemId">The ID of the item.</param>
    /// <param name="propertyId">The property to be retrieved.</param>
    /// <returns>The property value.</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The item or the property is unknown to the server.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public object GetPropertyValue(ServerDescriptor serverDescriptor, string itemId, DAPropertyId propertyId)
    {
        ValueResult result = GetMultiplePropertyValues(serverDescriptor, itemId, new DAPropertyId[] { propertyId })[0];
        result.ThrowIfFailed();
        return result.Value;
    }

    /// <summary>
    /// Retrieves multiple item properties (attributes) in one call.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server.</param>
    /// <param name="itemId">The ID of the item.</param>
    /// <param name="propertyIdArray">The properties to be retrieved.</param>
    /// <returns>An array of <see cref="ValueResult"/> objects. The items in the array
    /// have a one-to-one correspondence with <paramref name="propertyIdArray"/>.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe ValueResult[] GetMultiplePropertyValues(ServerDescriptor serverDescriptor, string itemId, DAPropertyId[] propertyIdArray)
    {
        CheckItem(serverDescriptor, itemId);
        if (object.Equals(propertyIdArray, null))
        {
            throw new ArgumentNullException("propertyIdArray");
        }
        ValueResult[] returnValue = new ValueResult[propertyIdArray.Length];
        for (int i = 0; i < propertyIdArray.Length; i = i + 1)
        {
            object value;
            int errorCode = global::Module1.GetEnginePropertyValue(m_pInnerEngine, serverDescriptor, itemId, propertyIdArray[i], out value);
            returnValue[i] = (errorCode == 0) ? new ValueResult(null, value) : new ValueResult(null, CreateOpcException(errorCode));
        }
        return returnValue;
    }

    /// <summary>
    /// Returns the branches and/or leaves under an item of an OPC DA server, by their names.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server.</param>
    /// <param name="parentItemId">The item whose branches or leaves are requested; <c>null</c> or an
    /// empty string browses the root of the item tree.</param>
    /// <param name="nodeFilter">What to browse for.</param>
    /// <returns>A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects by
    /// element name.</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The parent is unknown to the server.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe Dictionary<string, DANodeElement> BrowseNodes(ServerDescriptor serverDescriptor, string parentItemId, DANodeFilter nodeFilter)
    {
        if (object.Equals(serverDescriptor, null))
        {
            throw new ArgumentNullException("serverDescriptor");
        }
        if (object.Equals(nodeFilter, null))
        {
            throw new ArgumentNullException("nodeFilter");
        }
        List<DANodeElement> nodes;
        ThrowIfFailed(global::Module1.BrowseEngineNodes(m_pInnerEngine, serverDescriptor, parentItemId, nodeFilter, out nodes));
        var returnValue = new Dictionary<string, DANodeElement>();
        foreach (DANodeElement node in nodes)
        {
            returnValue.Add(node.Name, node);
        }
        return returnValue;
    }

    /// <summary>
    /// Returns the access paths of an item.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server.</param>
    /// <param name="itemId">The ID of the item.</param>
    /// <returns>The access paths of the item.</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The item is unknown to the server.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe string[] BrowseAccessPaths(ServerDescriptor serverDescriptor, string itemId)
    {
        CheckItem(serverDescriptor, itemId);
        string[] returnValue;
        ThrowIfFailed(global::Module1.BrowseEngineAccessPaths(m_pInnerEngine, serverDescriptor, itemId, out returnValue));
        return returnValue;
    }

    /// <summary>
    /// Retrieves all properties of an item.
    /// </summary>
    /// <param name="serverDescriptor">The OPC server.</param>
    /// <param name="itemId">The ID of the item.</param>
    /// <returns>The <see cref="DAPropertyElement"/> objects of the item, by property ID.</returns>
    /// <exception cref="T:BriviNex.EasyOpc.OpcException">The item is unknown to the server.</exception>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe Dictionary<DAPropertyId, DAPropertyElement> BrowseProperties(ServerDescriptor serverDescriptor, string itemId)
    {
        CheckItem(serverDescriptor, itemId);
        List<DAPropertyElement> properties;
        ThrowIfFailed(global::Module1.BrowseEngineProperties(m_pInnerEngine, serverDescriptor, itemId, out properties));
        var returnValue = new Dictionary<DAPropertyId, DAPropertyElement>();
        foreach (DAPropertyElement property in properties)
        {
            returnValue.Add(property.PropertyId, property);
        }
        return returnValue;
    }

    private static void CheckItem(ServerDescriptor serverDescriptor, string itemId)
    {
        if (object.Equals(serverDescriptor, null))
        {
            throw new ArgumentNullException("serverDescriptor");
        }
        if (object.Equals(itemId, null))
        {
            throw new ArgumentNullException("itemId");
        }
    }

    private static void ThrowIfFailed(int errorCode)
    {
        if (errorCode != 0)
        {
            throw CreateOpcException(errorCode);
        }
    }

    #endregion
    #region Subscriptions

    /// <summary>
    /// Subscribes one item and gives its handle. The client is activated first, so that its worker
    /// raises ItemChanged for the item's updates; a failure of the server (an unknown item or server)
    /// arrives there too, as the event's exception.
    /// </summary>
    private unsafe HandleResult SubscribeItem(DAItemGroupArguments arguments)
    {
        AssureActivation();
        int handle = global::Module1.SubscribeEngineItem(m_pInnerEngine, m_pSubscribedItems, m_pEventQueue, arguments);
        return new HandleResult(arguments.State, handle);
    }

    /// <summary>
    /// Changes the group parameters (update rate, deadband) of subscribed items.
    /// </summary>
    /// <param name="argumentsArray">The handles of the items, each with its new group parameters.</param>
    /// <returns>An array of <see cref="OperationResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array; a handle that is not one of this
    /// client's subscribed items fails.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe OperationResult[] ChangeMultipleItemSubscriptions(DAHandleGroupArguments[] argumentsArray)
    {
        CheckArgumentsArray(argumentsArray);
        OperationResult[] returnValue = new OperationResult[argumentsArray.Length];
        for (int i = 0; i < argumentsArray.Length; i = i + 1)
        {
            DAHandleGroupArguments arguments = argumentsArray[i];
            int errorCode = global::Module1.ChangeEngineItemSubscription(m_pSubscribedItems, arguments.Handle, arguments.GroupParameters);
            returnValue[i] = (errorCode == 0) ? new OperationResult(arguments.State) : new OperationResult(arguments.State, CreateOpcException(errorCode));
        }
        return returnValue;
    }

    /// <summary>
    /// Unsubscribes items; no ItemChanged event for them follows.
    /// </summary>
    /// <param name="argumentsArray">The handles of the items.</param>
    /// <returns>An array of <see cref="OperationResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array; a handle that is not one of this
    /// client's subscribed items fails.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe OperationResult[] UnsubscribeMultipleItems(HandleArguments[] argumentsArray)
    {
        CheckArgumentsArray(argumentsArray);
        OperationResult[] returnValue = new OperationResult[argumentsArray.Length];
        for (int i = 0; i < argumentsArray.Length; i = i + 1)
        {
            HandleArguments arguments = argumentsArray[i];
            int errorCode = global::Module1.UnsubscribeEngineItem(m_pSubscribedItems, arguments.Handle);
            returnValue[i] = (errorCode == 0) ? new OperationResult(arguments.State) : new OperationResult(arguments.State, CreateOpcException(errorCode));
        }
        return returnValue;
    }

    /// <summary>
    /// Unsubscribes all items that this client has subscribed.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public unsafe void UnsubscribeAllItems()
    {
        UnsubscribeMultipleItems(global::Module1.GetSubscribedHandles(m_pSubscribedItems));
    }

    #endregion
}
}
