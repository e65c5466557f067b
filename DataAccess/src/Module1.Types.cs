// The native engine's own structs and enums, as Module1 names them. The engine reaches them through
// pointers and byte offsets, so a struct declares only the fields that code names.
using System.Runtime.InteropServices;

internal struct AddressSpaceHolder { }
internal struct AddressSpaceRef { }
/// <summary>
/// Explicit layout puts each field at its own byte offset. No field starts at 0, so the first four
/// bytes are never read or written through this struct. The pointer at 4 ends where the int at 8
/// begins only when pointers take four bytes, so this layout holds for a 32-bit process.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct ArrayMap
{
    /// <summary>
    /// This is a pointer to CAssoc pointers. One dereference yields a CAssoc*, and a second reaches
    /// a CAssoc, which has no fields of its own here.
    /// </summary>
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    /// <summary>
    /// C# reads these four bytes as a signed 32-bit int, so a stored value above 2,147,483,647
    /// shows up negative.
    /// </summary>
    [FieldOffset(8)] internal int m_nHashTableSize;
    /// <summary>
    /// ArrayMap.CAssoc is a different type from every other nested CAssoc in this file. A pointer
    /// read from one table can be stored in another table's field only through an explicit pointer
    /// cast.
    /// </summary>
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct ArrayMapHolder { }
/// <summary>
/// AssocArray has no layout attribute and no fields. Only its nested types are usable, and there
/// are no offsets to read through it.
/// </summary>
internal struct AssocArray
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct AuxiliaryHolder { }
internal struct AuxiliaryRef { }
internal struct BrowseHolder { }
internal struct BrowseRef { }
internal struct BstrHolder { }
/// <summary>
/// BucketMap repeats ArrayMap's offsets. ElementRef, IntMap, KeyedTable, LinkMap, LinkTable,
/// RequestMap, SetNodes and TopicTable share the same pair, each with its own nested types, and
/// PairList opens with it too.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct BucketMap
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct CAbstractAsyncActivity { }
internal struct CAbstractClient { }
internal struct CAbstractClientParameters { }
internal struct CAbstractClientWorkerThread { }
internal struct CAbstractCompletionObject { }
internal struct CAbstractConsumer { }
internal struct CAbstractRegistry { }
internal struct CAbstractSynEvent { }
internal struct CAbstractSynObject { }
internal struct CAbstractSynProvider { }
internal struct CallbackHolder { }
internal struct CallbackKeyStore { }
internal struct CApplicationRegistry { }
internal struct CBasicWorkerThread { }
internal struct CBuiltInStore { }
internal struct CClient { }
internal struct CClientParameters { }
internal struct CComError { }
internal struct CComFreeThreadPtr { }
internal struct CComInstantiationParameters { }
internal struct CComMarshalStreamPtr { }
internal struct CCompletable { }
internal struct CCompletionObject { }
internal struct CComVariantPlus { }
internal struct CConsumer { }
internal struct CCounted { }
internal struct CCounters { }
internal struct CDAInnerEvent { }
internal struct CDAInnerItem { }
internal struct CDataFieldDefinition { }
internal struct CDirtyFlag { }
internal struct CEDAAbstractEngine { }
internal struct CEDAAbstractItem { }
internal struct CEDAAbstractModule { }
internal struct CEDAEngineParameters { }
internal struct CEDAItemAlgorithmBase { }
internal struct CEDAMachine { }
internal struct CEDAMode { }
internal struct CEDAModeSettings { }
internal struct CEDATopic { }
internal struct CEDATopicParameters { }
internal struct CEDAWriteItemAlgorithm { }
internal struct CExcepInfo { }
internal struct CExecutable { }
internal struct CFinishable { }
internal struct CFixable { }
internal struct CFlushable { }
internal struct CGenericLock { }
internal struct CharValue { }
internal struct CHResult { }
internal struct CIndexed { }
internal struct CInhibitCountable { }
internal struct CInitializable { }
internal struct CLicense { }
internal struct CLicenseHandler { }
internal struct CLicenseStore { }
internal struct CLicensingRoot { }
internal struct CLicensor { }
internal struct ClientCallback { }
internal struct ClientHashTable
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct ClientInterface { }
/// <summary>
/// ClientList.CNode is empty, unlike the CNode in NodeChain and TreeNodes. So a ClientList.CNode
/// pointer cannot be followed to a next node through this declaration.
/// </summary>
internal struct ClientList
{
    internal struct CNode { }
}
internal struct ClientMap { }
internal struct ClientSink { }
internal struct ClientTopicSet { }
internal struct CLockable { }
internal struct CLRUManaged { }
internal struct CMachine { }
internal struct CMachineClient { }
internal struct CMachineParameters { }
internal struct CMultiAlgorithmSequencer { }
internal struct CNamed { }
internal struct COCKCallbackProcessorThread { }
internal struct COCKClient { }
internal struct COCKClientBrowseNodesEnum { }
internal struct COCKClientParameters { }
internal struct COCKConsumer { }
internal struct COCKFindTopicData { }
internal struct COCKItemDescriptor { }
internal struct COCKLink { }
internal struct COCKLinkCallback { }
internal struct COCKLinkParameters { }
internal struct COCKMachine { }
internal struct COCKMachineParameters { }
internal struct COCKMode { }
internal struct COCKModeParameters { }
internal struct COCKPropertyElementMap { }
internal struct COCKReadCompletionObject { }
internal struct COCKResponseProcessorThread { }
internal struct COCKTopic { }
internal struct COCKTopicDynamics { }
internal struct COCKTopicParameters { }
internal struct COCKTopicRequest { }
internal struct COCKTopicResponse { }
internal struct COCKTransaction { }
internal struct ComBase { }
internal struct CommonHolder { }
internal struct CommonRef { }
internal struct CompletionHolder { }
internal struct ConnectionPointHolder { }
internal struct ConnectionPointRef { }
internal struct COPCGroupParameters { }
internal struct COPCItemDef { }
internal struct COPCItemVQT { }
internal struct COPCServerStatus { }
internal struct CPerformable { }
internal struct CQueueStats { }
internal struct CReadyCountable { }
internal struct CReducingSynEvent { }
internal struct CReducingSynProvider { }
internal struct CRegistry { }
internal struct CRegistryLogger { }
internal struct CRegistryStore { }
internal struct CRequestable { }
internal struct CResetable { }
internal struct CResumable { }
internal struct CRunnable { }
internal struct CSafeArray { }
internal struct CStringEnumCallback { }
internal struct CStringListPlus { }
internal struct CSuspendable { }
internal struct CSynchronizedAlgorithm { }
internal struct CSynCriticalSection { }
internal struct CSynLock { }
internal struct CSynObject { }
internal struct CTrackUsage { }
internal struct CWSAEvent { }
internal struct ElementList { }
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct ElementRef
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct EnumHandle { }
internal struct EnumHolder { }
internal struct ErrorInfoPtr { }
internal struct ErrorInfoRef { }
internal struct FieldMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct AbstractClientMap { }
internal struct HandleHolder { }
internal struct HashMapBase
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct HashMapOfCounters
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct HashTable
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct ho { }
internal struct ij { }
/// <summary>
/// The struct has one pointer field and the default sequential layout. It is therefore exactly
/// pointer-sized, with the field at offset 0, so an EngineParamsHandle* and a void** address the
/// same bytes.
/// </summary>
internal unsafe struct EngineParamsHandle
{
    /// <summary>
    /// A default EngineParamsHandle holds a null pointer here, so m_Handle must be set before
    /// anything is read through it.
    /// </summary>
    internal void* m_Handle;
}
/// <summary>
/// MachineParamsHandle has the same shape as EngineParamsHandle but is a separate type. One cannot
/// be passed where the other is expected without a cast, which keeps the different handles apart.
/// </summary>
internal unsafe struct MachineParamsHandle
{
    internal void* m_Handle;
}
internal unsafe struct ClientParamsHandle
{
    internal void* m_Handle;
}
internal struct IntKeyMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
/// <summary>
/// IntMap has the same table layout as ArrayMap. IntKeyMap, though similarly named, declares no
/// layout or fields.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct IntMap
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct IntMapHolder { }
internal unsafe struct TopicParamsHandle
{
    internal void* m_Handle;
}
internal struct InnerItemPool { }
/// <summary>
/// EventHandlerHandle shares the single void* shape of the parameter handles. NativeRefSlot and
/// NativeValueSlot below do as well.
/// </summary>
internal unsafe struct EventHandlerHandle
{
    internal void* m_Handle;
}
internal struct it { }
internal struct ItemBinding { }
internal struct ItemIOHolder { }
internal struct ItemIORef { }
internal struct ItemMap { }
internal struct ItemPropertiesHolder { }
internal struct ItemPropertiesRef { }
internal struct ItemQueue { }
internal struct ItemQueueAlt { }
internal struct ItemQueueAltHolder { }
internal struct ItemQueueHolder { }
internal struct ItemResponseTable
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct ItemValue { }
internal struct InnerItemMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct KeyedTable
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct li { }
internal struct LicenseHolder { }
internal struct LicenseIdList { }
internal struct LicenseList
{
    internal struct CNode { }
}
internal struct LicenseMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct LicenseStoreList
{
    internal struct CNode { }
}
internal struct LicensorHolder { }
internal struct LinkHolder { }
/// <summary>
/// LinkMap and LinkTable have the same layout but are distinct types. A LinkMap* becomes a
/// LinkTable* only through an explicit pointer cast.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct LinkMap
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct LinkTable
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct ll { }
internal struct InnerEventErrorPart { }
internal struct LockedSection { }
internal struct LongKeyMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct LruCache { }
internal struct LruOwner { }
internal struct lv { }
/// <summary>
/// Unlike the void* handles, m_pT is a typed pointer, so reading through it needs no cast to
/// IUnknown*.
/// </summary>
internal unsafe struct MachineFieldHolder
{
    internal IUnknown* m_pT;
}
internal struct ManagedList
{
    internal struct CNode { }
}
internal struct NameBuffer { }
internal struct NarrowStringBuffer { }
internal unsafe struct NativeRefSlot
{
    internal void* m_Handle;
}
internal unsafe struct NativeValueSlot
{
    internal void* m_Handle;
}
/// <summary>
/// NodeChain places its head at 4, tail at 8, count at 12, free chain at 16 and blocks pointer at
/// 20. With four-byte pointers the last field ends at byte 24.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct NodeChain
{
    /// <summary>
    /// Head and tail give both ends of the chain. m_nCount at 12 is read as stored and is not
    /// computed by walking the nodes.
    /// </summary>
    [FieldOffset(4)] internal CNode* m_pNodeHead;
    [FieldOffset(8)] internal CNode* m_pNodeTail;
    [FieldOffset(12)] internal int m_nCount;
    /// <summary>
    /// The free chain is followed through each CNode's pNext, which for this nested CNode sits at
    /// offset 0.
    /// </summary>
    [FieldOffset(16)] internal CNode* m_pNodeFree;
    [FieldOffset(20)] internal CPlex* m_pBlocks;
    /// <summary>
    /// pNext is the only field and the layout is the default sequential one, so it sits at offset
    /// 0. Reading a CNode* as a CNode** therefore yields the next pointer.
    /// </summary>
    internal struct CNode { internal CNode* pNext; }
}
internal struct NodeList
{
    internal struct CNode { }
}
internal struct NodeList2
{
    internal struct CNode { }
}
internal struct NodeList3
{
    internal struct CNode { }
}
internal struct NodeStack
{
    internal struct CNode { }
}
internal struct ObjectSlot { }
internal struct OCKClientEnumNodesInfo { }
/// <summary>
/// PairList extends the table layout with a count at 12 and a free-entry pointer at 16. It is the
/// only map here that exposes either.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct PairList
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    /// <summary>
    /// Like m_nHashTableSize, this is a signed 32-bit read, so a stored value above 2,147,483,647
    /// appears negative.
    /// </summary>
    [FieldOffset(12)] internal int m_nCount;
    [FieldOffset(16)] internal CAssoc* m_pAssocFree;
    /// <summary>
    /// Here pNext sits at offset 8, not 0 as in NodeChain.CNode. A walk along this free chain must
    /// read 8 bytes into each CAssoc, and the first 8 bytes stay unnamed.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] internal struct CAssoc { [FieldOffset(8)] internal CAssoc* pNext; }
    internal struct CPair { }
}
internal struct PersistFileHolder { }
internal struct PersistFileRef { }
internal struct PublicGroupsHolder { }
internal struct PublicGroupsRef { }
internal struct AbstractClientSet { }
internal struct ReferenceCounter { }
internal struct RegistryLicenseHolder { }
internal struct RequestHolder { }
/// <summary>
/// RequestMap is another instance of the shared table layout, with its own nested CAssoc and CPair.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct RequestMap
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct RequestNode { }
internal struct RequestQueue { }
internal struct ServerHolder { }
internal struct ServerRef { }
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct SetNodes
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct StreamHolder { }
internal struct StreamRef { }
internal struct StringHashMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
/// <summary>
/// Only 2, 4 and 5 have names. An int cast from native memory may be any other value, which C#
/// accepts; for example, (tagCLIENTSTATE)3 prints "3", and Enum.IsDefined reports false for it.
/// </summary>
internal enum tagCLIENTSTATE
{
    Connecting = 2,
    Disconnecting = 4,
    Reconnecting = 5,
}
/// <summary>
/// This enum names no member, so its default is 0, and code can only compare it to values cast from
/// integers.
/// </summary>
internal enum tagCONSUMERSTATE { }
/// <summary>
/// The members are numbered implicitly: Red 0, Green 1, Yellow 2, Gray 3. Adding a member after
/// Green would make Yellow 3 and Gray 4.
/// </summary>
internal enum tagINDICATORCOLOR
{
    Red,
    Green,
    Yellow,
    Gray,
}
internal enum tagMACHINESTATE { }
internal enum tagOCKCALLBACKTYPE { }
/// <summary>
/// Implicit numbering runs from Idle 0 to Stopping 4, so default(tagOCKLINKSTATE) is Idle.
/// </summary>
internal enum tagOCKLINKSTATE
{
    Idle,
    Active,
    Failed,
    Starting,
    Stopping,
}
/// <summary>
/// The values are ItemsA 0, ItemsB 1, ItemsC 2 and OCKREQUESTTYPE_WRITE 3. Reordering these names
/// changes every number after the moved one.
/// </summary>
internal enum tagOCKREQUESTTYPE
{
    ItemsA,
    ItemsB,
    ItemsC,
    OCKREQUESTTYPE_WRITE,
}
internal enum tagOCKRESPONSETYPE { }
internal enum tagOCKTOPICSTATE { }
/// <summary>
/// Unlike the tag-named enums around it, this is an empty struct. No integer converts to it, so it
/// serves only as a pointer target like the other empty structs.
/// </summary>
internal struct tagOCKTRANSACTIONTYPE { }
internal struct TopicHolder { }
internal struct TopicSet { }
/// <summary>
/// TopicTable is the last of the maps that declare the hash table pointer at 4 and its size at 8.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct TopicTable
{
    [FieldOffset(4)] internal CAssoc** m_pHashTable;
    [FieldOffset(8)] internal int m_nHashTableSize;
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct TopicWrapper { }
internal struct TransactionTable { }
/// <summary>
/// TreeNodes has the same five offsets as NodeChain. Its nested CNode is a separate type, though,
/// so nodes from the two lists mix only through a cast.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct TreeNodes
{
    [FieldOffset(4)] internal CNode* m_pNodeHead;
    [FieldOffset(8)] internal CNode* m_pNodeTail;
    [FieldOffset(12)] internal int m_nCount;
    [FieldOffset(16)] internal CNode* m_pNodeFree;
    [FieldOffset(20)] internal CPlex* m_pBlocks;
    /// <summary>
    /// As in NodeChain.CNode, pNext is the sole field and so sits at offset 0.
    /// </summary>
    internal struct CNode { internal CNode* pNext; }
}
internal struct tw { }
internal struct tx { }
internal struct UintKeyMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct uj { }
internal struct StatsItemQueue { }
internal struct StatsItemQueueAlt { }
internal struct ur { }
internal struct ValueMap
{
    internal struct CAssoc { }
    internal struct CPair { }
}
internal struct WideStringBuffer { }

namespace ATL
{
    /// <summary>
    /// The structs from here on are in namespace ATL, so their full names carry that prefix. Code
    /// outside must import ATL or qualify the names, and they do not clash with the global structs
    /// above.
    /// </summary>
    internal struct BufferHolder { }
    internal struct CallbackNameStore { }
    internal struct CallbackVariantStore { }
    internal struct ComPointerFileTime { }
    internal struct ComPointerHResult { }
    internal struct ComPtrB { }
    internal struct ComPtrBaseB { }
    internal struct ComPtrBaseC { }
    internal struct ComPtrBaseD { }
    internal struct ComPtrBaseE { }
    internal struct ComPtrBaseF { }
    internal struct ComPtrBaseG { }
    internal struct ComPtrBaseH { }
    internal struct ComPtrBaseI { }
    internal struct ComPtrBaseJ { }
    internal struct ComPtrBaseK { }
    internal struct ComPtrBaseL { }
    internal struct ComPtrC { }
    internal struct ComPtrD { }
    internal struct ComPtrE { }
    internal struct ComPtrF { }
    internal struct ComPtrG { }
    internal struct ComPtrH { }
    internal struct ComPtrI { }
    internal struct ComPtrJ { }
    internal struct ComPtrK { }
    internal struct ComPtrL { }
    internal struct ContainerPtr { }
    internal struct EnumGuidPtr { }
    internal struct EnumGuidPtrHolder { }
    internal struct EnumGuidSlot { }
    internal struct EventSlot { }
    internal struct FreeThreadHolder { }
    internal struct hq { }
    internal struct ht { }
    internal struct ItemMgtPtr { }
    internal struct ItemMgtPtrBase { }
    internal struct lw { }
    internal struct mx { }
    internal struct my { }
    internal struct nb { }
    internal struct nd { }
    internal struct rc { }
    internal struct RegistryPtr { }
    internal struct rf { }
    internal struct CatRegisterPtrHolder { }
    internal struct MultiQIPtrHolder { }
    internal struct ri { }
    internal struct rk { }
    internal struct AnsiToWideBuffer { }
    internal struct CatRegisterComPtr { }
    internal struct ro { }
    internal struct MultiQIComPtr { }
    internal struct rq { }
    internal struct ServerEnumSlot { }
    internal struct ServerListPtr { }
    internal struct ServerListSlot { }
    internal struct ServerPtr { }
    internal struct ServerPtrBase { }
    internal struct StreamPtr { }
    internal struct StreamPtrAccess { }
    internal struct OPCServerComPtr { }
    internal struct CommonComPtr { }
    internal struct ContainerComPtr { }
    internal struct ItemPropertiesComPtr { }
    internal struct BrowseComPtr { }
    internal struct ue { }
    internal struct AddressSpaceComPtr { }
    internal struct ItemIOComPtr { }
    internal struct uh { }
    internal struct ui { }
    internal struct up { }
    internal struct OPCServerComPtrBase { }
    internal struct ux { }
    internal struct CommonComPtrBase { }
    internal struct uz { }
    internal struct ContainerComPtrBase { }
    internal struct vc { }
    internal struct ItemPropertiesComPtrBase { }
    internal struct ve { }
    internal struct BrowseComPtrBase { }
    internal struct vg { }
    internal struct AddressSpaceComPtrBase { }
    internal struct vj { }
    internal struct ItemIOComPtrBase { }
    internal struct vn { }
    internal struct LinkComObject { }
    internal struct vw { }
    internal struct vy { }
}
