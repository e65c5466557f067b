// Stand-in for the native OPC DA engine behind EasyDAClient, which is not in the sources: the
// process's engine module (gpEDAAbstractModule) with the inner engine and its parameter blocks, each
// client's mode block, event queue and subscribed-item map, and the engine operations that the
// client's members hand their requests to. On Windows the engine reaches the OPC DA servers through
// COM; here it hands each request to the stand-in server of stubs/OpcDaServer. The blocks are native
// memory, zeroed, then set by the initialisers of Module1; what a block holds of the managed world it
// holds through a GCHandle. Module1's own engine code (32-bit offsets) is not used here.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;
using OpcDaStandIn;

/// <summary>
/// The inner engine, which is also its abstract engine: its parameter blocks, one 128-byte slot each.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 9 * 128)]
internal struct CDAInnerEngine
{
    [FieldOffset(0)] internal CEDAEngineParameters EngineParameters;
    [FieldOffset(128)] internal CDAInnerMachineParameters MachineParameters;
    [FieldOffset(384)] internal CDAInnerClientParameters ClientParameters;
    [FieldOffset(768)] internal CDAInnerTopicParameters TopicParameters;
}

[StructLayout(LayoutKind.Explicit, Size = 2 * 128)]
internal struct CDAInnerMachineParameters
{
    [FieldOffset(0)] internal CMachineParameters Machine;
    [FieldOffset(128)] internal COCKMachineParameters OCKMachine;
}

[StructLayout(LayoutKind.Explicit, Size = 3 * 128)]
internal struct CDAInnerClientParameters
{
    [FieldOffset(0)] internal CAbstractClientParameters AbstractClient;
    [FieldOffset(128)] internal CClientParameters Client;
    [FieldOffset(256)] internal COCKClientParameters OCKClient;
}

[StructLayout(LayoutKind.Explicit, Size = 2 * 128)]
internal struct CDAInnerTopicParameters
{
    [FieldOffset(0)] internal COCKTopicParameters OCKTopic;
    [FieldOffset(128)] internal CEDATopicParameters EDATopic;
}

/// <summary>A client's event queue: the GCHandle of its managed queue.</summary>
internal unsafe struct CEventQueue
{
    internal void* m_Handle;
}

/// <summary>A client's subscribed items by handle: the GCHandle of its managed map.</summary>
internal unsafe struct CSubscribedItemMap
{
    internal void* m_Handle;
}

internal partial class Module1
{
    private const int OPC_E_INVALIDHANDLE = unchecked((int)0xC0040001);

    /// <summary>The engine module of the process, which holds the engine's address.</summary>
    internal static readonly unsafe CEDAAbstractModule* gpEDAAbstractModule = CreateEngineModule();

    private static int lastItemHandle;

    private static unsafe void* AllocateBlock(int size)
    {
        var block = (byte*)Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++)
            block[i] = 0;
        return block;
    }

    /// <summary>
    /// Allocates the engine with its parameter blocks at their defaults. Some initialisers take the
    /// address of a member further into the block, as the engine calls them.
    /// </summary>
    private static unsafe CEDAAbstractModule* CreateEngineModule()
    {
        var engine = (CDAInnerEngine*)AllocateBlock(sizeof(CDAInnerEngine));
        InitializeDefaults(&engine->EngineParameters);
        SetDefaultTimeout((CMachineParameters*)((byte*)&engine->MachineParameters.Machine + 16));
        ResetMachineParameters((COCKMachineParameters*)((byte*)&engine->MachineParameters.OCKMachine + 28));
        ResetDefaultTimeouts((CAbstractClientParameters*)((byte*)&engine->ClientParameters.AbstractClient + 20));
        ResetInstantiationParameters((CComInstantiationParameters*)&engine->ClientParameters.Client);
        ResetClientParameters((COCKClientParameters*)((byte*)&engine->ClientParameters.OCKClient + 60));
        InitializeDefaults(&engine->TopicParameters.OCKTopic);
        InitializeDefaults((CEDATopicParameters*)((byte*)&engine->TopicParameters.EDATopic + 80));
        var module = (CEDAAbstractModule*)AllocateBlock(sizeof(void*));
        *(CDAInnerEngine**)module = engine;
        return module;
    }

    internal static unsafe CEDAAbstractEngine* GetAbstractEngine(CEDAAbstractModule* module)
    {
        if (module == null)
            AfxThrowInvalidArgException();
        return *(CEDAAbstractEngine**)module;
    }

    internal static unsafe CDAInnerEngine* GetInnerEngine(CEDAAbstractEngine* engine)
    {
        return (CDAInnerEngine*)engine;
    }

    internal static unsafe EasyDAEngineParameters CreateEngineParameters(CEDAEngineParameters* parameters)
    {
        return new EasyDAEngineParameters(parameters);
    }

    internal static unsafe DAMachineParameters CreateMachineParameters(CDAInnerMachineParameters* parameters)
    {
        return new DAMachineParameters(&parameters->Machine, &parameters->OCKMachine);
    }

    internal static unsafe EasyDAClientParameters CreateClientParameters(CDAInnerClientParameters* parameters)
    {
        return new EasyDAClientParameters(&parameters->AbstractClient, &parameters->Client, &parameters->OCKClient);
    }

    internal static unsafe EasyDATopicParameters CreateTopicParameters(CDAInnerTopicParameters* parameters)
    {
        return new EasyDATopicParameters(&parameters->OCKTopic, &parameters->EDATopic);
    }

    // ---- A client's blocks ---------------------------------------------------------------------

    /// <summary>
    /// A client's mode: the COCKMode part, whose mode parameters ResetModeParameters sets from 36
    /// bytes in, then the settings block at +32.
    /// </summary>
    internal static unsafe CEDAMode* CreateMode()
    {
        var mode = (CEDAMode*)AllocateBlock(128);
        ResetModeParameters((COCKModeParameters*)((byte*)mode + 36));
        InitializeDefaults((CEDAModeSettings*)((byte*)mode + 32));
        return mode;
    }

    internal static unsafe void ReleaseMode(CEDAMode* mode)
    {
        Marshal.FreeHGlobal((IntPtr)mode);
    }

    internal static unsafe CEventQueue* CreateEventQueue()
    {
        var events = (CEventQueue*)AllocateBlock(sizeof(CEventQueue));
        events->m_Handle = GCHandle.ToIntPtr(GCHandle.Alloc(new EngineEventQueue())).ToPointer();
        return events;
    }

    internal static unsafe CSubscribedItemMap* CreateSubscribedItemMap()
    {
        var items = (CSubscribedItemMap*)AllocateBlock(sizeof(CSubscribedItemMap));
        items->m_Handle = GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<int, SubscribedItem>())).ToPointer();
        return items;
    }

    internal static unsafe void ReleaseEventQueue(CEventQueue* events)
    {
        ReleaseHandleBlock(events, events == null ? null : events->m_Handle);
    }

    internal static unsafe void ReleaseSubscribedItemMap(CSubscribedItemMap* items)
    {
        ReleaseHandleBlock(items, items == null ? null : items->m_Handle);
    }

    /// <summary>Frees a queue or a map block together with its GCHandle.</summary>
    private static unsafe void ReleaseHandleBlock(void* block, void* handle)
    {
        if (block == null)
            AfxThrowInvalidArgException();
        GCHandle.FromIntPtr((IntPtr)handle).Free();
        Marshal.FreeHGlobal((IntPtr)block);
    }

    private static unsafe Dictionary<int, SubscribedItem> GetItemMap(CSubscribedItemMap* items)
    {
        if (items == null)
            AfxThrowInvalidArgException();
        return (Dictionary<int, SubscribedItem>)GCHandle.FromIntPtr((IntPtr)items->m_Handle).Target;
    }

    private static unsafe EngineEventQueue GetEventQueue(CEventQueue* events)
    {
        if (events == null)
            AfxThrowInvalidArgException();
        return (EngineEventQueue)GCHandle.FromIntPtr((IntPtr)events->m_Handle).Target;
    }

    // ---- Operations ----------------------------------------------------------------------------
    // Each gives the HRESULT of the request: 0, or the server's (or COM's) failure code.

    /// <summary>Connects to the server of the descriptor's ProgID, as CoCreateInstance does.</summary>
    private static unsafe int ConnectEngineServer(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, out OpcDaServer server)
    {
        if (engine == null)
            AfxThrowInvalidArgException();
        return OpcDaServer.Connect(serverDescriptor.ServerClass, out server);
    }

    /// <summary>A value in the requested data type (VarType.Empty: as it is); no value stays none.</summary>
    private static int ToRequestedType(object value, VarType requestedDataType, out object converted)
    {
        converted = null;
        return value == null ? 0 : OpcDaServer.ChangeType(value, requestedDataType, out converted);
    }

    internal static unsafe int ReadEngineItem(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, out DAVtq vtq)
    {
        vtq = null;
        OpcDaServer server;
        object value = null;
        DAQuality quality = DAQuality.BadNonspecific;
        DateTime timestamp = default(DateTime);
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        if (errorCode == 0)
            errorCode = server.Read(itemDescriptor.ItemId, out value, out quality, out timestamp);
        if (errorCode == 0)
            errorCode = ToRequestedType(value, itemDescriptor.RequestedDataType, out value);
        if (errorCode == 0)
            vtq = new DAVtq(value, timestamp, quality);
        return errorCode;
    }

    /// <summary>Writes the value of the VTQ, first converted to the requested data type.</summary>
    internal static unsafe int WriteEngineItem(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, DAVtq vtq)
    {
        OpcDaServer server;
        object value = vtq.Value;
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        if (errorCode == 0 && itemDescriptor.RequestedDataType != VarType.Empty)
            errorCode = OpcDaServer.ChangeType(value, itemDescriptor.RequestedDataType, out value);
        if (errorCode == 0)
            errorCode = server.Write(itemDescriptor.ItemId, value);
        return errorCode;
    }

    internal static unsafe int GetEnginePropertyValue(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, string itemId, DAPropertyId propertyId, out object value)
    {
        OpcDaServer server;
        value = null;
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        return errorCode != 0 ? errorCode : server.GetPropertyValue(itemId, propertyId, out value);
    }

    internal static unsafe int BrowseEngineProperties(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, string itemId, out List<DAPropertyElement> properties)
    {
        OpcDaServer server;
        properties = null;
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        return errorCode != 0 ? errorCode : server.GetProperties(itemId, out properties);
    }

    internal static unsafe int BrowseEngineNodes(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, string parentItemId, DANodeFilter nodeFilter, out List<DANodeElement> nodes)
    {
        OpcDaServer server;
        nodes = null;
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        return errorCode != 0 ? errorCode : server.Browse(parentItemId, nodeFilter.BrowseFilter, nodeFilter.ElementNameFilter,
            nodeFilter.DataTypeFilter, nodeFilter.AccessRightsFilter, out nodes);
    }

    internal static unsafe int BrowseEngineAccessPaths(CDAInnerEngine* engine, ServerDescriptor serverDescriptor, string itemId, out string[] accessPaths)
    {
        OpcDaServer server;
        accessPaths = null;
        int errorCode = ConnectEngineServer(engine, serverDescriptor, out server);
        return errorCode != 0 ? errorCode : server.GetAccessPaths(itemId, out accessPaths);
    }

    /// <summary>
    /// Enters the item into the client's map under a new handle, then adds it to a group of the server
    /// whose updates become events of the client's queue, in the requested data type. A failure of the
    /// server becomes the item's first event. Gives the handle.
    /// </summary>
    internal static unsafe int SubscribeEngineItem(CDAInnerEngine* engine, CSubscribedItemMap* items, CEventQueue* events,
        DAItemGroupArguments arguments)
    {
        var map = GetItemMap(items);
        EngineEventQueue queue = GetEventQueue(events);
        int itemHandle = Interlocked.Increment(ref lastItemHandle);
        var item = new SubscribedItem { Arguments = arguments };
        lock (map)
            map.Add(itemHandle, item);
        VarType requestedDataType = arguments.ItemDescriptor.RequestedDataType;
        OpcDaServer server;
        int errorCode = ConnectEngineServer(engine, arguments.ServerDescriptor, out server);
        if (errorCode == 0)
            errorCode = server.Subscribe(arguments.ItemDescriptor.ItemId, arguments.GroupParameters.RequestedUpdateRate,
                (value, quality, timestamp) =>
                {
                    object converted;
                    int conversionError = ToRequestedType(value, requestedDataType, out converted);
                    queue.Add(new EngineEvent { Handle = itemHandle, ErrorCode = conversionError, Vtq = new DAVtq(converted, timestamp, quality) });
                }, out item.Group);
        if (errorCode != 0)
            queue.Add(new EngineEvent { Handle = itemHandle, ErrorCode = errorCode });
        return itemHandle;
    }

    internal static unsafe int ChangeEngineItemSubscription(CSubscribedItemMap* items, int handle, DAGroupParameters groupParameters)
    {
        SubscribedItem item = FindSubscribedItem(items, handle, false);
        if (item == null)
            return OPC_E_INVALIDHANDLE;
        item.Arguments.GroupParameters = groupParameters;
        if (item.Group != null)
            item.Group.SetUpdateRate(groupParameters.RequestedUpdateRate);
        return 0;
    }

    /// <summary>Removes the item from the map and its group from the server; no event of it follows.</summary>
    internal static unsafe int UnsubscribeEngineItem(CSubscribedItemMap* items, int handle)
    {
        SubscribedItem item = FindSubscribedItem(items, handle, true);
        if (item == null)
            return OPC_E_INVALIDHANDLE;
        if (item.Group != null)
            item.Group.Dispose();
        return 0;
    }

    internal static unsafe int[] GetSubscribedHandles(CSubscribedItemMap* items)
    {
        var map = GetItemMap(items);
        lock (map)
            return new List<int>(map.Keys).ToArray();
    }

    /// <summary>The arguments the item was subscribed with, or null once it is unsubscribed.</summary>
    internal static unsafe DAItemGroupArguments GetSubscribedItem(CSubscribedItemMap* items, int handle)
    {
        SubscribedItem item = FindSubscribedItem(items, handle, false);
        return item == null ? null : item.Arguments;
    }

    private static unsafe SubscribedItem FindSubscribedItem(CSubscribedItemMap* items, int handle, bool remove)
    {
        var map = GetItemMap(items);
        SubscribedItem item;
        lock (map)
        {
            if (map.TryGetValue(handle, out item) && remove)
                map.Remove(handle);
        }
        return item;
    }

    /// <summary>
    /// Takes the next event of the queue, waiting for one at most the engine's worker sleep delay.
    /// False when none came, or the queue is closed.
    /// </summary>
    internal static unsafe bool TakeEvent(CDAInnerEngine* engine, CEventQueue* events, out int handle, out int errorCode, out DAVtq vtq)
    {
        if (engine == null)
            AfxThrowInvalidArgException();
        uint delay = CEDAEngineParameters_GetWorkerSleepDelay(&engine->EngineParameters);
        EngineEvent engineEvent = GetEventQueue(events).Take(delay == uint.MaxValue ? Timeout.Infinite : (int)delay);
        handle = engineEvent == null ? 0 : engineEvent.Handle;
        errorCode = engineEvent == null ? 0 : engineEvent.ErrorCode;
        vtq = engineEvent == null ? null : engineEvent.Vtq;
        return engineEvent != null;
    }

    /// <summary>Closes the queue: a waiting take returns at once, as does every later one.</summary>
    internal static unsafe void CloseEventQueue(CEventQueue* events)
    {
        GetEventQueue(events).Close();
    }

    /// <summary>The text of an error code: the engine's own, the server's, else the system's.</summary>
    internal static string GetEngineErrorString(int errorCode)
    {
        if (errorCode == OPC_E_INVALIDHANDLE)
            return "The handle is not one of the client's subscribed items.";
        return OpcDaServer.GetErrorString(errorCode) ?? Marshal.GetExceptionForHR(errorCode).Message;
    }

    private sealed class SubscribedItem
    {
        internal DAItemGroupArguments Arguments;
        internal OpcDaGroup Group;
    }

    private sealed class EngineEvent
    {
        internal int Handle;
        internal int ErrorCode;
        internal DAVtq Vtq;
    }

    private sealed class EngineEventQueue
    {
        private readonly Queue<EngineEvent> events = new Queue<EngineEvent>();
        private bool closed;

        internal void Add(EngineEvent engineEvent)
        {
            lock (events)
            {
                if (closed)
                    return;
                events.Enqueue(engineEvent);
                Monitor.PulseAll(events);
            }
        }

        internal EngineEvent Take(int timeout)
        {
            lock (events)
            {
                if (events.Count == 0 && !closed)
                    Monitor.Wait(events, timeout);
                return events.Count == 0 || closed ? null : events.Dequeue();
            }
        }

        internal void Close()
        {
            lock (events)
            {
                closed = true;
                Monitor.PulseAll(events);
            }
        }
    }
}
