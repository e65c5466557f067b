/*
 * Static helpers that work on native client objects by reading and writing fields at fixed byte
 * offsets from the pointer they are given; most of them first reject a null object through
 * AfxThrowInvalidArgException. Topic requests and responses get typed getters and setters. Topic
 * and completion pointers are held through small holders whose assign, exchange and release calls
 * keep the target's reference count in step. Client operations route through the client's parts:
 * an update flag and a request map for batched writes, a link sink and a topic callback whose lock
 * stays held after a successful lookup until the matching release, and browse and property calls
 * that choose among the interfaces the server supports. Queue helpers track element changes, a
 * maximum length and a peak count.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
internal unsafe partial class Module1
{
    internal static void CheckLinkIntNotNull(COCKLink* link, int OldValue)
    {
        if (link == null) AfxThrowInvalidArgException();
    }
    internal static void CheckLinkUintNotNull(COCKLink* link, uint OldValue)
    {
        if (link == null) AfxThrowInvalidArgException();
    }
    /// <summary>
    /// Hands the link, the table from GetLinkInterfaceMap, iid and ppvObject to
    /// QueryInterfaceEntries and returns its int status unchanged.
    /// </summary>
    internal static int QueryLinkInterface(COCKLink* link, _GUID* iid, void** ppvObject)
    {
        return QueryInterfaceEntries(link, GetLinkInterfaceMap(), iid, ppvObject);
    }
    internal static void ReleaseTopicWrapper(TopicWrapper* wrapper)
    {
    }
    /// <summary>
    /// The part at offset 28 is reset twice: first as the mode base and finally as CObject. The
    /// CResetable at 44 is reset between them, so the general object reset is the last step on that
    /// address.
    /// </summary>
    internal static void ResetModeState(COCKMode* mode)
    {
        ResetModeBase((COCKMode*)((byte*)mode + 28));
        ResetResetable((CResetable*)((byte*)mode + 44));
        ResetObject((CObject*)((byte*)mode + 28));
    }
    /// <summary>
    /// Follows the same order as ResetModeState. The base at 168 is reset first, then the
    /// CResetable at 184, and the CObject at 168 last.
    /// </summary>
    internal static void ResetTopicRequestState(COCKTopicRequest* request)
    {
        ResetTopicRequestBase((COCKTopicRequest*)((byte*)request + 168));
        ResetResetable((CResetable*)((byte*)request + 184));
        ResetObject((CObject*)((byte*)request + 168));
    }
    /// <summary>
    /// The request accessors use these fixed offsets: topic holder 52, request type 56, embedded
    /// mode 60, value 104, completion holder 156 and data type 160. Each accessor throws on a null
    /// request before it touches memory.
    /// </summary>
    internal static CCompletionObject* GetRequestCompletion(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        // Returns the stored completion pointer as it is, without calling AddCompletionReference.
        return GetCompletionRef((CompletionHolder*)((byte*)request + 156));
    }
    internal static ushort GetRequestDataType(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        return *(ushort*)((byte*)request + 160);
    }
    internal static tagOCKREQUESTTYPE GetRequestType(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        return (tagOCKREQUESTTYPE)(*(int*)((byte*)request + 56));
    }
    internal static COCKMode* GetRequestMode(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        // Returns the address of the embedded mode, the same storage that SetRequestMode writes,
        // so writes through it change the request.
        return (COCKMode*)((byte*)request + 60);
    }
    internal static COCKTopic* GetRequestTopic(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        // PeekTopicRef reads the held topic pointer without adding a reference.
        return PeekTopicRef((TopicHolder*)((byte*)request + 52));
    }
    internal static ItemValue* GetRequestVtq(COCKTopicRequest* request)
    {
        if (request == null) AfxThrowInvalidArgException();
        // Returns the address of the embedded value at offset 104, the storage that SetRequestVtq
        // fills.
        return (ItemValue*)((byte*)request + 104);
    }
    internal static void SetRequestCompletion(COCKTopicRequest* request, CCompletionObject* pCompletionObject)
    {
        if (request == null) AfxThrowInvalidArgException();
        // Goes through ExchangeCompletionRef, so the previous completion is released and the new
        // one gains a reference. Passing null only drops the one already held, and passing the
        // held object changes nothing.
        ExchangeCompletionRef((CompletionHolder*)((byte*)request + 156), pCompletionObject);
    }
    internal static void SetRequestMode(COCKTopicRequest* request, COCKMode* Mode)
    {
        if (request == null) AfxThrowInvalidArgException();
        // CopyMode writes into the embedded mode at offset 60, the same address that
        // GetRequestMode returns.
        CopyMode((COCKMode*)((byte*)request + 60), Mode);
    }
    internal static void SetRequestDataType(COCKTopicRequest* request, ushort DataType)
    {
        if (request == null) AfxThrowInvalidArgException();
        *(ushort*)((byte*)request + 160) = DataType;
    }
    internal static void SetRequestVtq(COCKTopicRequest* request, ItemValue* VTQ)
    {
        if (request == null) AfxThrowInvalidArgException();
        // CopyItemValue writes into offset 104, so a pointer taken earlier from GetRequestVtq sees
        // the new value.
        CopyItemValue((ItemValue*)((byte*)request + 104), VTQ);
    }
    /// <summary>
    /// The base at 96 gets its type-specific reset before it is reset as CObject. Unlike the
    /// request reset, there is no CResetable step.
    /// </summary>
    internal static void ResetTopicResponseState(COCKTopicResponse* response)
    {
        ResetTopicResponseBase((COCKTopicResponse*)((byte*)response + 96));
        ResetObject((CObject*)((byte*)response + 96));
    }
    /// <summary>
    /// The response accessors use these offsets: handle 28, response type 32, completion holder 36,
    /// value 40 and error info 92. Each accessor throws on a null response.
    /// </summary>
    internal static CCompletionObject* GetResponseCompletion(COCKTopicResponse* response)
    {
        if (response == null) AfxThrowInvalidArgException();
        return GetCompletionRef((CompletionHolder*)((byte*)response + 36));
    }
    internal static IErrorInfo* GetResponseErrorInfo(COCKTopicResponse* response)
    {
        if (response == null) AfxThrowInvalidArgException();
        // Reads offset 92 as an ErrorInfoPtr. SetResponseErrorInfo writes the same offset through
        // an ErrorInfoRef.
        return GetErrorInfo((ErrorInfoPtr*)((byte*)response + 92));
    }
    internal static tagOCKRESPONSETYPE GetResponseType(COCKTopicResponse* response)
    {
        if (response == null) AfxThrowInvalidArgException();
        return (tagOCKRESPONSETYPE)(*(int*)((byte*)response + 32));
    }
    internal static uint GetResponseHandle(COCKTopicResponse* response)
    {
        if (response == null) AfxThrowInvalidArgException();
        return *(uint*)((byte*)response + 28);
    }
    internal static ItemValue* GetResponseVtq(COCKTopicResponse* response)
    {
        if (response == null) AfxThrowInvalidArgException();
        return (ItemValue*)((byte*)response + 40);
    }
    internal static void SetResponseCompletion(COCKTopicResponse* response, CCompletionObject* pCompletionObject)
    {
        if (response == null) AfxThrowInvalidArgException();
        // Same exchange rule as SetRequestCompletion: the old completion is released, the new one
        // gains a reference, and an equal pointer leaves the holder untouched.
        ExchangeCompletionRef((CompletionHolder*)((byte*)response + 36), pCompletionObject);
    }
    internal static void SetResponseErrorInfo(COCKTopicResponse* response, IErrorInfo* pErrorInfo)
    {
        if (response == null) AfxThrowInvalidArgException();
        SetErrorInfo((ErrorInfoRef*)((byte*)response + 92), pErrorInfo);
    }
    internal static void SetResponseVtq(COCKTopicResponse* response, ItemValue* VTQ)
    {
        if (response == null) AfxThrowInvalidArgException();
        CopyItemValue((ItemValue*)((byte*)response + 40), VTQ);
    }
    internal static IOPCShutdown* ReleaseShutdownPtr(IOPCShutdown* shutdown)
    {
        ReturnUnknown((IUnknown*)shutdown);
        return shutdown;
    }
    internal static void ReleaseTxWrapper(TopicSet* set)
    {
        ReleaseKeyedTable((KeyedTable*)set);
    }
    /// <summary>
    /// Passes the address 132 bytes into the queue. ResetTyBase then works back from that address
    /// to reach the element list.
    /// </summary>
    internal static void ResetTyState(RequestQueue* queue)
    {
        ResetTyBase((RequestQueue*)((byte*)queue + 132));
        ResetObject((CObject*)((byte*)queue + 132));
    }
    /// <summary>
    /// This wrapper and each one down to ReleaseUiWrapper treat the holder as the matching
    /// reference type at offset zero and pass it to that type's release routine.
    /// </summary>
    internal static void ReleaseTzWrapper(ServerHolder* holder)
    {
        ReleaseServerRef((ServerRef*)holder);
    }
    internal static void ReleaseUaWrapper(CommonHolder* holder)
    {
        ReleaseCommonRef((CommonRef*)holder);
    }
    internal static void ReleaseUbWrapper(AuxiliaryHolder* holder)
    {
        ReleaseAuxiliaryRef((AuxiliaryRef*)holder);
    }
    internal static void ReleaseUcWrapper(ItemPropertiesHolder* holder)
    {
        ReleaseItemPropertiesRef((ItemPropertiesRef*)holder);
    }
    internal static void ReleaseUdWrapper(BrowseHolder* holder)
    {
        ReleaseBrowseRef((BrowseRef*)holder);
    }
    internal static void ReleaseUeWrapper(PublicGroupsHolder* holder)
    {
        ReleasePublicGroupsRef((PublicGroupsRef*)holder);
    }
    internal static void ReleaseUfWrapper(AddressSpaceHolder* holder)
    {
        ReleaseAddressSpaceRef((AddressSpaceRef*)holder);
    }
    internal static void ReleaseUgWrapper(ItemIOHolder* holder)
    {
        ReleaseItemIORef((ItemIORef*)holder);
    }
    internal static void ReleaseUhWrapper(PersistFileHolder* holder)
    {
        ReleasePersistFileRef((PersistFileRef*)holder);
    }
    internal static void ReleaseUiWrapper(ConnectionPointHolder* holder)
    {
        ReleaseConnectionPointRef((ConnectionPointRef*)holder);
    }
    internal static CComMarshalStreamPtr* ReleaseMarshalStreamPtr(CComMarshalStreamPtr* streamPtr)
    {
        // The stream is released through ReleaseHoWrapper and ReleaseStreamPtr. The same pointer
        // is returned so that the call can be chained.
        ReleaseHoWrapper((StreamHolder*)streamPtr);
        return streamPtr;
    }
    internal static void ReleaseUjWrapper(IntMapHolder* holder)
    {
        ReleaseIntMap((IntMap*)holder);
    }
    internal static void ReleaseUkWrapper(LinkHolder* holder)
    {
        ReleaseLinkMap((LinkMap*)holder);
    }
    internal static void ResetUlState(ItemQueueHolder* holder)
    {
        ResetUlBase((ItemQueueHolder*)((byte*)holder + 132));
        ResetObject((CObject*)((byte*)holder + 132));
    }
    internal static void ResetUmState(ItemQueueAltHolder* holder)
    {
        ResetUmBase((ItemQueueAltHolder*)((byte*)holder + 132));
        ResetObject((CObject*)((byte*)holder + 132));
    }
    internal static void ReleaseUnWrapper(RequestHolder* holder)
    {
        ReleaseRequestMap((RequestMap*)holder);
    }
    internal static void ReleaseBrowseNodesEnum(COCKClientBrowseNodesEnum* enumerator)
    {
        ResetObject((CObject*)enumerator);
    }
    /// <summary>
    /// The base at 1000 gets its client-specific reset first. The members are then cleared from the
    /// highest offset (1204) down to the CResetable at 1016, and the CObject reset at 1000 comes
    /// last.
    /// </summary>
    internal static void ResetClientState(COCKClient* client)
    {
        ResetClientBase((COCKClient*)((byte*)client + 1000));
        ClearOckTopicParameters((COCKTopicParameters*)((byte*)client + 1204));
        ClearGroupParameters((COPCGroupParameters*)((byte*)client + 1188));
        ClearOckLinkParameters((COCKLinkParameters*)((byte*)client + 1168));
        ClearOckClientParameters((COCKClientParameters*)((byte*)client + 1148));
        ClearMachineClient((CMachineClient*)((byte*)client + 1096));
        DisposeClientParameters((CClientParameters*)((byte*)client + 1072));
        ClearConsumer((ClientTopicSet*)((byte*)client + 1060));
        ReleaseNamedReference((CNamed*)((byte*)client + 1044));
        ClearAbstractClientParameters((CAbstractClientParameters*)((byte*)client + 1028));
        ResetResetable((CResetable*)((byte*)client + 1016));
        ResetObject((CObject*)((byte*)client + 1000));
    }
    internal static IUnknown* ReturnUnknown(IUnknown* unknown)
    {
        return unknown;
    }
    internal static CComAutoDeleteCriticalSection* EnterAutoDeleteSection(CComAutoDeleteCriticalSection* section)
    {
        // Enters through the safe-delete section type and returns the same section, so the call
        // can be chained. Each entry needs a matching LeaveAutoDeleteSection.
        EnterSafeDeleteSection((CComSafeDeleteCriticalSection*)section);
        return section;
    }
    internal static void LeaveAutoDeleteSection(CComAutoDeleteCriticalSection* section)
    {
        LeaveSafeDeleteSection((CComSafeDeleteCriticalSection*)section);
    }
    internal static void ResetTyBase(RequestQueue* queue)
    {
        // The address it receives is 132 bytes into the queue, so subtracting 132 and adding 128
        // lands on offset 128 of the queue. For example, a queue at address Q reaches this call as
        // Q+132, and the element list is reset at Q+128.
        ResetElementList((ElementList*)((byte*)queue - 132 + 128));
    }
    internal static void ResetUlBase(ItemQueueHolder* holder)
    {
        // Same arithmetic as ResetTyBase: it receives holder+132 and resets the item queue at
        // holder+128.
        ResetItemQueue((ItemQueue*)((byte*)holder - 132 + 128));
    }
    internal static void ResetUmBase(ItemQueueAltHolder* holder)
    {
        ResetItemQueueAlt((ItemQueueAlt*)((byte*)holder - 132 + 128));
    }
    internal static void SetClientState(COCKClient* client, tagCLIENTSTATE OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
        // The state at offset 32 is read again after OnClientStateChanged, so both
        // PropagateClientState and ReportClientState see whatever value that handler left.
        // Propagation always runs before reporting.
        OnClientStateChanged((CAbstractClient*)client, OldValue);
        PropagateClientState(client, (tagCLIENTSTATE)(*(int*)((byte*)client + 32)));
        ReportClientState(client, (tagCLIENTSTATE)(*(int*)((byte*)client + 32)));
    }
    internal static void SetClientActive(COCKClient* client, bool OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
        // OnClientActivated runs only when IsFlagAt39Set reports true after the base change
        // handler has run.
        OnClientActiveChanged((CAbstractClient*)client, OldValue);
        if (IsFlagAt39Set((CAbstractClient*)client)) OnClientActivated(client);
    }
    internal static void SetClientUintA(COCKClient* client, uint OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void SetClientUintB(COCKClient* client, uint OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void SetClientFileTime(COCKClient* client, _FILETIME OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void SetClientServerState(COCKClient* client, tagOPCSERVERSTATE OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Offset 576 is 24 bytes into the status structure returned by GetServerStatus. Only the
        // OPC_STATUS_FAILED state triggers this branch.
        if (*(int*)((byte*)client + 576) == (int)tagOPCSERVERSTATE.OPC_STATUS_FAILED)
        {
            // The error info at 180 is cleared before the fixed error code is set, so the code is
            // not paired with older error detail.
            SetErrorInfo((ErrorInfoRef*)((byte*)client + 180), null);
            SetClientError((CClient*)client, -1073442815);
        }
    }
    internal static void QueueTopicRequest(COCKClient* client, COCKTopicRequest* pTopicRequest)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Requests can be queued only while the update flag at 912 is set, that is, between
        // BeginClientUpdate and EndClientUpdate. Only requests of the write type are accepted; any
        // other type throws.
        if (*((byte*)client + 912) == 0) AfxThrowInvalidArgException();
        if (pTopicRequest == null) AfxThrowInvalidArgException();
        if (GetRequestType(pTopicRequest) != tagOCKREQUESTTYPE.OCKREQUESTTYPE_WRITE) AfxThrowInvalidArgException();
        // Queued requests go into the holder at 916 and are processed together in EndClientUpdate.
        AddRequest((RequestHolder*)((byte*)client + 916), pTopicRequest);
    }
    internal static bool TryGetLink(COCKClient* client, uint Handle, COCKLink** pLink)
    {
        if (client == null) AfxThrowInvalidArgException();
        if (*(ClientSink**)((byte*)client + 224) == null) AfxThrowInvalidArgException();
        // When this returns true, the sink's link lock is still held. The caller must later call
        // ReleaseLinkPointer to unlock it.
        return TryAddLink(*(ClientSink**)((byte*)client + 224), Handle, pLink);
    }
    internal static bool TryGetOwnedLink(COCKClient* client, uint Handle, COCKLink** pLink)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Three outcomes are possible. No link found: false, with no lock held. Found and owned by
        // this client: true, with the lock still held. Found but owned by another client: released
        // here, with *pLink set to null, and false is returned.
        bool owned = false;
        if (TryGetLink(client, Handle, pLink))
        {
            if (GetClient(*pLink) == client) owned = true;
            else ReleaseLinkPointer(client, pLink);
        }
        return owned;
    }
    internal static void ReleaseLinkPointer(COCKClient* client, COCKLink** pLink)
    {
        if (client == null) AfxThrowInvalidArgException();
        if (*(ClientSink**)((byte*)client + 224) == null) AfxThrowInvalidArgException();
        // RemoveLink only unlocks the sink. *pLink is then set to null so the caller cannot keep
        // using a pointer it no longer holds the lock for.
        RemoveLink(*(ClientSink**)((byte*)client + 224), pLink);
        *pLink = null;
    }
    internal static int GetLocaleIndex(COCKClient* client, uint LCID)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Keeps the low 10 bits of the LCID, which is its primary-language part. For example, 1033
        // (0x409) gives 9.
        return (int)LCID & 1023;
    }
    internal static double Exp10(double x)
    {
        // Computes 10 to the power x as e raised to x times ln 10. For example, x = 2 gives about
        // 100, within floating-point rounding.
        return exp(x * log(10));
    }
    internal static int BrowseItems(COCKClient* client, CStringListPlus* pParentPath, char* ParentItemID, tagOPCBROWSETYPE BrowseFilterType, char* ElementNameFilter, char* VendorFilter, ushort DataTypeFilter, uint AccessRightsFilter, CMapStringToString* ItemIDs)
    {
        if (client == null) AfxThrowInvalidArgException();
        CStringEnumCallback* enumCallback;
        if ((byte*)client + 976 != null) enumCallback = (CStringEnumCallback*)((byte*)client + 980);
        else enumCallback = null;
        // The lookup always asks for item IDs (NeedItemID is true). ItemIDs is passed along as the
        // UserInfo value, and the callback used is the one embedded at offset 980.
        return BrowseItemsWithCallback(client, pParentPath, ParentItemID, BrowseFilterType, ElementNameFilter, VendorFilter, DataTypeFilter, AccessRightsFilter, true, enumCallback, (uint)ItemIDs);
    }
    internal static int BrowseItemsWithCallback(COCKClient* client, CStringListPlus* pParentPath, char* ParentItemID, tagOPCBROWSETYPE BrowseFilterType, char* ElementNameFilter, char* VendorFilter, ushort DataTypeFilter, uint AccessRightsFilter, bool NeedItemID, CStringEnumCallback* pEnumCallback, uint UserInfo)
    {
        if (client == null) AfxThrowInvalidArgException();
        int result;
        // The browse interface at 444 is used only when it is supported and no parent path is
        // given (null or empty). With any parent path, the address-space interface at 452 is tried
        // instead. If neither applies, a fixed error code is returned. For example, with both
        // interfaces supported and a two-entry path, the address-space route is taken.
        if (IsBrowseSupported((BrowseRef*)((byte*)client + 444), 0) && (pParentPath == null || GetStringListCount((CStringList*)pParentPath) == 0))
            result = BrowseItemsViaBrowse(client, ParentItemID, BrowseFilterType, ElementNameFilter, VendorFilter, DataTypeFilter, AccessRightsFilter, NeedItemID, pEnumCallback, UserInfo);
        else if (IsAddressSpaceSupported((AddressSpaceRef*)((byte*)client + 452), 0))
            result = BrowseItemsViaAddressSpace(client, pParentPath, ParentItemID, BrowseFilterType, ElementNameFilter, VendorFilter, DataTypeFilter, AccessRightsFilter, NeedItemID, pEnumCallback, UserInfo);
        else result = -1073442796;
        return result;
    }
    internal static void ReleaseUpWrapper(EnumHolder* holder)
    {
        ReleaseEnumHandle((EnumHandle*)holder);
    }
    internal static OCKClientEnumNodesInfo* ResetBrowseNodesInfo(OCKClientEnumNodesInfo* info)
    {
        // Sets the stored HRESULT to zero, the success value, and returns the same info so the
        // call can be chained.
        SetHResult((CHResult*)info, 0);
        return info;
    }
    internal static bool GetNextTopic(COCKClient* client, __POSITION** Position, COCKTopic** pTopic)
    {
        if (client == null) AfxThrowInvalidArgException();
        *Position = GetFirstPosition((KeyedTable*)((byte*)client + 236));
        return GetNextTopicFrom(client, Position, pTopic);
    }
    internal static tagOPCSERVERSTATUS* GetServerStatus(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Returns the address of the status stored inside the client, not a copy.
        return (tagOPCSERVERSTATUS*)((byte*)client + 552);
    }
    internal static bool IsClientConnected(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        return IsConnected((CClient*)client);
    }
    internal static void DisconnectClient(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        Disconnect((CClient*)client);
    }
    internal static void ValidateClientA(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void ValidateClientB(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void ValidateClientC(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static void ValidateClientD(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
    }
    internal static CAbstractSynEvent* GetSynEvent(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Delegates to the overload that takes the event slot embedded at offset 600.
        return GetSynEvent((EventSlot*)((byte*)client + 600));
    }
    internal static void ShutdownClient(COCKClient* client, char* Reason)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Follows the same pattern as the failed-server case: the error info is cleared, then a
        // fixed error code is set on the client.
        SetErrorInfo((ErrorInfoRef*)((byte*)client + 180), null);
        SetClientError((CClient*)client, -1073442810);
    }
    internal static int GetTopicCount(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Counts the same keyed table at 236 that GetNextTopic walks.
        return GetKeyedCount((KeyedTable*)((byte*)client + 236));
    }
    internal static void BeginClientUpdate(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Updates do not nest: calling this while the flag at 912 is already set throws. The
        // request map is emptied before the flag is set, so each update starts with no leftover
        // requests.
        if (*((byte*)client + 912) != 0) AfxThrowInvalidArgException();
        ClearRequestMap((RequestMap*)((byte*)client + 916));
        *(sbyte*)((byte*)client + 912) = 1;
    }
    internal static void CheckClientUpdating(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Throws when an update is in progress, for callers that must run outside one.
        if (*((byte*)client + 912) != 0) AfxThrowInvalidArgException();
    }
    internal static void EndClientUpdate(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // Ending an update that was never begun throws.
        if (*((byte*)client + 912) == 0) AfxThrowInvalidArgException();
        // A zero result means the request list is not empty. Only then are the requests processed
        // and the map cleared. If ProcessRequests throws, the flag at 912 stays set and a later
        // BeginClientUpdate will throw.
        if (IsRequestListEmpty((RequestHolder*)((byte*)client + 916)) == 0)
        {
            ProcessRequests(client, (RequestHolder*)((byte*)client + 916));
            ClearRequestMap((RequestMap*)((byte*)client + 916));
        }
        *(sbyte*)((byte*)client + 912) = 0;
    }
    internal static void ReleaseUrWrapper(ArrayMapHolder* holder)
    {
        ReleaseArrayMap((ArrayMap*)holder);
    }
    internal static void ResetClientLinkA(COCKClient* client)
    {
        if ((byte*)client - 1048 == null) AfxThrowInvalidArgException();
        // The pointer is moved by minus 1048 plus 240, a net shift of minus 808. For example, a
        // client pointer C reaches ClientResetLinkA as C-808.
        ClientResetLinkA((CClient*)((byte*)client - 1048 + 240));
    }
    internal static void ResetClientLinkB(COCKClient* client)
    {
        if ((byte*)client - 1048 == null) AfxThrowInvalidArgException();
        ClientResetLinkB((CClient*)((byte*)client - 1048 + 240));
    }
    internal static COCKConsumer* GetConsumer(COCKClient* client)
    {
        if (client == null) AfxThrowInvalidArgException();
        // The client's consumer is converted through AsConsumer before it is returned.
        return AsConsumer(GetClientConsumer((CClient*)client));
    }
    internal static int GetItemProperties(COCKClient* client, char* ItemID, COCKPropertyElementMap* PropertyElementMap)
    {
        if (client == null) AfxThrowInvalidArgException();
        int result;
        // Unlike browsing, this prefers the browse interface at 444 whenever it is supported. The
        // item-properties interface at 440 is the fallback, and a fixed error code is returned
        // when neither is supported.
        if (IsBrowseSupported((BrowseRef*)((byte*)client + 444), 0)) result = GetPropertiesViaBrowse(client, ItemID, PropertyElementMap);
        else if (IsItemPropertiesSupported((ItemPropertiesRef*)((byte*)client + 440), 0)) result = GetPropertiesViaItemProperties(client, ItemID, PropertyElementMap);
        else result = -1073442775;
        return result;
    }
    internal static void SetClientLocale(COCKClient* client, int OldValue)
    {
        if (client == null) AfxThrowInvalidArgException();
        SetLocale((CClient*)client, OldValue);
        // After SetLocale, a failed HRESULT at 176 is reported together with the error info at
        // 180, the pair that other calls in this class set together.
        if (IsFailed((CHResult*)((byte*)client + 176))) ReportError(client, GetHResultValue((CHResult*)((byte*)client + 176)), GetErrorInfo((ErrorInfoPtr*)((byte*)client + 180)));
    }
    internal static void ReleaseTopicPointer(COCKClient* client, COCKTopic** pTopic)
    {
        if (client == null) AfxThrowInvalidArgException();
        // A null *pTopic throws before the topic callback is touched.
        if (*pTopic == null) AfxThrowInvalidArgException();
        if (*(ClientCallback**)((byte*)client + 228) == null) AfxThrowInvalidArgException();
        // RemoveTopic only unlocks the topic table. This call releases the lock left held by a
        // successful TryAddTopic, and *pTopic is then set to null.
        RemoveTopic(*(ClientCallback**)((byte*)client + 228), *pTopic);
        *pTopic = null;
    }
    internal static uint GetTopicHandle(COCKClient* client, COCKTopic* pTopic)
    {
        if (client == null) AfxThrowInvalidArgException();
        if (pTopic == null) AfxThrowInvalidArgException();
        if (*(ClientCallback**)((byte*)client + 228) == null) AfxThrowInvalidArgException();
        return FindTopicHandle(*(ClientCallback**)((byte*)client + 228), pTopic);
    }
    internal static void RemoveTopicHandle(COCKClient* client, uint TopicHandle)
    {
        if (client == null) AfxThrowInvalidArgException();
        if (*(ClientCallback**)((byte*)client + 228) == null) AfxThrowInvalidArgException();
        // Only checks that the handle is known; RequireTopicHandle throws when it is missing.
        RequireTopicHandle(*(ClientCallback**)((byte*)client + 228), TopicHandle);
    }
    internal static void ResetCallbackThread(COCKCallbackProcessorThread* thread)
    {
        // Passes thread+56 on. StopCallbackThread then subtracts 56 and adds 52, so the worker
        // thread it stops lies at offset 52 of the original thread object.
        StopCallbackThread((COCKCallbackProcessorThread*)((byte*)thread + 56));
        ResetObject((CObject*)((byte*)thread + 56));
    }
    internal static void StopCallbackThread(COCKCallbackProcessorThread* thread)
    {
        StopWorkerThread((CBasicWorkerThread*)((byte*)thread - 56 + 52));
    }
    internal static void ResetResponseThread(COCKResponseProcessorThread* thread)
    {
        // Same layout as the callback thread: the worker stopped is at offset 52 of the original
        // object, and the CObject reset uses offset 56.
        StopResponseThread((COCKResponseProcessorThread*)((byte*)thread + 56));
        ResetObject((CObject*)((byte*)thread + 56));
    }
    internal static void StopResponseThread(COCKResponseProcessorThread* thread)
    {
        StopWorkerThread((CBasicWorkerThread*)((byte*)thread - 56 + 52));
    }
    internal static StreamHolder* ReleaseHoWrapper(StreamHolder* holder)
    {
        ReleaseStreamPtr((StreamRef*)holder);
        return holder;
    }
    internal static bool IsSameStream(StreamRef* stream, IStream* pT)
    {
        // Compares the first pointer-sized field with pT directly, so only the identical interface
        // pointer counts as the same stream.
        return *(IStream**)stream == pT;
    }
    internal static int EnterRkSection(LockedSection* section)
    {
        // Locks the safe-delete section 4 bytes into the object and returns its int status.
        // LeaveRkSection unlocks that same address.
        return LockSafeDeleteSection((CComSafeDeleteCriticalSection*)((byte*)section + 4));
    }
    internal static void LeaveRkSection(LockedSection* section)
    {
        UnlockSafeDeleteSection((CComSafeDeleteCriticalSection*)((byte*)section + 4));
    }
    internal static void EnterRkCriticalSection(LockedSection* section)
    {
        // Locks the same address at offset 4, but treated as a plain critical section.
        LockCriticalSection((CComCriticalSection*)((byte*)section + 4));
    }
    internal static void RequireLinkHandle(ClientSink* sink, uint Handle)
    {
        if (sink == null) AfxThrowInvalidArgException();
        // Throws when the handle is not present in the sink.
        if (!ContainsLinkHandle(sink, Handle)) AfxThrowInvalidArgException();
    }
    internal static bool TryAddLink(ClientSink* sink, uint Handle, COCKLink** Object)
    {
        if (sink == null) AfxThrowInvalidArgException();
        bool found, result;
        // Handle 0 is never looked up and takes no lock, so it always yields false.
        if (Handle == 0) result = false;
        else
        {
            LockLinks(sink);
            found = LookupLink((LinkTable*)sink, Handle, Object) != 0;
            // On a miss the lock is released at once. On a hit it stays held and must be released
            // later by RemoveLink.
            if (!found) UnlockLinks(sink);
            result = found;
        }
        return result;
    }
    internal static void RemoveLink(ClientSink* sink, COCKLink** Object)
    {
        if (sink == null) AfxThrowInvalidArgException();
        // Releases the lock kept by a successful TryAddLink, so it should be called once for each
        // successful TryAddLink.
        UnlockLinks(sink);
    }
    internal static void RequireTopicHandle(ClientCallback* callback, uint Handle)
    {
        if (callback == null) AfxThrowInvalidArgException();
        if (!ContainsTopicHandle(callback, Handle)) AfxThrowInvalidArgException();
    }
    internal static bool TryAddTopic(ClientCallback* callback, uint Handle, TopicHolder* Object)
    {
        if (callback == null) AfxThrowInvalidArgException();
        bool found, result;
        // Handle 0 returns false without locking. The lock rules match TryAddLink: it stays held
        // on a hit and must be released through RemoveTopic.
        if (Handle == 0) result = false;
        else
        {
            LockTopics(callback);
            found = LookupTopic((TopicTable*)callback, Handle, Object) != 0;
            if (!found) UnlockTopics(callback);
            result = found;
        }
        return result;
    }
    internal static void RemoveTopic(ClientCallback* callback, COCKTopic* Object)
    {
        if (callback == null) AfxThrowInvalidArgException();
        // Releases the lock kept by a successful TryAddTopic.
        UnlockTopics(callback);
    }
    internal static CallbackKeyStore* ResetUsHandle(CallbackKeyStore* store)
    {
        *(int*)store = 0;
        return store;
    }
    internal static void ReleaseUsHandle(CallbackKeyStore* store)
    {
        ReleaseCallbackKey(store);
    }
    internal static uint* GetUsHandle(CallbackKeyStore* store)
    {
        return *(uint**)store;
    }
    internal static uint GetTopicId(TopicWrapper* wrapper)
    {
        if (wrapper == null) AfxThrowInvalidArgException();
        // The topic id is stored at offset 4 of the wrapper; SetTopicId writes the same place.
        return *(uint*)((byte*)wrapper + 4);
    }
    internal static void SetTopicId(TopicWrapper* wrapper, uint ID)
    {
        if (wrapper == null) AfxThrowInvalidArgException();
        *(uint*)((byte*)wrapper + 4) = ID;
    }
    internal static TopicHolder* AssignTopicRef(TopicHolder* holder, COCKTopic* p)
    {
        *(COCKTopic**)holder = p;
        // References are counted through the CObject 212 bytes into the topic. Any pointer the
        // holder already had is overwritten without a release, so this suits only an empty holder.
        if (*(COCKTopic**)holder != null) AddObjectReference((CObject*)((byte*)*(COCKTopic**)holder + 212));
        return holder;
    }
    /// <summary>
    /// The old reference is released before the new one is added. If p is the object already held,
    /// the holder is left as it is.
    /// </summary>
    internal static COCKTopic* ExchangeTopicRef(TopicHolder* holder, COCKTopic* p)
    {
        // Without this early return, the release step could drop the last reference to p before
        // the add step restores it.
        if (*(COCKTopic**)holder == p) return p;
        if (*(COCKTopic**)holder != null) ReleaseObjectReference((CObject*)((byte*)*(COCKTopic**)holder + 212));
        *(COCKTopic**)holder = p;
        if (*(COCKTopic**)holder != null) AddObjectReference((CObject*)((byte*)*(COCKTopic**)holder + 212));
        return *(COCKTopic**)holder;
    }
    internal static void ReleaseTopicRef(TopicHolder* holder)
    {
        // Calling this on an empty holder does nothing. After a release the holder is null, so a
        // second call is also harmless.
        if (*(COCKTopic**)holder != null)
        {
            ReleaseObjectReference((CObject*)((byte*)*(COCKTopic**)holder + 212));
            *(COCKTopic**)holder = null;
        }
    }
    internal static COCKTopic* GetTopicRef(TopicHolder* holder)
    {
        return *(COCKTopic**)holder;
    }
    internal static COCKTopic* PeekTopicRef(TopicHolder* holder)
    {
        return *(COCKTopic**)holder;
    }
    internal static CompletionHolder* AssignCompletionRef(CompletionHolder* holder, CCompletionObject* p)
    {
        *(CCompletionObject**)holder = p;
        // Completion references are counted through the CObject 8 bytes into the completion
        // object. As with AssignTopicRef, any pointer already held is overwritten without a
        // release.
        if (*(CCompletionObject**)holder != null) AddCompletionReference((CObject*)((byte*)*(CCompletionObject**)holder + 8));
        return holder;
    }
    /// <summary>
    /// The release comes before the add, as in ExchangeTopicRef, and likewise the holder is left as
    /// it is when p equals the held object.
    /// </summary>
    internal static CCompletionObject* ExchangeCompletionRef(CompletionHolder* holder, CCompletionObject* p)
    {
        if (*(CCompletionObject**)holder == p) return p;
        if (*(CCompletionObject**)holder != null) ReleaseCompletionReference((CObject*)((byte*)*(CCompletionObject**)holder + 8));
        *(CCompletionObject**)holder = p;
        if (*(CCompletionObject**)holder != null) AddCompletionReference((CObject*)((byte*)*(CCompletionObject**)holder + 8));
        return *(CCompletionObject**)holder;
    }
    internal static void ReleaseCompletionRef(CompletionHolder* holder)
    {
        // Releases the held completion once and nulls the holder, so repeated calls do nothing.
        if (*(CCompletionObject**)holder != null)
        {
            ReleaseCompletionReference((CObject*)((byte*)*(CCompletionObject**)holder + 8));
            *(CCompletionObject**)holder = null;
        }
    }
    internal static CCompletionObject* GetCompletionRef(CompletionHolder* holder)
    {
        return *(CCompletionObject**)holder;
    }
    internal static void SetTxTopic(TopicSet* set, COCKTopic* rValue)
    {
        if (set == null) AfxThrowInvalidArgException();
        // The topic is used as both key and value, so setting the same topic again overwrites its
        // entry rather than adding a second one.
        SetTopicByTopicKey((KeyedTable*)set, rValue, rValue);
    }
    internal static void SetTxTopicChecked(TopicSet* set, COCKTopic* rValue)
    {
        if (set == null) AfxThrowInvalidArgException();
        SetTxTopic(set, rValue);
    }
    internal static int IsTxEmpty(TopicSet* set)
    {
        if (set == null) AfxThrowInvalidArgException();
        int empty;
        // Returns 1 when the table holds no entries and 0 otherwise, as an int rather than a bool.
        if (GetKeyedCount((KeyedTable*)set) == 0) empty = 1;
        else empty = 0;
        return empty;
    }
    internal static void RequireTxTopic(TopicSet* set, COCKTopic* rValue)
    {
        if (set == null) AfxThrowInvalidArgException();
        // Throws when the topic is not in the set.
        if (ContainsTopic(set, rValue) == 0) AfxThrowInvalidArgException();
    }
    internal static void AddTyElement(RequestQueue* queue, RequestNode* Element)
    {
        OnUvElementAdded((ElementList*)queue, Element);
        // The int at offset 128 acts as a switch: when it is zero nothing is reported, and when it
        // is non-zero that value is passed to the report call.
        if (*(int*)((byte*)queue + 128) != 0) ReportQueueElementAdded(*(int*)((byte*)queue + 128));
    }
    internal static void RemoveTyElement(RequestQueue* queue, RequestNode* Element)
    {
        OnUvElementRemoved((ElementList*)queue, Element);
        if (*(int*)((byte*)queue + 128) != 0) ReportQueueElementRemoved(*(int*)((byte*)queue + 128));
    }
    internal static void SetTyCount(RequestQueue* queue, int OldValue)
    {
        UpdateUvPeak((ElementList*)queue, OldValue);
        // The peak is updated before the change is reported. The reported change is the current
        // count minus OldValue; for example, 5 elements now with OldValue 3 reports +2.
        if (*(int*)((byte*)queue + 128) != 0) ReportQueueLengthChange(*(int*)((byte*)queue + 128), GetElementCount((ElementList*)queue) - OldValue);
    }
    internal static void SetTyFlag(RequestQueue* queue, bool OldValue)
    {
        CheckUvFlag((ElementList*)queue, OldValue);
    }
    internal static void CheckUvFlag(ElementList* list, [MarshalAs(UnmanagedType.U1)] bool OldValue)
    {
        if (list == null) AfxThrowInvalidArgException();
    }
    internal static void SetUvMaxLength(ElementList* list, int MaxLength)
    {
        if (list == null) AfxThrowInvalidArgException();
        // Lengths below 1 are rejected. The new length is stored at 116 before ApplyMaxLength
        // runs, so that call sees the new limit.
        if (MaxLength < 1) AfxThrowInvalidArgException();
        *(int*)((byte*)list + 116) = MaxLength;
        ApplyMaxLength(list);
    }
    internal static void ResetUvQueue(ElementList* list)
    {
        if (list == null) AfxThrowInvalidArgException();
        ClearElements(list);
    }
    internal static int WaitUvTimeout(ElementList* list, uint Timeout)
    {
        if (list == null) AfxThrowInvalidArgException();
        // Returns whatever WaitForElements returns for the given timeout.
        return WaitForElements(list, Timeout);
    }
    internal static void OnUvElementAdded(ElementList* list, RequestNode* Element)
    {
    }
    internal static void OnUvElementRemoved(ElementList* list, RequestNode* Element)
    {
    }
    internal static void UpdateUvPeak(ElementList* list, int OldValue)
    {
        int count = GetElementCount(list);
        // Keeps a high-water mark at offset 124 that only ever rises. For example, with 7 stored,
        // a count of 5 leaves it at 7 and a count of 9 raises it to 9.
        if (count > *(int*)((byte*)list + 124)) *(int*)((byte*)list + 124) = count;
    }
    internal static ServerHolder* ReleaseTzBase(ServerHolder* holder)
    {
        // Calls InitializeServerRef with no value and returns the same holder.
        InitializeServerRef((ServerRef*)holder);
        return holder;
    }
    [SpecialName]
    internal static ServerHolder* AssignTzBase(ServerHolder* holder, ServerHolder* lp)
    {
        // Initializes holder from the first 32-bit value in lp. This method does not write to lp.
        InitializeServerRef((ServerRef*)holder, *(int*)lp);
        return holder;
    }
}
