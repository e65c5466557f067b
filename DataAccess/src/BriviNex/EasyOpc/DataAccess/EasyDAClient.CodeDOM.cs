using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Resources;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Permissions;
using BriviNex.EasyOpc;

namespace BriviNex.EasyOpc.DataAccess
{
/// <summary>
/// A component that allows accessing items from OPC DA (Data Access) servers.
/// </summary>
/// <threadsafety static="true" instance="false"/>
[TypeConverter(typeof(ExpandableObjectConverter))]
[SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
public partial class EasyDAClient : Component
{
    /// <summary>
    /// Initializes a new instance of the <see cref="T:EasyDAClient"/> class.
    /// </summary>
    /// <param name="container">
    /// An <see cref="T:System.ComponentModel.IContainer"/> to which the new instance of the component will be added.
    /// </param>
    public EasyDAClient(IContainer container)
    {
        // Tracks whether construction completed, so the finally block can tell a normal exit from
        // an exception.
        var finished = false;
        try
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // The component is added to the container before Construct runs. If Construct throws,
            // the finally block still has to remove it again.
            container.Add(this);
            Construct();
            finished = true;
        }
        finally
        {
            // Construction failed. base.Dispose is called instead of this.Dispose so that Destruct
            // never runs on a half-built instance, while the component is still released and taken
            // out of its container.
            if (!finished)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:EasyDAClient"/> class.
    /// </summary>
    public EasyDAClient() 
    {
        // Same completion guard as the container constructor, but no container registration needs
        // undoing.
        var finished = false;
        try
        {
            Construct();
            finished = true;
        }
        finally
        {
            // Construct threw, so only the base component is disposed. The override would call
            // Destruct on state that was never fully set up.
            if (!finished)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Releases the resources used by the component.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        // Only an explicit dispose tears down the client through Destruct. The finalizer path goes
        // straight to the base class.
        if (disposing)
        {
            try
            {
                // Destruct runs before the base disposal, while the instance still counts as live.
                Destruct();
            }
            finally
            {
                // Runs even when Destruct throws, so the base component is always released and
                // removed from its container.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }

    #region Private fields

    private Container components;

    private ResourceManager stringManager;

    #endregion
    #region Things related to engine

    /// <summary>
    /// Gets the engine parameters.
    /// </summary>
    /// <value>The <see cref="T:EasyDAEngineParameters"/> instance.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public unsafe static EasyDAEngineParameters EngineParameters
    {
        get
        {
            // Throws through AfxThrowInvalidArgException when no module is loaded or it has no
            // engine. Reading this property therefore needs the native module to be present.
            var engine = FindEngine();
            // The wrapper is built from the address of the engine's own parameter block. It is
            // requested again on every get.
            return global::Module1.CreateEngineParameters(&engine->EngineParameters);
        }
    }

    /// <summary>
    /// Gets the machine parameters.
    /// </summary>
    /// <value>The <see cref="DAMachineParameters"/> instance.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public unsafe static DAMachineParameters MachineParameters
    {
        get
        {
            // Same engine lookup and failure behaviour as EngineParameters.
            var engine = FindEngine();
            return global::Module1.CreateMachineParameters(&engine->MachineParameters);
        }
    }

    /// <summary>
    /// Gets the client parameters.
    /// </summary>
    /// <value>The <see cref="T:EasyDAClientParameters"/> instance.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public unsafe static EasyDAClientParameters ClientParameters
    {
        get
        {
            // Same engine lookup and failure behaviour as EngineParameters.
            var engine = FindEngine();
            return global::Module1.CreateClientParameters(&engine->ClientParameters);
        }
    }

    /// <summary>
    /// Gets the topic parameters.
    /// </summary>
    /// <value>The <see cref="T:EasyDATopicParameters"/> instance.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]

    public unsafe static EasyDATopicParameters TopicParameters
    {
        get
        {
            // Same engine lookup and failure behaviour as EngineParameters.
            var engine = FindEngine();
            return global::Module1.CreateTopicParameters(&engine->TopicParameters);
        }
    }

    private unsafe CDAInnerEngine* m_pInnerEngine;
    private uint m_IsolationCookie;
    #endregion
    #region Things related to ItemChanged event


    /// <summary>
    /// Backing delegate for ItemChanged. It is replaced as a whole on add and remove, never changed
    /// in place.
    /// </summary>
    private EventHandler<EasyDAItemChangedEventArgs> itemChangedHandler;
    private bool activeValue;
    /// <summary>
    /// True while the worker loop in process should keep calling execute. Cleared by finish and set
    /// back by cleanup.
    /// </summary>
    private bool runningValue;
    /// <summary>
    /// 1 once a worker thread has been started, 0 otherwise. It is only swapped through
    /// Interlocked.Exchange in start and stop, so two callers cannot both start or both stop the
    /// thread.
    /// </summary>
    private int startedValue;
    private Thread threadValue;
    private unsafe CEventQueue* m_pEventQueue;
    private SynchronizationContext synchronizationContextValue;
    /// <summary>
    /// Gets or sets the synchronization context on which the event will raised.
    /// </summary>
    public SynchronizationContext SynchronizationContext
    {
        get
        {
            // The worker thread takes this value once, when it begins. Changing the property
            // afterwards does not affect a thread that is already running.
            return synchronizationContextValue;
        }
        set
        {
            // Null is accepted and is installed as-is on the worker thread.
            synchronizationContextValue = value;
        }
    }

    /// <summary>A nested class used in passing state to the callback method.</summary>
    private class CallbackState
    {
        public EasyDAClient client;
        public EasyDAItemChangedEventArgs itemChangedEventArgs;
    }

    #region Event raising pattern

    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
    public event EventHandler<EasyDAItemChangedEventArgs> ItemChanged
    {
        // Synchronized locks on this instance, so concurrent add and remove calls cannot lose a
        // subscriber in the read-combine-write of the delegate field.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            itemChangedHandler = (EventHandler<EasyDAItemChangedEventArgs>)System.Delegate.Combine(itemChangedHandler, value);
        }
        // Takes the same instance lock as add, for the same reason.
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            itemChangedHandler = (EventHandler<EasyDAItemChangedEventArgs>)System.Delegate.Remove(itemChangedHandler, value);
        }
    }

    protected void raise_ItemChanged(object value0, EasyDAItemChangedEventArgs value1)
    {
        // The handler field is copied to a local once. A remove on another thread between the null
        // check and the call then cannot make the invoke run on null.
        EventHandler<EasyDAItemChangedEventArgs> eventHandler = null;
        eventHandler = this.itemChangedHandler;
        // With no subscribers nothing is raised, and the event arguments are discarded.
        if ((object)eventHandler != null)
        {
            eventHandler.Invoke(value0, value1);
        }
    }
    #endregion

    /// <summary>
    /// Static and taking a plain object, so it matches a callback that posts state through a
    /// synchronization context. The client travels inside the state instead of as this.
    /// </summary>
    private static void ItemChangedCallback(object state)
    {
        CallbackState callbackState = null;
        // Null state or a state of the wrong type is reported through AfxThrowInvalidArgException
        // and is not silently ignored.
        if (System.Object.Equals(state, null))
        {
            global::Module1.AfxThrowInvalidArgException();
        }
        callbackState = state as CallbackState;
        if (System.Object.Equals(callbackState, null))
        {
            global::Module1.AfxThrowInvalidArgException();
        }
        // The client itself is passed as the event sender, and the event runs on whatever thread
        // this callback was dispatched to.
        callbackState.client.raise_ItemChanged(callbackState.client, callbackState.itemChangedEventArgs);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool AssureActivation()
    {
        bool returnValue;
        // An already active client returns true without calling Activate again, so repeated calls
        // are cheap and do not re-activate.
        if (activeValue)
        {
            returnValue = true;
        }
        else
        {
            returnValue = Activate();
        }
        return returnValue;
    }


    /// <summary>
    /// Resets after a stop. running goes back to true and started to 0, so the next start launches
    /// a fresh thread whose loop runs at once.
    /// </summary>
    private void cleanup()
    {
        // Must be true before the next thread starts. Otherwise process would exit its loop
        // immediately.
        runningValue = true;
        startedValue = 0;
    }


    private void finish()
    {
        // Only clears the flag. The worker leaves its loop after the execute call in progress
        // returns, not at once.
        runningValue = false;
    }

    private void FinishEvents()
    {
        finish();
    }

    /// <summary>
    /// Returns the inner engine of the loaded native module. It throws rather than returning null
    /// when the module or its abstract engine is missing.
    /// </summary>
    private static unsafe CDAInnerEngine* FindEngine()
    {
        global::CEDAAbstractEngine* abstractEngine;
        // A missing global module is treated as invalid state and reported by the throw below.
        if (global::Module1.gpEDAAbstractModule == null)
        {
            global::Module1.AfxThrowInvalidArgException();
        }
        abstractEngine = global::Module1.GetAbstractEngine(global::Module1.gpEDAAbstractModule);
        // An existing module without an abstract engine is reported the same way as a missing
        // module.
        if (abstractEngine == null)
        {
            global::Module1.AfxThrowInvalidArgException();
        }
        return global::Module1.GetInnerEngine(abstractEngine);
    }


    /// <summary>
    /// Requires an active client and throws otherwise. It asks the event loop to finish, then marks
    /// the client inactive, in that order.
    /// </summary>
    private void Passivate()
    {
        // Passivating an inactive client is reported as an error, not ignored.
        if (!activeValue)
        {
            global::Module1.AfxThrowInvalidArgException();
        }
        // Only asks the worker loop to end. It does not join the thread.
        FinishEvents();
        activeValue = false;
    }

    private void process()
    {
        // Installed on the worker thread before the first execute, so code run by execute sees the
        // chosen context as current.
        SynchronizationContext.SetSynchronizationContext(synchronizationContextValue);
        // Re-read on every pass. finish on another thread ends the loop after the current execute
        // returns.
        while (runningValue)
        {
            execute();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool start()
    {
        bool returnValue;
        ThreadStart threadStart = null;
        // Only the caller that swaps 0 to 1 creates the thread. A concurrent or repeated call
        // finds 1 and returns without starting a second thread.
        if (Interlocked.Exchange(ref startedValue, 1) != 0)
        {
            // Already started counts as success.
            returnValue = true;
        }
        else
        {
            // The thread is created after the flag is set, so a racing caller already sees the
            // started state.
            threadStart = new ThreadStart(process);
            threadValue = new Thread(threadStart);
            threadValue.Start();
            returnValue = true;
        }
        return returnValue;
    }

    private void stop()
    {
        // Only the caller that swaps 1 to 0 performs the shutdown. A second or concurrent stop
        // returns at once.
        if (Interlocked.Exchange(ref startedValue, 0) == 0)
        {
            return;
        }
        // Order matters here. The loop flag is cleared first, then the thread is joined, then the
        // fields are reset. Joining before finish would wait for a loop that never ends.
        finish();
        // Blocks until the worker's current execute returns. stop must not run on the worker
        // thread itself, because Join on the current thread does not return.
        wait();
        threadValue = null;
        // Restores running to true only after the old thread has ended, so that thread never sees
        // it set again.
        cleanup();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool StartEvents()
    {
        // Starting twice through this method is reported as invalid. The atomic exchange in start
        // remains the real guard against two threads.
        if (startedValue != 0)
        {
            // Thrown when events are already started.
            global::Module1.AfxThrowInvalidArgException();
        }
        return start();
    }


    private void wait()
    {
        // Blocks the caller until the worker thread exits.
        threadValue.Join();
    }
    #endregion
    #region Things related to operation modes

    /// <summary>
    /// Native mode object owned by this client.
    /// </summary>
    private unsafe CEDAMode* m_pInnerMode;

    private EasyDAClientMode clientModeValue;
    /// <summary>
    /// Gets the client mode.
    /// </summary>
    /// <value>The <see cref="EasyOpc.DataAccess.EasyDAClientMode"/> to be used.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public EasyDAClientMode ClientMode
    {
        get
        {
            return clientModeValue;
        }
    }

    private EasyDAClientHoldPeriods holdPeriodsValue;
    /// <summary>
    /// Gets the mode of hold for device.
    /// </summary>
    /// <value>The <see cref="EasyOpc.DataAccess.EasyDAClientHoldPeriods"/> describing the mode to be used.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]

    public EasyDAClientHoldPeriods HoldPeriods
    {
        get
        {
            return holdPeriodsValue;
        }
    }

    private EasyDAClientUpdateRates updateRatesValue;
    /// <summary>
    /// Gets the mode of requested updatees.
    /// </summary>
    /// <value>The <see cref="EasyOpc.DataAccess.EasyDAClientUpdateRates"/> to be used.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]

    public EasyDAClientUpdateRates UpdateRates
    {
        get
        {
            return updateRatesValue;
        }
    }

    private EasyDAClientTimeouts timeoutsValue;
    /// <summary>
    /// Gets the client-level timeouts for various operations.
    /// </summary>
    /// <value>The <see cref="EasyOpc.DataAccess.EasyDAClientTimeouts"/> instance.
    /// </value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public EasyDAClientTimeouts Timeouts
    {
        get
        {
            return timeoutsValue;
        }
    }
    #endregion
    #region Methods for synchronous read (reading items)

    /// <overloads>
    /// Reads a single OPC item and return its value, quality and timestamp.
    /// </overloads>
    /// <summary>
    /// Reads a single OPC item and return its value, quality and timestamp.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be read.
    /// </param>
    /// <returns>
    /// The read value (in a <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/>).
    /// </returns>
    /// <remarks>
    /// <para>
    /// This method does not work for "web" servers, i.e. servers only implementing <c>IOPCServerWeb</c> interface.
    /// To read values from these servers, use <see cref="ReadItem(ServerDescriptor, DAItemDescriptor)"/>
    /// </para>
    /// <para>
    /// This method internally interacts with the server as needed.
    /// If it is too expensive to use it e.g. when reading items periodically,
    /// there are far better ways how to access items,
    /// namely, the subscription mechanism.
    /// It is even possible to combine reading and subscriptions and thus get the best of both worlds.
    /// </para>
    /// </remarks>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public DAVtq ReadItem(string machineName, string serverClass, string itemId)
    {
        // VarType.Empty requests no particular type, so no conversion is asked for.
        VarType dataType = VarType.Empty;
        return ReadItem(machineName, serverClass, itemId, dataType);
    }

    /// <overloads>
    /// Reads a single OPC item and return its value, quality and timestamp.
    /// </overloads>
    /// <summary>
    /// Reads a single OPC item and return its value, quality and timestamp.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be read.
    /// </param>
    /// <param name="dataType">
    /// The data type to which the value shall conform.
    /// When the actual value read from the server does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    /// <returns>
    /// The read value (in a <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/>).
    /// </returns>
    /// <remarks>
    /// <note type="caution">
    /// Specifying a data type for this method has proven useful for overcoming bugs in custom OPC DA server
    /// implementations. The official OPC DA Automation Specification 2.05A says: "... If there is a problem reading
    /// the value, the VarType and Client will be empty, and the Quality will be set to indicate the error." This would mean
    /// an exception should be thrown when trying to read such item. However, some servers return a good-quality item anyway.
    /// </note>
    /// <para>
    /// This method does not work for "web" servers, i.e. servers only implementing <c>IOPCServerWeb</c> interface.
    /// To read values from these servers, use <see cref="ReadItem(ServerDescriptor, DAItemDescriptor)"/>
    /// </para>
    /// <para>
    /// This method internally interacts with the server as needed.
    /// If it is too expensive to use it e.g. when reading items periodically,
    /// there are far better ways how to access items,
    /// namely, the subscription mechanism.
    /// It is even possible to combine reading and subscriptions and thus get the best of both worlds.
    /// </para>
    /// </remarks>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public DAVtq ReadItem(string machineName, string serverClass, string itemId, VarType dataType)
    {
        // Wraps the loose arguments into descriptors and delegates to the descriptor-based
        // overload, which does the actual read.
        return ReadItem(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId, dataType));
    }

    /// <overloads>
    /// Reads a single OPC item and return its value only (without quality and timestamp).
    /// </overloads>
    /// <summary>
    /// Reads a single OPC item and return its value only (without quality and timestamp).
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be read.
    /// </param>
    /// <returns>
    /// The read value.
    /// </returns>
    /// <remarks>
    /// <para>
    /// This method does not work for "web" servers, i.e. servers only implementing <c>IOPCServerWeb</c> interface.
    /// To read values from these servers, use <see cref="ReadItem(ServerDescriptor, DAItemDescriptor)"/>
    /// </para>
    /// <para>
    /// This method internally interacts with the server as needed.
    /// If it is too expensive to use it e.g. when reading items periodically,
    /// there are far better ways how to access items,
    /// namely, the subscription mechanism.
    /// It is even possible to combine reading and subscriptions and thus get the best of both worlds.
    /// </para>
    /// </remarks>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public object ReadItemValue(string machineName, string serverClass, string itemId)
    {
        // VarType.Empty requests no particular type for the returned value.
        VarType dataType = VarType.Empty;
        return ReadItemValue(machineName, serverClass, itemId, dataType);
    }

    /// <overloads>
    /// Reads a single OPC item and return its value only (without quality and timestamp).
    /// </overloads>
    /// <summary>
    /// Reads a single OPC item and return its value only (without quality and timestamp).
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be read.
    /// </param>
    /// <param name="dataType">
    /// The data type to which the value shall conform.
    /// When the actual value read from the server does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    /// <returns>
    /// The read value.
    /// </returns>
    /// <remarks>
    /// <note type="caution">
    /// Specifying a data type for this method has proven useful for overcoming bugs in custom OPC DA server
    /// implementations. The official OPC DA Automation Specification 2.05A says: "... If there is a problem reading
    /// the value, the VarType and Client will be empty, and the Quality will be set to indicate the error." This would mean
    /// an exception should be thrown when trying to read such item. However, some servers return a good-quality item anyway.
    /// </note>
    /// <para>
    /// This method does not work for "web" servers, i.e. servers only implementing <c>IOPCServerWeb</c> interface.
    /// To read values from these servers, use <see cref="ReadItem(ServerDescriptor, DAItemDescriptor)"/>
    /// </para>
    /// <para>
    /// This method internally interacts with the server as needed.
    /// If it is too expensive to use it e.g. when reading items periodically,
    /// there are far better ways how to access items,
    /// namely, the subscription mechanism.
    /// It is even possible to combine reading and subscriptions and thus get the best of both worlds.
    /// </para>
    /// </remarks>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public object ReadItemValue(string machineName, string serverClass, string itemId, VarType dataType)
    {
        // Delegates to the descriptor-based overload, which performs the read.
        return ReadItemValue(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId, dataType));
    }

    /// <overloads>
    /// Reads multiple OPC items and returns their values, qualities and timestamps.
    /// </overloads>
    /// <summary>
    /// Reads multiple OPC items and returns their values, qualities and timestamps.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The server description.
    /// </param>
    /// <param name="itemDescriptorArray">
    /// An array of <see cref="DAItemDescriptor"/> objects for the items to be read.
    /// </param>
    /// <returns>An array of <see cref="DAVtqResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public DAVtqResult[] ReadMultipleItems(ServerDescriptor serverDescriptor, DAItemDescriptor[] itemDescriptorArray)
    {
        int i;
        DAItemArguments[] batchArguments = null;
        // Checked here because the same descriptor is copied into every batch entry below.
        if (object.Equals(serverDescriptor, null))
        {
            throw new ArgumentNullException("serverDescriptor");
        }
        if (object.Equals(itemDescriptorArray, null))
        {
            throw new ArgumentNullException("itemDescriptorArray");
        }
        // An empty array gives an empty batch, and the batch overload gets to decide what zero
        // items returns.
        int stateVariable = itemDescriptorArray.Length;
        batchArguments = new DAItemArguments[stateVariable];
        for (i = 0; i < stateVariable; i = i + 1)
        {
            // Every item is paired with the same server. Result i corresponds to item i. Null
            // elements are not checked here and are passed on as they are.
            batchArguments[i] = new DAItemArguments(serverDescriptor, itemDescriptorArray[i]);
        }
        // Results keep the input order, one per entry.
        return ReadMultipleItems(batchArguments);
    }

    /// <overloads>
    /// Reads multiple OPC items and returns their values only (without quality and timestamp).
    /// </overloads>
    /// <summary>
    /// Reads multiple OPC items and returns their values only (without quality and timestamp).
    /// </summary>
    /// <param name="serverDescriptor">
    /// The server description.
    /// </param>
    /// <param name="itemDescriptorArray">
    /// An array of <see cref="DAItemDescriptor"/> objects for the items to be read.
    /// </param>
    /// <returns>An array of <see cref="ValueResult"/> objects. The items in the array
    /// have a one-to-one correspondence with the input array.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public ValueResult[] ReadMultipleItemValues(ServerDescriptor serverDescriptor, DAItemDescriptor[] itemDescriptorArray)
    {
        int i;
        DAItemArguments[] batchArguments = null;
        // Checked here because the same descriptor is shared by every batch entry.
        if (object.Equals(serverDescriptor, null))
        {
            throw new ArgumentNullException("serverDescriptor");
        }
        if (object.Equals(itemDescriptorArray, null))
        {
            throw new ArgumentNullException("itemDescriptorArray");
        }

        // An empty input array gives an empty batch.
        int stateVariable = itemDescriptorArray.Length;
        batchArguments = new DAItemArguments[stateVariable];
        for (i = 0; i < stateVariable; i = i + 1)
        {
            // Same pairing as in ReadMultipleItems: one server, with result i matching item i.
            batchArguments[i] = new DAItemArguments(serverDescriptor, itemDescriptorArray[i]);
        }
        return ReadMultipleItemValues(batchArguments);
    }
    #endregion
    #region Methods for retrieving individual item properties

    /// <overloads>
    /// Retrieve specified item property (attribute) value.
    /// </overloads>
    /// <summary>
    /// Retrieve specified item property (attribute) value.
    /// </summary>
    /// <param name="machineName">
    /// The name of the computer where the OPC server resides.
    /// When the server resides on the local computer, <c>null</c> is used.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or a CLSID of the server.
    /// When using CLSID, the curly brackets are mandatory.
    /// </param>
    /// <param name="itemId">
    /// A string with the fully defined item ID of the item.
    /// </param>
    /// <param name="propertyId">
    /// An object of the <see cref="EasyOpc.DataAccess.DAPropertyId"/> class
    /// specifying the number and the vendor of the property to be retrieved.
    /// </param>
    /// <returns>
    /// The specified property value.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public object GetPropertyValue(string machineName, string serverClass, string itemId, DAPropertyId propertyId)
    {
        return GetPropertyValue(new ServerDescriptor(machineName, serverClass), itemId, propertyId);
    }

    /// <summary>
    /// Retrieve multiple item properties (attributes) in one call.
    /// </summary>
    /// <param name="machineName">
    /// The name of the computer where the OPC server resides.
    /// When the server resides on the local computer, <c>null</c> is used.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or a CLSID of the server.
    /// When using CLSID, the curly brackets are mandatory.
    /// </param>
    /// <param name="itemId">
    /// The ID of the item.
    /// </param>
    /// <param name="propertyIdArray">
    /// An array of <see cref="EasyOpc.DataAccess.DAPropertyId"/>
    /// objects specifying the numbers and vendors of the properties to be retrieved.
    /// </param>
    /// <returns>An array of <see cref="ValueResult"/> objects. The items in the array
    /// have a one-to-one correspondence with <paramref name="propertyIdArray"/>.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public ValueResult[] GetMultiplePropertyValues(string machineName, string serverClass, string itemId, DAPropertyId[] propertyIdArray)
    {
        return GetMultiplePropertyValues(new ServerDescriptor(machineName, serverClass), itemId, propertyIdArray);
    }
    #endregion
    #region Methods for synchronous write

    /// <overloads>
    /// Writes a single value to a single OPC item.
    /// </overloads>
    /// <summary>
    /// Writes a single value to a single OPC item.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="value">
    /// The value to be written.
    /// </param>
    /// <param name="timestamp">The timestamp to be written.</param>
    /// <param name="quality">The quality field to be written.</param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItem(string machineName, string serverClass, string itemId, object value, System.DateTime timestamp, DAQuality quality)
    {
        // VarType.Empty writes the value without asking for a type conversion.
        VarType dataType = VarType.Empty;
        // The value, timestamp and quality are packed into one DAVtq, and the write goes through
        // the vtq overload.
        WriteItem(machineName, serverClass, itemId, new DAVtq(value, timestamp, quality), dataType);
    }

    /// <overloads>
    /// Writes a single value to a single OPC item.
    /// </overloads>
    /// <summary>
    /// Writes a single value to a single OPC item and specifies a data type.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="value">
    /// The value to be written.
    /// </param>
    /// <param name="timestamp">The timestamp to be written.</param>
    /// <param name="quality">The quality field to be written.</param>
    /// <param name="dataType">
    /// The data type to which the value shall conform when written.
    /// When the specified value does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItem(string machineName, string serverClass, string itemId, object value, System.DateTime timestamp, DAQuality quality, VarType dataType)
    {
        WriteItem(machineName, serverClass, itemId, new DAVtq(value, timestamp, quality), dataType);
    }

    /// <summary>
    /// Writes a single value to a single OPC item.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="vtq">The <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/>
    /// containing the value, timestamp, and quality to be written.</param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItem(string machineName, string serverClass, string itemId, DAVtq vtq)
    {
        // VarType.Empty writes the vtq without asking for a type conversion.
        VarType dataType = VarType.Empty;
        WriteItem(machineName, serverClass, itemId, vtq, dataType);
    }

    /// <summary>
    /// Writes a single value to a single OPC item.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="vtq">The <see cref="T:BriviNex.EasyOpc.DataAccess.DAVtq"/>
    /// containing the value to be written.</param>
    /// <param name="dataType">
    /// The data type to which the value shall conform when written.
    /// When the specified value does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItem(string machineName, string serverClass, string itemId, DAVtq vtq, VarType dataType)
    {
        // Builds descriptors from the loose arguments and delegates to the descriptor-based write.
        WriteItem(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId, dataType), vtq);
    }

    /// <summary>
    /// Writes a single value to a single OPC item.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="value">
    /// The value to be written.
    /// </param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItemValue(string machineName, string serverClass, string itemId, object value)
    {
        // VarType.Empty writes the value without asking for a type conversion.
        VarType dataType = VarType.Empty;
        WriteItemValue(machineName, serverClass, itemId, value, dataType);
    }

    /// <overloads>
    /// Writes a single value to a single OPC item and specifies a data type.
    /// </overloads>
    /// <summary>
    /// Writes a single value to a single OPC item and specifies a data type.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be written.
    /// </param>
    /// <param name="value">
    /// The value to be written.
    /// </param>
    /// <param name="dataType">
    /// The data type to which the value shall conform when written.
    /// When the specified value does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void WriteItemValue(string machineName, string serverClass, string itemId, object value, VarType dataType)
    {
        WriteItemValue(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId, dataType), value);
    }
    #endregion
    #region Browsing-related methods

    /// <summary>
    /// Returns a collection containing branches of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(string machineName, string serverClass)
    {
        // An empty parent id browses from the root of the item tree.
        return BrowseBranches(machineName, serverClass, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(string machineName, string serverClass, string parentItemId)
    {
        // An empty name filter means all branch names are included.
        return BrowseBranches(machineName, serverClass, parentItemId, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(string machineName, string serverClass, string parentItemId, string elementNameFilter)
    {
        // An empty vendor filter means all vendor properties are included.
        return BrowseBranches(machineName, serverClass, parentItemId, elementNameFilter, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <param name="vendorFilter">
    /// A string containing an optional filter of vendor-specific properties that are returned along with each name. Leave this parameter as an empty string to include all properties.
    /// If a filter is used, only properties that match the filter are returned.
    /// Using the following strings on "vendorFilter" will cause specific properties to return. Every implementation of the server can have different values for these strings, OLE DB, and ODBC servers typically use these.
    /// OPCDATA_ITEMTYPE, OPCDATA_ACCESSRIGHTS<br/>
    /// ConnectString, Provider, Tag Table Name, Column Name, Data Type, Access Rights, Tag GUID, OPC_ITEM_ID
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(string machineName, string serverClass, string parentItemId, string elementNameFilter, string vendorFilter)
    {
        return BrowseBranches(new ServerDescriptor(machineName, serverClass), parentItemId, elementNameFilter, vendorFilter);
    }

    /// <summary>
    /// Returns a collection containing branches of the root of the OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(ServerDescriptor serverDescriptor)
    {
        // An empty parent id browses from the root of the item tree.
        return BrowseBranches(serverDescriptor, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(ServerDescriptor serverDescriptor, string parentItemId)
    {
        // An empty name filter includes every element.
        return BrowseBranches(serverDescriptor, parentItemId, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the root of the OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(ServerDescriptor serverDescriptor, string parentItemId, string elementNameFilter)
    {
        // An empty vendor filter includes every property.
        return BrowseBranches(serverDescriptor, parentItemId, elementNameFilter, "");
    }

    /// <summary>
    /// Returns a collection containing branches of the root of the OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <param name="vendorFilter">
    /// A string containing an optional filter of vendor-specific properties that are returned along with each name. Leave this parameter as an empty string to include all properties.
    /// If a filter is used, only properties that match the filter are returned.
    /// Using the following strings on "vendorFilter" will cause specific properties to return. Every implementation of the server can have different values for these strings, OLE DB, and ODBC servers typically use these.
    /// OPCDATA_ITEMTYPE, OPCDATA_ACCESSRIGHTS<br/>
    /// ConnectString, Provider, Tag Table Name, Column Name, Data Type, Access Rights, Tag GUID, OPC_ITEM_ID
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseBranches(ServerDescriptor serverDescriptor, string parentItemId, string elementNameFilter, string vendorFilter)
    {
        // Only the browse kind differs between BrowseBranches and BrowseLeaves. The rest of the
        // path is shared.
        return BrowseNodes(serverDescriptor, parentItemId, elementNameFilter, vendorFilter, DABrowseFilter.Branches);
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(string machineName, string serverClass)
    {
        // An empty parent id browses from the root of the item tree.
        return BrowseLeaves(machineName, serverClass, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(string machineName, string serverClass, string parentItemId)
    {
        // An empty name filter includes every leaf.
        return BrowseLeaves(machineName, serverClass, parentItemId, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(string machineName, string serverClass, string parentItemId, string elementNameFilter)
    {
        // An empty vendor filter includes every property.
        return BrowseLeaves(machineName, serverClass, parentItemId, elementNameFilter, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <param name="vendorFilter">
    /// A string containing an optional filter of vendor-specific properties that are returned along with each name. Leave this parameter as an empty string to include all properties.
    /// If a filter is used, only properties that match the filter are returned.
    /// Using the following strings on "vendorFilter" will cause specific properties to return. Every implementation of the server can have different values for these strings, OLE DB, and ODBC servers typically use these.
    /// OPCDATA_ITEMTYPE, OPCDATA_ACCESSRIGHTS<br/>
    /// ConnectString, Provider, Tag Table Name, Column Name, Data Type, Access Rights, Tag GUID, OPC_ITEM_ID
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(string machineName, string serverClass, string parentItemId, string elementNameFilter, string vendorFilter)
    {
        return BrowseLeaves(new ServerDescriptor(machineName, serverClass), parentItemId, elementNameFilter, vendorFilter);
    }

    /// <summary>
    /// Returns a collection containing leaves of the root of the OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(ServerDescriptor serverDescriptor)
    {
        // An empty parent id browses from the root.
        return BrowseLeaves(serverDescriptor, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(ServerDescriptor serverDescriptor, string parentItemId)
    {
        // An empty name filter includes every leaf.
        return BrowseLeaves(serverDescriptor, parentItemId, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(ServerDescriptor serverDescriptor, string parentItemId, string elementNameFilter)
    {
        // An empty vendor filter includes every property.
        return BrowseLeaves(serverDescriptor, parentItemId, elementNameFilter, "");
    }

    /// <summary>
    /// Returns a collection containing leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server whose item is being browsed.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="elementNameFilter">
    /// An item name filter. Leave this parameter as an empty string to include all element ID in the returned collection.
    /// If a filter is used, only element IDs that match the filter will be returned from this method. The string following must be included in the return element ID.
    /// </param>
    /// <param name="vendorFilter">
    /// A string containing an optional filter of vendor-specific properties that are returned along with each name.
    /// Leave this parameter as an empty string to include all properties.
    /// If a filter is used, only properties that match the filter are returned.
    /// Using the following strings on "vendorFilter" will cause specific properties to return. Every implementation of the server can have different values for these strings, OLE DB, and ODBC servers typically use these.
    /// OPCDATA_ITEMTYPE, OPCDATA_ACCESSRIGHTS<br/>
    /// ConnectString, Provider, Tag Table Name, Column Name, Data Type, Access Rights, Tag GUID, OPC_ITEM_ID
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseLeaves(ServerDescriptor serverDescriptor, string parentItemId, string elementNameFilter, string vendorFilter)
    {
        // Same shared path as branch browsing, with the Leaves filter selected.
        return BrowseNodes(serverDescriptor, parentItemId, elementNameFilter, vendorFilter, DABrowseFilter.Leaves);
    }


    /// <summary>
    /// Both filters must be non-null. The public overloads pass an empty string to mean no filter,
    /// and null is rejected rather than treated the same way.
    /// </summary>
    private Dictionary<string, DANodeElement> BrowseNodes(ServerDescriptor serverDescriptor, string itemId, string elementNameFilter, string vendorFilter, DABrowseFilter browseFilter)
    {
        if (object.Equals(elementNameFilter, null))
        {
            throw new ArgumentNullException("elementNameFilter");
        }
        if (object.Equals(vendorFilter, null))
        {
            throw new ArgumentNullException("vendorFilter");
        }

        // The kind and both filters are bundled into one DANodeFilter for the filter-based
        // overload.
        return BrowseNodes(serverDescriptor, itemId, new DANodeFilter(browseFilter, elementNameFilter, vendorFilter));
    }

    /// <summary>
    /// Returns a collection containing branches and/or leaves of the specified item for a particular OPC DA server on a particular machine.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="parentItemId">A string representing the ID of the item whose branches or leaves are being requested.
    /// If this argument contains <c>null</c> or an empty string, the root of the item tree will be browsed.</param>
    /// <param name="nodeFilter">
    /// An instance of the <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeFilter"/> class defining the parameters to be used for browsing.
    /// </param>
    /// <returns>
    /// A dictionary of <see cref="T:BriviNex.EasyOpc.DataAccess.DANodeElement"/> objects
    /// containing the branches and/or leaves of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<string, DANodeElement> BrowseNodes(string machineName, string serverClass, string parentItemId, DANodeFilter nodeFilter)
    {
        return BrowseNodes(new ServerDescriptor(machineName, serverClass), parentItemId, nodeFilter);
    }

    /// <summary>
    /// Returns a collection containing access paths of the item.
    /// </summary>
    /// <param name="machineName">
    /// The name of the computer where the OPC server resides.
    /// When the server resides on the local computer, <c>null</c> is used.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or a CLSID of the server.
    /// When using CLSID, the curly brackets are mandatory.
    /// </param>
    /// <param name="itemId">
    /// The ID of the item.
    /// </param>
    /// <returns>
    /// A <see cref="T:string"/> array
    /// containing the access paths of the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public string[] BrowseAccessPaths(string machineName, string serverClass, string itemId)
    {
        return BrowseAccessPaths(new ServerDescriptor(machineName, serverClass), itemId);
    }

    /// <summary>
    /// Retrieve all properties for an item.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The item ID.
    /// </param>
    /// <returns>
    /// A <see cref="Dictionary{T,T}"/> object (indexed by <see cref="DAPropertyId"/>),
    /// containing all available <see cref="DAPropertyElement"/> class for the item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public Dictionary<DAPropertyId, DAPropertyElement> BrowseProperties(string machineName, string serverClass, string itemId)
    {
        return BrowseProperties(new ServerDescriptor(machineName, serverClass), itemId);
    }


    #endregion
    #region Methods for subscriptions

    private unsafe CSubscribedItemMap* m_pSubscribedItems;

    /// <overloads>
    /// Subscribes an OPC item and returns a handle.
    /// </overloads>
    /// <summary>
    /// Subscribes an OPC item and returns a handle.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be subscribed.
    /// </param>
    /// <param name="requestedUpdateRate">
    /// The update rate to be requested from the server.
    /// Note that the server may not actually select this value, but instead another.
    /// </param>
    /// <returns>
    /// A client-defined <see cref="T:Int32"/> identifier generated by the library to identify the item.
    /// This number should be used in the future for identifying the same item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public int SubscribeItem(string machineName, string serverClass, string itemId, int requestedUpdateRate)
    {
        VarType dataType = VarType.Empty;
        // VarType.Empty asks for no conversion. A deadband of 0.0F is the default, and there is no
        // user state.
        return SubscribeItem(machineName, serverClass, itemId, dataType, requestedUpdateRate, 0.0F, null);
    }

    /// <overloads>
    /// Subscribes an OPC item and returns a handle.
    /// </overloads>
    /// <summary>
    /// Subscribes an OPC item and returns a handle.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be subscribed.
    /// </param>
    /// <param name="requestedUpdateRate">
    /// The update rate to be requested from the server.
    /// Note that the server may not actually select this value, but instead another.
    /// </param>
    /// <param name="state">
    /// A user-defined object describing the subscription.
    /// The library stores the value internally.
    /// It may be useful e.g. for correlating handles with several data callbacks.
    /// </param>
    /// <returns>
    /// A client-defined <see cref="T:Int32"/> identifier generated by the library to identify the item.
    /// This number should be used in the future for identifying the same item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public int SubscribeItem(string machineName, string serverClass, string itemId, int requestedUpdateRate, object state)
    {
        VarType dataType = VarType.Empty;
        // Same defaults as the overload without state, except that the caller's state is kept.
        return SubscribeItem(machineName, serverClass, itemId, dataType, requestedUpdateRate, 0.0F, state);
    }

    /// <summary>
    /// Subscribes an OPC item and returns a handle.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be subscribed.
    /// </param>
    /// <param name="dataType">
    /// The data type to which the value shall conform.
    /// When the actual value read from the server does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    /// <param name="requestedUpdateRate">
    /// The update rate to be requested from the server.
    /// Note that the server may not actually select this value, but instead another.
    /// </param>
    /// <param name="state">
    /// A user-defined object describing the subscription.
    /// The library stores the value internally.
    /// It may be useful e.g. for correlating handles with several data callbacks.
    /// </param>
    /// <returns>
    /// A client-defined <see cref="T:Int32"/> identifier generated by the library to identify the item.
    /// This number should be used in the future for identifying the same item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public int SubscribeItem(string machineName, string serverClass, string itemId, VarType dataType,
        int requestedUpdateRate, object state)
    {
        // Defaults the deadband to 0.0F.
        return SubscribeItem(machineName, serverClass, itemId, dataType, requestedUpdateRate, 0.0F, state);
    }

    /// <summary>
    /// Subscribes an OPC item and returns a handle.
    /// </summary>
    /// <param name="machineName">
    /// The computer name where the server resides.
    /// When the server does not reside on the local computer,
    /// the argument should contain the machine name (e.g. <c>MYMACHINE</c>).
    /// When the server resides on the local computer, you should specify <c>null</c>.
    /// </param>
    /// <param name="serverClass">
    /// The ProgID or CLSID of an OPC server.
    /// For CLSIDs, the curly brackets are required.
    /// </param>
    /// <param name="itemId">
    /// The ID of the OPC item to be subscribed.
    /// </param>
    /// <param name="dataType">
    /// The data type to which the value shall conform.
    /// When the actual value read from the server does not match this data type,
    /// the library will try to convert it to the requested one using "automatic type conversions".
    /// </param>
    /// <param name="requestedUpdateRate">
    /// The update rate to be requested from the server.
    /// Note that the server may not actually select this value, but instead another.
    /// </param>
    /// <param name="percentDeadband">
    /// An <see cref="T:System.Single"/> value that gives the percent, from 0 to 100.0,
    /// representing the deadband. <c>0.0</c> is the default and indicates the full range
    /// of the item will be used.
    /// The server may not apply this deadband, in which case
    /// it is ignored.
    /// </param>
    /// <param name="state">
    /// A user-defined object describing the subscription.
    /// The library stores the value internally.
    /// It may be useful e.g. for correlating handles with several data callbacks.
    /// </param>
    /// <returns>
    /// A client-defined <see cref="T:Int32"/> identifier generated by the library to identify the item.
    /// This number should be used in the future for identifying the same item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public int SubscribeItem(string machineName, string serverClass, string itemId, VarType dataType, 
        int requestedUpdateRate, float percentDeadband, object state)
    {
        // The update rate and deadband become the group parameters for this one subscription.
        return SubscribeItem(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId, dataType),
            new DAGroupParameters(requestedUpdateRate, percentDeadband), state);
    }

    /// <summary>
    /// Subscribes an OPC item and returns a handle.
    /// </summary>
    /// <param name="serverDescriptor">
    /// The OPC server to which to subscribe.
    /// </param>
    /// <param name="itemDescriptor">
    /// Description of the OPC item to be subscribed.
    /// </param>
    /// <param name="groupParameters">
    /// The group parameters.
    /// </param>
    /// <param name="state">
    /// A user-defined object describing the subscription.
    /// The library stores the value internally.
    /// It may be useful e.g. for correlating handles with several data callbacks.
    /// </param>
    /// <returns>
    /// A client-defined <see cref="T:Int32"/> identifier generated by the library to identify the item.
    /// This number should be used in the future for identifying the same item.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public int SubscribeItem(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, 
        DAGroupParameters groupParameters, object state)
    {
        HandleResult subscribeResult = null;

        DAItemGroupArguments arguments = null;

        subscribeResult = null;
        arguments = new DAItemGroupArguments(serverDescriptor, itemDescriptor, groupParameters, state);
        // Only the handle is returned, and the rest of the HandleResult is dropped.
        subscribeResult = SubscribeItem(arguments);
        return subscribeResult.Handle;
    }

    /// <summary>
    /// Subscribes multiple OPC items.
    /// </summary>
    /// <param name="argumentsArray">
    /// An array of <see cref="DAItemGroupArguments"/> instances defining the items to be subscribed.
    /// </param>
    /// <returns>An array of <see cref="HandleResult" /> objects. Items in the array
    /// have a one-to-one correspondence with the input array.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public HandleResult[] SubscribeMultipleItems(DAItemGroupArguments[] argumentsArray)
    {
        int i;
        // Validation runs before anything is subscribed.
        if (object.Equals(argumentsArray, null))
        {
            throw new ArgumentNullException("argumentsArray");
        }
        int stateVariable = argumentsArray.Length;
        for (i = 0; i < stateVariable; i = i + 1)
        {
            // Every element is checked first, so a null near the end of the array fails the call
            // before any earlier item has been subscribed.
            if (object.Equals(argumentsArray[i], null))
            {
                object[] formatArguments = new object[1];
                formatArguments[0] = i;
                // The exception names the bad slot with its index, for example "argumentsArray[2]"
                // for the third element.
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, "argumentsArray[{0}]", formatArguments));
            }
        }
        HandleResult[] returnValue = null;
        // One result per input, in input order. An empty array returns an empty result array.
        returnValue = new HandleResult[stateVariable];
        for (i = 0; i < stateVariable; i = i + 1)
        {
            // Items are subscribed one by one. An exception here leaves the items already
            // subscribed in place.
            returnValue[i] = SubscribeItem(argumentsArray[i]);
        }
        return returnValue;

    }

    /// <summary>
    /// The single change goes through the batch path as a one-element batch, and the one result is
    /// returned.
    /// </summary>
    private OperationResult ChangeItemSubscription(DAHandleGroupArguments arguments)
    {
        DAHandleGroupArguments[] batchArguments = null;
        OperationResult[] batchResults = null;
        batchArguments = new DAHandleGroupArguments[1];
        batchArguments[0] = arguments;
        batchResults = ChangeMultipleItemSubscriptions(batchArguments);
        return batchResults[0];
    }

    /// <summary>
    /// Changes subscription of an OPC item.
    /// </summary>
    /// <param name="handle">
    /// The client-defined <see cref="T:Int32"/> handle that is required in order to be able to uniquely identify this item.
    /// The identifier is generated using the <see cref="SubscribeItem(BriviNex.EasyOpc.DataAccess.ServerDescriptor, DAItemDescriptor, DAGroupParameters, object)"/> method of the EasyDAClient class.
    /// </param>
    /// <param name="groupParameters">The new group parameters.</param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void ChangeItemSubscription(int handle, DAGroupParameters groupParameters)
    {
        OperationResult batchResult;
        DAHandleGroupArguments arguments = null;

        batchResult = null;
        arguments = new DAHandleGroupArguments(handle, groupParameters);
        batchResult = ChangeItemSubscription(arguments);
        // Turns a failed per-item result into an exception for the single-item API.
        batchResult.ThrowIfFailed();
    }

    /// <summary>
    /// The single unsubscribe goes through the batch path as a one-element batch.
    /// </summary>
    private OperationResult UnsubscribeItem(HandleArguments arguments)
    {
        HandleArguments[] batchArguments = null;
        OperationResult[] batchResults = null;
        batchArguments = new HandleArguments[1];
        batchArguments[0] = arguments;
        batchResults = UnsubscribeMultipleItems(batchArguments);
        return batchResults[0];
    }

    /// <summary>
    /// Unsubscribes an OPC item.
    /// </summary>
    /// <param name="handle">
    /// The client-defined <see cref="T:Int32"/> handle that is required in order to be able to uniquely identify this item.
    /// The identifier is generated using the <see cref="SubscribeItem(BriviNex.EasyOpc.DataAccess.ServerDescriptor, DAItemDescriptor, DAGroupParameters, object)"/> method of the EasyDAClient class.
    /// </param>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public void UnsubscribeItem(int handle)
    {
        OperationResult batchResult;
        HandleArguments arguments = null;

        batchResult = null;
        arguments = new HandleArguments(handle);
        batchResult = UnsubscribeItem(arguments);
        // Turns a failed per-item result into an exception. The multiple-item overload returns
        // failures instead.
        batchResult.ThrowIfFailed();
    }

    /// <summary>
    /// Unsubscribes multiple OPC items.
    /// </summary>
    /// <param name="handleArray">
    /// An array of client-defined <see cref="T:Int32"/>s that
    /// are required in order to be able to uniquely identify the items.
    /// The identifiers are generated using the <see cref="SubscribeItem(string, string, string, int)"/>
    /// method of the EasyDAClient class.</param>
    /// <returns>An array of OperationResult objects. Items in the array
    /// have a one-to-one correspondence with the input array.
    /// </returns>
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    public OperationResult[] UnsubscribeMultipleItems(int[] handleArray)
    {
        int i;
        HandleArguments[] batchArguments = null;
        if (object.Equals(handleArray, null))
        {
            throw new ArgumentNullException("handleArray");
        }
        // An empty array gives an empty batch. Duplicate handles are passed on as they are.
        int stateVariable = handleArray.Length;
        batchArguments = new HandleArguments[stateVariable];
        for (i = 0; i < stateVariable; i = i + 1)
        {
            batchArguments[i] = new HandleArguments(handleArray[i]);
        }
        // Failures are reported per handle in the returned array, not thrown.
        return UnsubscribeMultipleItems(batchArguments);
    }

    #endregion

}
}
