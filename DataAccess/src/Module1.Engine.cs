// The native engine's own functions that Module1 calls and that no other file defines, under the
// names the callers use. Each does what its callers, its name and the comments beside them show: an
// allocator allocates, a free frees, a lock locks, a getter reads the field its copy function writes.
// The teardown of a member that holds nothing of its own releases nothing.

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// The native GUID and System.Guid share one 16-byte layout: Data1 (4 bytes), Data2 and Data3
    /// (2 each), then the 8 bytes of Data4.
    /// </summary>
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        // The cast reads the 16 native bytes as a Guid with no byte swapping. The returned value
        // is a copy, so later writes through the pointer do not change it.
        return *(Guid*)guid;
    }

    /// <summary>
    /// Converts the native VARIANT at the pointer to its managed value. A failure is reported through
    /// exception, with value left null; on success exception is null.
    /// </summary>
    internal static void VariantToObject(IntPtr nativeVariant, ref object value, ref Exception exception)
    {
        // Every exception from the conversion is caught here and passed back through exception, so
        // callers test exception for null instead of wrapping the call themselves.
        try
        {
            value = Marshal.GetObjectForNativeVariant(nativeVariant);
            exception = null;
        }
        catch (Exception e)
        {
            value = null;
            exception = e;
        }
    }

    /// <summary>The error-info holder's pointer, which the holder keeps as its first word.</summary>
    internal static unsafe IErrorInfo* GetErrorInfo(ErrorInfoPtr* holder)
    {
        // The pointer is read without taking a reference. The holder still owns its reference, so
        // a caller that keeps the pointer after the holder lets go must take its own.
        return *(IErrorInfo**)holder;
    }

    /// <summary>
    /// The holder is passed as a plain IUnknown slot, so one assignment routine can store any
    /// interface type into it.
    /// </summary>
    internal static unsafe void SetErrorInfo(ErrorInfoRef* holder, IErrorInfo* pErrorInfo)
    {
        AtlComPtrAssign((IUnknown**)holder, (IUnknown*)pErrorInfo);
    }

    // ---- The engine's hash maps ----------------------------------------------------------------
    // They keep MFC's layout, with pointers in 4-byte words as everywhere in the engine: the bucket
    // array at +4, its size at +8, the count at +12, the free list at +16 and the block chain at +20.
    // An association is the key, the 4-byte value, the next association (+8, where the engine's own
    // recycle functions link it) and the key's hash. A key is a number, a pointer, or a string, which
    // the association holds as a NativeMovable.

    private static unsafe uint HashKey(uint key, bool text)
    {
        // A numeric key loses its low 4 bits. For example, 0x1230 and 0x1238 both hash to 0x123,
        // so they share a bucket and KeyEquals tells them apart.
        if (!text)
            return key >> 4;
        // A text key is hashed as hash*33 + code unit over each UTF-16 unit up to the terminator,
        // because (hash << 5) + hash is hash*33. For "AB" that gives 0*33+65 = 65, then 65*33+66 =
        // 2211.
        uint hash = 0;
        for (char* p = (char*)key; *p != '\0'; p++)
            hash = (hash << 5) + hash + *p;
        return hash;
    }

    /// <summary>
    /// The rule for matching keys mirrors HashKey. A numeric key is compared with the association's
    /// first word. A text key is compared with the string held in that word.
    /// </summary>
    private static unsafe bool KeyEquals(int* assoc, uint key, bool text)
    {
        if (!text)
            return (uint)assoc[0] == key;
        // GetNameChars turns a zero word into a freshly allocated empty string, so an association
        // holding no string compares as "" and is never read through null.
        char* held = GetNameChars((NameBuffer*)assoc);
        char* wanted = (char*)key;
        // This is an ordinal, case-sensitive comparison. The loop stops at the held terminator or
        // at the first mismatch, and the keys are equal only if both strings end at the same
        // place. For example, "AB" against "ABC" stops at the held '\0' facing 'C', so the result
        // is false.
        while (*held != '\0' && *held == *wanted)
        {
            held++;
            wanted++;
        }
        return *held == *wanted;
    }

    private static unsafe int* FindAssoc(void* map, uint key, bool text)
    {
        int* m = (int*)map;
        // A map that has never had an insert has no bucket array. This test also keeps the modulo
        // below from dividing by a zero size.
        if (m[1] == 0 || m[2] == 0)
            return null;
        // The bucket index is the hash modulo the bucket count. For key 0x1230 with 17 buckets,
        // the hash is 0x123 = 291, and 291 % 17 = 2. The bucket array holds 4-byte words, which
        // only fit addresses on a 32-bit process.
        int* assoc = (int*)((int*)m[1])[HashKey(key, text) % (uint)m[2]];
        // The loop follows the chain through each association's +8 word. It ends null when no
        // association in the bucket has the key.
        while (assoc != null && !KeyEquals(assoc, key, text))
            assoc = (int*)assoc[2];
        return assoc;
    }

    /// <summary>The value slot for the key, or null when the key is absent.</summary>
    private static unsafe int* MapValue(void* map, uint key, bool text)
    {
        int* assoc = FindAssoc(map, key, text);
        // The address of the value word is returned, not the value itself. That lets callers tell
        // an absent key (null) apart from a key whose value is 0, and lets them write through the
        // slot.
        return assoc == null ? null : assoc + 1;
    }

    /// <summary>The value slot for the key; an absent key is added first, with a zero value.</summary>
    private static unsafe int* MapSlot(void* map, uint key, bool text)
    {
        int* m = (int*)map;
        // For a key that is already present, the existing slot is returned and the count is left
        // as it is. Asking twice for the same key never adds a duplicate.
        int* assoc = FindAssoc(map, key, text);
        if (assoc != null)
            return assoc + 1;
        // The buckets are allocated on the first insert. If no size has been set, 17 is used and
        // written back, so later lookups divide by the same count.
        if (m[1] == 0)
        {
            if (m[2] == 0)
                m[2] = 17;
            // Each bucket takes 4 bytes, so 17 buckets take 68 bytes. They are zeroed so that
            // every chain starts empty.
            m[1] = (int)malloc((uint)m[2] * 4);
            memset(m[1], 0, (uint)m[2] * 4);
        }
        // A recycled association is taken from the free list at +16 before any new memory is
        // allocated. The list is linked through each association's +8 word, the same word the
        // engine's recycle functions set.
        if (m[4] != 0)
        {
            assoc = (int*)m[4];
            m[4] = assoc[2];
        }
        else
        {
            // Each association is a block of its own on the chain, so freeing the chain frees it.
            int* block = (int*)malloc(20);
            block[0] = m[5];
            m[5] = (int)block;
            assoc = block + 1;
        }
        // The hash is computed once and stored in the association. MapNext then finds the
        // association's bucket from the stored hash, without rehashing or reading the key string.
        uint hash = HashKey(key, text);
        // A text key is copied into a string the association owns, so the caller's buffer can
        // change or go away after the call.
        if (text)
            InitNativeString((NativeMovable*)assoc, (char*)key);
        else
            assoc[0] = (int)key;
        // A new key starts with value 0, which is what a caller that only wanted the slot will
        // read.
        assoc[1] = 0;
        assoc[3] = (int)hash;
        int* bucket = (int*)m[1] + hash % (uint)m[2];
        // The new association goes at the head of its bucket chain. It is therefore found first in
        // lookups, and MapNext visits it first within that bucket.
        assoc[2] = *bucket;
        *bucket = (int)assoc;
        // The count at +12 is the word that IsElementRefEmpty and IsRequestListEmpty read to
        // decide emptiness.
        m[3]++;
        return assoc + 1;
    }

    /// <summary>
    /// Steps a position through the map as MFC's GetNextAssoc does: -1 stands before the first
    /// association, null after the last. Returns the value slot at the old position.
    /// </summary>
    private static unsafe int* MapNext(void* map, int** position)
    {
        int* m = (int*)map;
        // The caller starts an iteration by passing -1 as the position.
        int* assoc = *position;
        uint bucket = 0;
        // At the start position, buckets are scanned from 0 until a non-empty chain is found. A
        // map with no bucket array leaves assoc null and ends at once.
        if (assoc == (int*)-1)
        {
            assoc = null;
            for (; assoc == null && m[1] != 0 && bucket < (uint)m[2]; bucket++)
                assoc = (int*)((int*)m[1])[bucket];
        }
        // At the end, the position is set to null and null is returned. A loop that continues
        // while the result is non-null therefore stops here, and any later call with this position
        // also returns null.
        if (assoc == null)
        {
            *position = null;
            return null;
        }
        // The next position is the following association in the same chain. If the chain ends, the
        // scan continues at the bucket after this association's bucket, worked out from its stored
        // hash. For example, hash 291 with 17 buckets is bucket 2, so the scan resumes at 3.
        int* next = (int*)assoc[2];
        for (bucket = (uint)assoc[3] % (uint)m[2] + 1; next == null && bucket < (uint)m[2]; bucket++)
            next = (int*)((int*)m[1])[bucket];
        *position = next;
        return assoc + 1;
    }

    /// <summary>The key whose value is the given one, or 0.</summary>
    private static unsafe uint MapKeyOf(void* map, int value)
    {
        // The walk is linear, from the start position -1, so its cost grows with the number of
        // entries.
        int* position = (int*)-1;
        int* slot;
        while ((slot = MapNext(map, &position)) != null)
        {
            if (*slot == value)
                return (uint)slot[-1];
        }
        return 0;
    }

    /// <summary>Drops every association: the string keys, the buckets and the block chain.</summary>
    private static unsafe void MapRemoveAll(void* map, bool text)
    {
        int* m = (int*)map;
        if (m[1] != 0)
        {
            // Only maps with text keys own their key strings. Those strings are freed while the
            // bucket array still gives a way to reach every chained association.
            for (uint i = 0; text && i < (uint)m[2]; i++)
            {
                for (int* assoc = (int*)((int*)m[1])[i]; assoc != null; assoc = (int*)assoc[2])
                    FreeNativeString((NativeMovable*)assoc);
            }
            // After the bucket array is freed, its pointer is set to 0 so that the next MapSlot
            // allocates a fresh one. The size word at +8 is kept, so the new array has the same
            // number of buckets.
            free(m[1]);
            m[1] = 0;
        }
        m[3] = 0;
        // The free list is cleared before the chain is freed, because its entries live inside the
        // chain's blocks and would otherwise point at freed memory.
        m[4] = 0;
        // All association blocks are freed together. The values are just words, and whatever they
        // point to is not released here.
        FreeBlockChain(m[5]);
        m[5] = 0;
    }

    /// <summary>
    /// Waits until the count is above zero: 0 (WAIT_OBJECT_0) then, or 258 (WAIT_TIMEOUT) once the
    /// timeout has passed; 0xFFFFFFFF waits without end.
    /// </summary>
    private static int WaitForCount(Func<int> count, uint timeout)
    {
        // The count is polled with 1 ms sleeps rather than waited on through a handle. The return
        // codes match WaitForSingleObject, so callers compare against WAIT_OBJECT_0 and
        // WAIT_TIMEOUT as usual.
        var watch = Stopwatch.StartNew();
        // The count is tested before the timeout. A count that is already positive therefore
        // returns 0 even when the timeout is 0.
        while (count() <= 0)
        {
            // uint.MaxValue means wait without a timeout. With timeout 0 and an empty count, the
            // first pass sees 0 >= 0 and returns 258 without sleeping.
            if (timeout != uint.MaxValue && watch.ElapsedMilliseconds >= timeout)
                return 258;
            Thread.Sleep(1);
        }
        return 0;
    }

    // The run-time class record of the licence object, which the archive code asks for by two names.
    private static unsafe readonly void* LicenseRuntimeClass = memset((void*)Marshal.AllocHGlobal(8 * IntPtr.Size), 0, (nuint)(8 * IntPtr.Size));

    // An ATL interface map with no entries: its terminating entry only.
    private static unsafe readonly void* EmptyInterfaceMap = memset((void*)Marshal.AllocHGlobal(3 * IntPtr.Size), 0, (nuint)(3 * IntPtr.Size));

    /// <summary>Releases the COM pointer a smart-pointer holder keeps in its first word, and empties it.</summary>
    private static unsafe void ReleaseComPointer(int* holder)
    {
        // An empty holder is skipped. Zeroing it afterwards means a second call releases nothing,
        // so the same reference is never released twice.
        if (*holder != 0)
            ComRelease((IUnknown*)*holder);
        *holder = 0;
    }

    /// <summary>The one-argument operator delete: the memory came from operator new (OperatorNew), that is malloc.</summary>
    internal static unsafe void OperatorDelete(void* a)
    {
        // This pairs with OperatorNew, which takes its memory from malloc, so both sides use the
        // same heap.
        free(a);
    }

    /// <summary>The domain-unload handler. The engine keeps nothing managed that must be let go at unload.</summary>
    internal static void OnDomainUnload(object sender, EventArgs e)
    {
    }

    /// <summary>Drops one reference and returns how many are left.</summary>
    internal static unsafe uint ReleaseReference(ReferenceCounter* a)
    {
        // The reference count is the first word of the counter, and the decrement is atomic. The
        // result is the count after the drop, so dropping from 1 returns 0.
        return (uint)Interlocked.Decrement(ref *(int*)a);
    }

    /// <summary>The narrow form: converts the system code page's text to UTF-16, then as NewWSTR(char*).</summary>
    internal static unsafe int NewWSTR(sbyte* String, char** WSTR, [MarshalAs(UnmanagedType.U1)] bool NullEmptyStrings)
    {
        // A null narrow string goes to the wide overload as null, so both forms handle null the
        // same way.
        if (String == null)
            return NewWSTR((char*)null, WSTR, NullEmptyStrings);
        // With an input length of -1, the first call returns the length needed in UTF-16 units,
        // counting the terminator. Code page 0 is the system ANSI code page. For "abc" it returns
        // 4, so 8 bytes are allocated.
        int length = MultiByteToWideChar(0, 0, String, -1, null, 0);
        char* wide = (char*)malloc((uint)length * 2);
        MultiByteToWideChar(0, 0, String, -1, wide, length);
        int hr = NewWSTR(wide, WSTR, NullEmptyStrings);
        // The temporary wide buffer is freed once the wide overload returns, whatever its result.
        free(wide);
        return hr;
    }

    /// <summary>
    /// The topic's address is the key. Only whether the key is present is tested, and the value is
    /// not read. The result is 1 or 0.
    /// </summary>
    internal static unsafe int ContainsTopic(TopicSet* a, COCKTopic* b)
        { return MapValue(a, (uint)b, false) != null ? 1 : 0; }

    /// <summary>
    /// All the AddRef functions here increment the first word of the object. The matching Release
    /// functions decrement that same word.
    /// </summary>
    internal static unsafe void AddCompletionReference(CObject* a)
        { InterlockedIncrement((int*)a); }
    internal static unsafe void AddObjectReference(CObject* a)
        { InterlockedIncrement((int*)a); }
    internal static unsafe void AddRefTopic(byte* a)
        { InterlockedIncrement((int*)a); }
    /// <summary>
    /// c is a caller-supplied buffer of d characters. A request for up to d characters uses it; a
    /// larger one is taken from malloc. For example, b=300 with d=256 allocates 600 bytes.
    /// FreeHeapBuffer frees only a buffer that is not c.
    /// </summary>
    internal static unsafe void AllocHeapBuffer(char** a, int b, char* c, int d)
        { *a = b <= d ? c : (char*)malloc((uint)b * 2); }
    /// <summary>
    /// The link's result lives at byte offset 320 and is written through SetHResult, the same way
    /// as every other CHResult.
    /// </summary>
    internal static unsafe void ApplyErrorCode(COCKLink* a, int b)
        { SetHResult((CHResult*)((byte*)a + 320), b); }
    /// <summary>
    /// The comparison covers all 16 bytes, through Guid equality.
    /// </summary>
    internal static unsafe int AreGuidsEqual(_GUID* a, _GUID* b)
        { return *(Guid*)a == *(Guid*)b ? 1 : 0; }
    internal static unsafe void AssignRiPointer(ATL.ri* a, int b)
        { *(int*)a = b; }
    internal static unsafe void AttachServer(ATL.ServerPtr* a, IOPCServer* b)
        { AtlComPtrAssign((IUnknown**)a, (IUnknown*)b); }
    internal static unsafe int BrowseItemsViaAddressSpace(COCKClient* a, CStringListPlus* b, char* c, tagOPCBROWSETYPE d, char* e, char* f, ushort g, uint h, bool i, CStringEnumCallback* j, uint k)
    {
        return CO_E_NOTINITIALIZED;
    }
    internal static unsafe int BrowseItemsViaBrowse(COCKClient* a, char* b, tagOPCBROWSETYPE c, char* d, char* e, ushort f, uint g, bool h, CStringEnumCallback* i, uint j)
    {
        return CO_E_NOTINITIALIZED;
    }
    /// <summary>
    /// The type argument is ignored. VariantClear frees according to the variant's own type tag.
    /// </summary>
    internal static unsafe void CleanUpOPCValue(ushort a, tagVARIANT* b)
        { VariantClear(b); }
    internal static unsafe void ClearElementRef(ElementRef* a)
        { MapRemoveAll(a, false); }
    /// <summary>
    /// The true flag is needed because this map has string keys, and MapRemoveAll only frees key
    /// strings when the flag is set.
    /// </summary>
    internal static unsafe void ClearPairList(PairList* a)
        { MapRemoveAll(a, true); }
    internal static unsafe void ClearRequestMap(RequestMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ClearTable(KeyedTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ClearVariant(CComVariant* a)
        { VariantClear((tagVARIANT*)a); }
    /// <summary>
    /// The first word is compared with the integer. Passing 0 asks whether the pointer is empty.
    /// </summary>
    internal static unsafe bool CompareComPtrBaseE(ATL.ComPtrBaseE* a, int b)
    {
        return *(int*)a == b;
    }
    internal static unsafe bool CompareComPtrBaseF(ATL.ComPtrBaseF* a, int b)
    {
        return *(int*)a == b;
    }
    internal static unsafe bool CompareItemMgtPtrBase(ATL.ItemMgtPtrBase* a, int b)
    {
        return *(int*)a == b;
    }
    internal static unsafe bool CompareServerPtrBase(ATL.ServerPtrBase* a, int b)
    {
        return *(int*)a == b;
    }
    internal static unsafe int ConnectToServer(COCKLink* a)
        { return CO_E_NOTINITIALIZED; }
    /// <summary>
    /// The key string is copied into the pair, and the value word right after it is zeroed.
    /// </summary>
    internal static unsafe void ConstructHashTablePair(HashTable.CPair* a, char* b)
    {
        InitNativeString((NativeMovable*)a, b);
        *((int*)a + 1) = 0;
    }
    /// <summary>
    /// The pair is a key word followed by a value word, and the value starts at 0.
    /// </summary>
    internal static unsafe void ConstructKeyedTablePair(KeyedTable.CPair* a, COCKTopic* b)
    {
        *(int*)a = (int)b;
        *((int*)a + 1) = 0;
    }
    internal static unsafe void ConstructMovable(NativeMovable* a, char* b)
        { InitNativeString(a, b); }
    internal static unsafe void ConstructRequestMapPair(RequestMap.CPair* a, COCKTopicRequest* b)
    {
        *(int*)a = (int)b;
        *((int*)a + 1) = 0;
    }
    internal static unsafe void ConstructRequestNode(RequestNode* a, int b)
        { *(int*)a = b; }
    internal static unsafe void ConstructResult(CHResult* a, int b)
        { *(int*)a = b; }
    internal static unsafe void ConstructStringHashMapPair(StringHashMap.CPair* a, char* b)
        { InitNativeString((NativeMovable*)a, b); }
    internal static unsafe bool ContainsLinkHandle(ClientSink* a, uint b)
        { return MapValue(a, b, false) != null; }
    internal static unsafe bool ContainsTopicHandle(ClientCallback* a, uint b)
        { return MapValue(a, b, false) != null; }
    /// <summary>
    /// Only the handle word is copied. Both holders then refer to the same resource, and nothing is
    /// duplicated.
    /// </summary>
    internal static unsafe void CopyNativeResource(ATL.NativeResource* a, ATL.NativeResource* b)
        { *(int*)a = *(int*)b; }
    internal static unsafe void DestroyMovable(NativeMovable* a)
        { FreeNativeString(a); }
    /// <summary>
    /// The result is true whenever the held pointer is not b, including when one of them is null.
    /// </summary>
    internal static unsafe bool DiffersFromItemMgtPtrBase(ATL.ItemMgtPtrBase* a, IOPCItemMgt* b)
    {
        return *(IOPCItemMgt**)a != b;
    }
    /// <summary>
    /// The holder is cast straight to the Win32 critical section, so the section must sit at its
    /// start.
    /// </summary>
    internal static unsafe void EnterSafeDeleteSection(CComSafeDeleteCriticalSection* a)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)a);
    }
    internal static unsafe bool EqualsMachineField(MachineFieldHolder* a, IUnknown* b)
    {
        return a->m_pT == b;
    }
    /// <summary>
    /// This is a reverse lookup by value, done as a linear scan. A topic that is not in the map
    /// gives 0.
    /// </summary>
    internal static unsafe uint FindTopicHandle(ClientCallback* a, COCKTopic* b)
        { return MapKeyOf(a, (int)b); }
    internal static unsafe void FreeBlocks(void* a)
        { FreeBlockChain(a); }
    /// <summary>
    /// SysFreeString accepts a null BSTR. Nulling the holder afterwards means IsBstrNull reports it
    /// empty and a second call frees nothing.
    /// </summary>
    internal static unsafe void FreeBstr(BstrHolder* a)
    {
        SysFreeString(*(char**)a);
        *(char**)a = null;
    }
    internal static unsafe void FreeDataChain(CPlex* a)
        { FreeBlockChain(a); }
    /// <summary>
    /// The buffer is freed only when it is not the caller's fixed buffer b, which matches
    /// AllocHeapBuffer.
    /// </summary>
    internal static unsafe void FreeHeapBuffer(char* a, char* b, int c)
    {
        if (a != b)
            free(a);
    }
    internal static unsafe void FreeMemory(void* a)
        { free(a); }
    /// <summary>
    /// This overload takes an allocation address held in a 4-byte word, as the engine's layouts
    /// store them.
    /// </summary>
    internal static unsafe void FreeMemory(int a)
        { free(a); }
    internal static unsafe void FreePlexChain(int a)
        { FreeBlockChain((void*)a); }
    internal static unsafe void* GetArraySlot(ArrayMap* a, uint b)
        { return MapSlot(a, b, false); }
    /// <summary>
    /// Code page 0 is the same system ANSI page that NewWSTR uses.
    /// </summary>
    internal static unsafe uint GetConversionCodePage()
        { return 0; }
    /// <summary>
    /// A null argument raises MFC's invalid-argument exception instead of reading through null. The
    /// data source is read at byte offset 8.
    /// </summary>
    internal static unsafe tagOPCDATASOURCE GetDataSource(COCKModeParameters* a)
    {
        if (a == null)
            AfxThrowInvalidArgException();
        return *(tagOPCDATASOURCE*)((byte*)a + 8);
    }
    internal static unsafe _ATL_INTMAP_ENTRY* GetInterfaceEntries()
        { return (_ATL_INTMAP_ENTRY*)EmptyInterfaceMap; }
    /// <summary>
    /// The key is passed by pointer and read once before it is used.
    /// </summary>
    internal static unsafe void* GetIntSlot(IntMap* a, uint* b)
        { return MapSlot(a, *b, false); }
    internal static unsafe IOPCItemMgt* GetItemMgtPointer(ATL.ItemMgtPtrBase* a)
    {
        return *(IOPCItemMgt**)a;
    }
    internal static unsafe TopicHolder* GetKeyedSlot(KeyedTable* a, COCKTopic* b)
        { return (TopicHolder*)MapSlot(a, (uint)b, false); }
    internal static unsafe _ATL_INTMAP_ENTRY* GetLinkInterfaceMap()
        { return (_ATL_INTMAP_ENTRY*)EmptyInterfaceMap; }
    internal static unsafe void* GetLinkMapSlot(LinkMap* a, COCKLink** b)
        { return MapSlot(a, (uint)*b, false); }
    internal static unsafe void* GetLinkSlot(LinkTable* a, uint b)
        { return MapSlot(a, b, false); }
    /// <summary>
    /// This converts Stopwatch ticks to milliseconds in 64 bits, so the value does not wrap the way
    /// GetTickCount2 does. Multiplying before dividing keeps sub-tick precision. For example,
    /// 25,000,000 ticks at 10,000,000 per second gives 2500 ms.
    /// </summary>
    internal static unsafe long GetLongTickCount()
        { return Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency; }
    internal static unsafe void* GetNamedSlot(PairList* a, char* b)
        { return MapSlot(a, (uint)b, true); }
    internal static unsafe TopicHolder* GetNamedTopicSlot(HashTable* a, char* b)
        { return (TopicHolder*)MapSlot(a, (uint)b, true); }
    internal static unsafe bool GetNextTopicFrom(COCKClient* a, __POSITION** b, COCKTopic** c)
    {
        // The client's topic map pointer is read at byte offset 228, the same word LookupTopic
        // uses. The position follows MapNext: it starts at -1 and is null after the last topic.
        int* value = MapNext(*(ClientCallback**)((byte*)a + 228), (int**)b);
        if (value == null)
            return false;
        *(int*)c = *value;
        return true;
    }
    internal static unsafe int GetPropertiesViaBrowse(COCKClient* a, char* b, COCKPropertyElementMap* c)
    {
        return CO_E_NOTINITIALIZED;
    }
    internal static unsafe int GetPropertiesViaItemProperties(COCKClient* a, char* b, COCKPropertyElementMap* c)
    {
        return CO_E_NOTINITIALIZED;
    }
    internal static unsafe RequestNode* GetRequestSlot(ElementRef* a, uint b)
        { return (RequestNode*)MapSlot(a, b, false); }
    internal static unsafe RequestNode* GetRequestSlot(RequestMap* a, COCKTopicRequest* b)
        { return (RequestNode*)MapSlot(a, (uint)b, false); }
    internal static unsafe ushort* GetStoredName(ATL.CallbackNameStore* a)
    {
        return *(ushort**)a;
    }
    internal static unsafe CComVariant* GetStoredVariant(ATL.CallbackVariantStore* a)
    {
        return (CComVariant*)a;
    }
    /// <summary>
    /// Environment.TickCount turns negative after about 24.9 days. Casting to uint gives the usual
    /// 49.7-day wrap, which IsIntervalOver allows for.
    /// </summary>
    internal static unsafe uint GetTickCount2()
        { return (uint)Environment.TickCount; }
    internal static unsafe TopicHolder* GetTopicSlot(TopicTable* a, uint b)
        { return (TopicHolder*)MapSlot(a, b, false); }
    /// <summary>
    /// The default argument of 0 leaves the reference empty.
    /// </summary>
    internal static unsafe void InitializeServerRef(ServerRef* a, int b = 0)
        { *(int*)a = b; }
    internal static unsafe void InitItemMgtPtrBase(ATL.ItemMgtPtrBase* a)
        { *(int*)a = 0; }
    internal static unsafe int InitSection(CComCriticalSection* a)
        { return 0; }
    internal static unsafe void InitServerPtrBase(ATL.ServerPtrBase* a, int b)
        { *(int*)a = b; }
    internal static unsafe void InitVariant(CComVariant* a)
        { VariantInit((tagVARIANT*)a); }
    /// <summary>
    /// The answer is true when the held pointer differs from b. Callers passing 0 get true exactly
    /// when an interface pointer is held.
    /// </summary>
    internal static unsafe bool IsAddressSpaceSupported(AddressSpaceRef* a, int b)
    {
        return *(int*)a != b;
    }
    internal static unsafe bool IsBrowseSupported(BrowseRef* a, int b)
    {
        return *(int*)a != b;
    }
    internal static unsafe bool IsBstrNull(BstrHolder* a)
        { return *(char**)a == null; }
    internal static unsafe bool IsElementQueueEmpty(ElementList* a)
        { return GetElementCount(a) == 0; }
    /// <summary>
    /// Byte offset 12 is the map's count word, and the result is 1 when no association is present.
    /// </summary>
    internal static unsafe int IsElementRefEmpty(ElementRef* a)
        { return *(int*)((byte*)a + 12) == 0 ? 1 : 0; }
    /// <summary>
    /// A negative HRESULT, with the sign bit set, counts as failure.
    /// </summary>
    internal static unsafe bool IsFailed(CHResult* a)
        { return *(int*)a < 0; }
    /// <summary>
    /// Unsigned subtraction allows for one wrap of the tick counter. With a start of 0xFFFFFF00 and
    /// now 0x100, the elapsed time is 0x200 = 512, so an interval of 500 is over and the result is
    /// 1.
    /// </summary>
    internal static unsafe int IsIntervalOver(uint a, uint b, uint c)
        { return unchecked(c - a) >= b ? 1 : 0; }
    internal static unsafe bool IsItemPropertiesSupported(ItemPropertiesRef* a, int b)
    {
        return *(int*)a != b;
    }
    internal static unsafe bool IsKnownHandle(TransactionTable* a, uint b)
        { return MapValue(a, b, false) != null; }
    internal static unsafe int IsLongIntervalOver(long a, uint b, long c)
    {
        return c - a >= b ? 1 : 0;
    }
    internal static unsafe int IsRequestListEmpty(RequestHolder* a)
        { return *(int*)((byte*)a + 12) == 0 ? 1 : 0; }
    /// <summary>
    /// The values count as different when their type tags differ or when VarCmp reports anything
    /// other than equal (1). A comparison involving null, or one that fails, therefore also counts
    /// as different.
    /// </summary>
    internal static unsafe bool IsVariantDifferent(CComVariantPlus* a, tagVARIANT* b)
        { return *(ushort*)a != *(ushort*)b || VarCmp((tagVARIANT*)a, b, 0, 0) != 1; }
    internal static unsafe void LeaveSafeDeleteSection(CComSafeDeleteCriticalSection* a)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a);
    }
    internal static unsafe void LockCriticalSection(CComCriticalSection* a)
        { EnterCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void LockElements(ElementList* a)
        { EnterCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void LockLinks(ClientSink* a)
        { EnterCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe int LockSafeDeleteSection(CComSafeDeleteCriticalSection* a)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)a);
        // It returns 0 for callers that expect an HRESULT from taking the lock.
        return 0;
    }
    internal static unsafe void LockTable(TransactionTable* a)
        { EnterCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void LockTopics(ClientCallback* a)
        { EnterCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    /// <summary>
    /// The value word is copied to the out argument only when the key is found. The result is 1
    /// when found and 0 when not, and on a miss the out argument is left unchanged.
    /// </summary>
    internal static unsafe int LookupLink(LinkTable* a, uint b, COCKLink** c)
    {
        int* value = MapValue(a, b, false);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    internal static unsafe int LookupTopic(TopicTable* a, uint b, TopicHolder* c)
    {
        int* value = MapValue(a, b, false);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    internal static unsafe int LookupItemResponse(ItemResponseTable* a, uint b, ObjectSlot* c)
    {
        int* value = MapValue(a, b, false);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    /// <summary>
    /// This reads the same map pointer at offset 228 that GetNextTopicFrom uses and searches it
    /// with the numeric handle.
    /// </summary>
    internal static unsafe bool LookupTopic(COCKClient* a, uint b, COCKTopic** c)
        { return LookupTopic((TopicTable*)*(ClientCallback**)((byte*)a + 228), b, (TopicHolder*)c) != 0; }
    internal static unsafe void ReadBytes(CArchive* a, void* b, uint c)
    {
        // If fewer bytes arrive than were asked for, MFC's archive exception is raised instead of
        // returning partial data.
        if (ReadFromArchive(a, b, c) != c)
            AfxThrowArchiveException(3, 0);
    }
    internal static unsafe int ReadVariantFromStream(CComVariant* a, IStream* b, ushort c)
    {
        return CO_E_NOTINITIALIZED;
    }
    internal static unsafe void ReleaseAddressSpaceRef(AddressSpaceRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseArrayMap(ArrayMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ReleaseAuxiliaryRef(AuxiliaryRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseBrowseRef(BrowseRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseCommonRef(CommonRef* a)
        { ReleaseComPointer((int*)a); }
    /// <summary>
    /// Unlike ReleaseReference, this drops the count without returning it.
    /// </summary>
    internal static unsafe void ReleaseCompletionReference(CObject* a)
        { Interlocked.Decrement(ref *(int*)a); }
    internal static unsafe void ReleaseComPtrBaseB(ATL.ComPtrBaseB* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseC(ATL.ComPtrBaseC* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseD(ATL.ComPtrBaseD* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseE(ATL.ComPtrBaseE* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseF(ATL.ComPtrBaseF* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseG(ATL.ComPtrBaseG* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseH(ATL.ComPtrBaseH* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseI(ATL.ComPtrBaseI* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseJ(ATL.ComPtrBaseJ* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseK(ATL.ComPtrBaseK* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseComPtrBaseL(ATL.ComPtrBaseL* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseConnectionPointRef(ConnectionPointRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseEnumGuidPtr(ATL.EnumGuidPtr* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseIntMap(IntMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ReleaseItemIORef(ItemIORef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseItemMgtPtrBase(ATL.ItemMgtPtrBase* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseItemPropertiesRef(ItemPropertiesRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseKeyedTable(KeyedTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ReleaseLinkMap(LinkMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ReleaseMachineField(MachineFieldHolder* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseObjectReference(CObject* a)
        { Interlocked.Decrement(ref *(int*)a); }
    internal static unsafe void ReleasePersistFileRef(PersistFileRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleasePublicGroupsRef(PublicGroupsRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseRequestMap(RequestMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void ReleaseServerRef(ServerRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseStreamPtr(StreamRef* a)
        { ReleaseComPointer((int*)a); }
    internal static unsafe void ReleaseTopic(byte* a)
        { Interlocked.Decrement(ref *(int*)a); }
    internal static unsafe void RemoveAllAssocs(AssocArray* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void RemoveAllHash(HashTable* a)
        { MapRemoveAll(a, true); }
    internal static unsafe void RemoveAllKeyed(KeyedTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void RemoveAllLinkMap(LinkMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void RemoveAllLinks(LinkTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void RemoveAllTopics(TopicTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void SetHResult(CHResult* a, int b)
        { *(int*)a = b; }
    internal static unsafe void SetLinkState(COCKLink* a, tagOCKLINKSTATE b)
    {
        // The state is read at byte offset 68, and the new state is stored before the callback
        // runs. The callback fires only on a real change and is given the old state.
        tagOCKLINKSTATE old = *(tagOCKLINKSTATE*)((byte*)a + 68);
        *(tagOCKLINKSTATE*)((byte*)a + 68) = b;
        if (old != b)
            OnLinkStateChanged(a, old);
    }
    internal static unsafe void SetRequest(RequestNode* a, COCKTopicRequest* b)
        { AssignRequest(a, b); }
    internal static unsafe void SetResult(CHResult* a, int b)
        { *(int*)a = b; }
    /// <summary>
    /// The COMException carries the HRESULT as its error code. With a null message, the runtime
    /// supplies its default text.
    /// </summary>
    internal static unsafe void ThrowHResult(int a)
        { throw new COMException(null, a); }
    /// <summary>
    /// The Win32 error goes into the low 16 bits under 0x80070000, following HRESULT_FROM_WIN32.
    /// For example, error 2 becomes 0x80070002.
    /// </summary>
    internal static unsafe void ThrowLastError()
        { ThrowHResult(unchecked((int)(0x80070000 | (GetLastError() & 0xFFFF)))); }
    internal static unsafe int TryGetValue(IntKeyMap* a, uint b, COCKTransaction** c)
    {
        int* value = MapValue(a, b, false);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    internal static unsafe void UnlockElements(ElementList* a)
        { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void UnlockLinks(ClientSink* a)
        { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void UnlockSafeDeleteSection(CComSafeDeleteCriticalSection* a)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a);
    }
    internal static unsafe void UnlockTable(TransactionTable* a)
        { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a); }
    internal static unsafe void UnlockTopics(ClientCallback* a)
        { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a); }

    /// <summary>
    /// Copies the variant into the CLS-compliant type that GetCLSCompliantVARTYPE picks for it (VT_I1
    /// to VT_I2, VT_UI2 to VT_I4, VT_UI4 and VT_UINT to VT_I8, VT_UI8 to VT_DECIMAL, an array to an
    /// array of variants). A type with no such mapping gives DISP_E_BADVARTYPE.
    /// </summary>
    internal static unsafe int VariantChangeTypeToCLSCompliant(tagVARIANT* a, tagVARIANT* b, bool c)
    {
        ushort vt;
        if (!GetCLSCompliantVARTYPE(*(ushort*)b, &vt))
            return unchecked((int)0x80020008);
        // When the source type is already compliant, the variant is copied as it is, with no
        // managed round trip.
        if (vt == *(ushort*)b)
            return VariantCopy(a, b);
        try
        {
            object value = Marshal.GetObjectForNativeVariant((IntPtr)b);
            // An array becomes an object[], which marshals back as an array of variants. A
            // multi-dimensional array makes CopyTo throw, and that exception turns into the
            // returned HRESULT.
            if (value is Array array)
            {
                var items = new object[array.Length];
                array.CopyTo(items, 0);
                value = items;
            }
            else
            {
                // The numbers are VARTYPE values: 2 is VT_I2, 3 is VT_I4 and 20 is VT_I8. Any
                // other target becomes decimal. For example, a VT_UI4 holding 4,000,000,000
                // becomes a long with that value.
                Type type = vt == 2 ? typeof(short) : vt == 3 ? typeof(int) : vt == 20 ? typeof(long) : typeof(decimal);
                // The conversion uses the invariant culture, so a string value parses the same way
                // on every machine. A value out of range for the target throws, and that exception
                // becomes the HRESULT.
                value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            // The destination is cleared first because GetNativeVariantForObject overwrites
            // without freeing what was there. If the failure comes before this line, the
            // destination is untouched.
            VariantClear(a);
            Marshal.GetNativeVariantForObject(value, (IntPtr)a);
            return 0;
        }
        catch (Exception e)
        {
            // Any managed exception is mapped to its HRESULT, so no exception reaches the native
            // caller.
            return Marshal.GetHRForException(e);
        }
    }
    /// <summary>
    /// The lambda reads the element count afresh on each poll, so elements added by another thread
    /// end the wait.
    /// </summary>
    internal static unsafe int WaitForElements(ElementList* a, uint b)
        { return WaitForCount(() => GetElementCount(a), b); }
    internal static unsafe int WaitForItems(ItemQueue* a, uint b)
        { return WaitForCount(() => GetItemCount(a), b); }
    internal static unsafe int WaitForItemsAlt(ItemQueueAlt* a, uint b)
        { return WaitForCount(() => GetItemCountAlt(a), b); }
    internal static unsafe int WriteVariantToStream(CComVariant* a, IStream* b)
    {
        return CO_E_NOTINITIALIZED;
    }
    /// <summary>
    /// jpt is the inverse of IsBstrNull: it is true while the holder keeps a string.
    /// </summary>
    internal static unsafe bool jpt(BstrHolder* a)
        { return *(char**)a != null; }
    /// <summary>
    /// The memory comes from malloc, so OperatorDelete, which calls free, is the matching release.
    /// </summary>
    internal static unsafe void* OperatorNew(uint a)
        { return malloc(a); }
    internal static unsafe void ThrowComError(int a)
        { ThrowHResult(a); }
    internal static unsafe int LookupInnerItem(InnerItemMap* a, uint b, CDAInnerItem** c)
    {
        int* value = MapValue(a, b, false);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    internal static unsafe int ContainsInnerItem(InnerItemMap* a, uint b)
        { return MapValue(a, b, false) != null ? 1 : 0; }
    /// <summary>Unlinks the key's association and frees it through RemoveAssoc; 1 when the key was there.</summary>
    internal static unsafe int RemoveInnerItem(InnerItemMap* a, uint b)
    {
        int* m = (int*)a;
        if (m[1] == 0 || m[2] == 0)
            return 0;
        // link points at the word that refers to the current association: first the bucket slot,
        // then the previous association's +8 word. Writing through link unlinks a head entry and
        // an inner entry the same way. For example, in A→B→C, removing B makes A's next word point
        // to C.
        int* link = (int*)m[1] + HashKey(b, false) % (uint)m[2];
        for (int* assoc = (int*)*link; assoc != null; link = assoc + 2, assoc = (int*)*link)
        {
            if (KeyEquals(assoc, b, false))
            {
                *link = assoc[2];
                RemoveAssoc(a, (InnerItemMap.CAssoc*)assoc);
                return 1;
            }
        }
        return 0;
    }
    internal static unsafe void RemoveAllInnerItems(InnerItemMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void* GetInnerItemSlot(InnerItemMap* a, uint b)
        { return MapSlot(a, b, false); }
    internal static unsafe uint InterlockedDecrementUint(int* a)
        { return (uint)Interlocked.Decrement(ref *a); }
    internal static unsafe void koh(ATL.nb* a, int b)
        { *(int*)a = b; }
    /// <summary>
    /// kol stores b into m_pT through the same assignment routine that SetErrorInfo uses.
    /// </summary>
    internal static unsafe void kol(MachineFieldHolder* a, IUnknown* b)
        { AtlComPtrAssign(&a->m_pT, b); }
    /// <summary>
    /// The key is the client's address, read through the pointer that is passed in.
    /// </summary>
    internal static unsafe int ContainsAbstractClient(AbstractClientMap* a, CAbstractClient** b)
        { return MapValue(a, (uint)*b, false) != null ? 1 : 0; }
    internal static unsafe void RemoveAllAbstractClients(AbstractClientMap* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void* GetAbstractClientSlot(AbstractClientMap* a, CAbstractClient** b)
        { return MapSlot(a, (uint)*b, false); }
    internal static unsafe CStringList* lac(CStringList* a)
        { return a; }
    /// <summary>
    /// FILETIME counts 100-ns ticks since 1601. FromFileTime converts them to local time before
    /// producing the OLE date. The word after the date is set to 0.
    /// </summary>
    internal static unsafe void SetOleDateFromFileTime(ATL.COleDateTime* a, _FILETIME* b)
    {
        *(double*)a = DateTime.FromFileTime(*(long*)b).ToOADate();
        *(int*)((byte*)a + 8) = 0;
    }
    /// <summary>
    /// luc and qly hand out the same zeroed record, so both names compare equal as run-time
    /// classes.
    /// </summary>
    internal static unsafe CRuntimeClass* luc()
        { return (CRuntimeClass*)LicenseRuntimeClass; }
    internal static unsafe int LookupFieldDefinition(FieldMap* a, char* b, CDataFieldDefinition** c)
    {
        // This is a text-key lookup: the field name is hashed and compared character by character.
        // The out argument is written only on a hit.
        int* value = MapValue(a, (uint)b, true);
        if (value == null)
            return 0;
        *(int*)c = *value;
        return 1;
    }
    internal static unsafe void* GetFieldDefinitionSlot(FieldMap* a, char* b)
        { return MapSlot(a, (uint)b, true); }
    internal static unsafe void* GetNamedValueSlot(ValueMap* a, char* b)
        { return MapSlot(a, (uint)b, true); }
    /// <summary>
    /// The multiply runs checked and throws OverflowException instead of wrapping. A negative b
    /// becomes a large unsigned value, so b=-1 with a&gt;1 throws, while a=1 gives 0xFFFFFFFF.
    /// </summary>
    internal static unsafe uint CheckedMultiply(uint a, int b)
        { return checked(a * (uint)b); }
    internal static unsafe CArchive* ReadInt32FromArchive(CArchive* a, int* b)
    {
        // Exactly 4 bytes are required. The archive is returned so calls can be chained, as with
        // MFC's >> operator.
        if (ReadFromArchive(a, b, 4) != 4)
            AfxThrowArchiveException(3, 0);
        return a;
    }
    internal static unsafe CArchive* WriteInt32ToArchive(CArchive* a, int b)
    {
        // A local copy of the argument supplies the 4 bytes, written in the machine's byte order.
        WriteToArchive(a, &b, 4);
        return a;
    }
    internal static unsafe CLicense* mbu(CLicenseStore* a)
        { return null; }
    internal static unsafe void* GetLicenseSlot(LicenseMap* a, char* b)
        { return MapSlot(a, (uint)b, true); }
    internal static unsafe void RemoveAllLicenses(LicenseMap* a)
        { MapRemoveAll(a, true); }
    internal static unsafe void RemoveAllClientMapEntries(ClientHashTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void* GetMachineClientSlot(ClientHashTable* a, CMachineClient** b)
        { return MapSlot(a, (uint)*b, false); }
    internal static unsafe void RemoveAllMachineClients(ClientHashTable* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void AddTopicReference(int a)
        { InterlockedIncrement((int*)a); }
    internal static unsafe int ContainsLinkTableHandle(LinkTable* a, uint b)
        { return MapValue(a, b, false) != null ? 1 : 0; }
    internal static unsafe int ContainsTopicTableHandle(TopicTable* a, uint b)
        { return MapValue(a, b, false) != null ? 1 : 0; }
    internal static unsafe int ContainsTopicKey(KeyedTable* a, COCKTopic* b)
        { return MapValue(a, (uint)b, false) != null ? 1 : 0; }
    internal static unsafe CRegistry* pai(CRegistry* a, CRegistry* b, int c)
        { return a; }
    internal static unsafe bool pbd(CRegistry* a, ATL.CRegKey* b, uint c, CStringList* d)
        { return false; }
    internal static unsafe bool pbe(CRegistry* a, ATL.CRegKey* b, uint c, CStringList* d)
        { return false; }
    /// <summary>
    /// The first word holds the SAFEARRAY pointer. When it is 0, the result is 0 and SafeArrayCount
    /// is not called.
    /// </summary>
    internal static unsafe uint GetSafeArrayElementCount(CSafeArray* a)
        { return *(int*)a == 0 ? 0u : SafeArrayCount((tagSAFEARRAY*)*(int*)a); }
    /// <summary>
    /// pyt reads the 4 bytes at the address held in a as a float, without converting them.
    /// </summary>
    internal static unsafe float pyt(int a)
        { return *(float*)a; }
    internal static unsafe uint CEDAModeSettings_GetAutomaticWriteRate(int a)
        { return CEDAModeSettings_GetAutomaticWriteRate((CEDAModeSettings*)a); }
    internal static unsafe uint CEDAModeSettings_GetTopicWriteHold(int a)
        { return CEDAModeSettings_GetTopicWriteHold((CEDAModeSettings*)a); }
    /// <summary>
    /// The automatic rate is read at byte offset 556. GetManualRateField reads the word right after
    /// it, at 560.
    /// </summary>
    internal static unsafe uint GetAutomaticRateField(CEDATopic* a)
        { return *(uint*)((byte*)a + 556); }
    internal static unsafe uint GetManualRateField(CEDATopic* a)
        { return *(uint*)((byte*)a + 560); }
    internal static unsafe int ContainsAbstractItem(HashMapBase* a, CEDAAbstractItem* b)
        { return MapValue(a, (uint)b, false) != null ? 1 : 0; }
    internal static unsafe void* GetAbstractItemSlot(HashMapBase* a, CEDAAbstractItem* b)
        { return MapSlot(a, (uint)b, false); }
    internal static unsafe void RemoveAllAbstractItems(HashMapBase* a)
        { MapRemoveAll(a, false); }
    internal static unsafe void FreeBlock(void* a)
        { free(a); }
    internal static unsafe void FreeBlock(long a)
        { free((void*)a); }
    internal static unsafe uint ReadFromArchive(CArchive* a, void* b, uint c)
        { return 0; }
    internal static unsafe void FreeBlockChain(void* a)
    {
        // Each block's first word links to the next block. The link is read before the block is
        // freed, and a null chain does nothing.
        while (a != null)
        {
            void* next = (void*)*(int*)a;
            free(a);
            a = next;
        }
    }
    internal static unsafe void FreeBlockChain(int a)
        { FreeBlockChain((void*)a); }
    /// <summary>
    /// a is a size in bytes, not a bucket count.
    /// </summary>
    internal static unsafe void* AllocateHashBuckets(uint a)
        { return malloc(a); }
    /// <summary>
    /// An empty string is a zero word, and no memory is allocated for it.
    /// </summary>
    internal static unsafe void InitNativeString(NativeMovable* a)
        { *(int*)a = 0; }
    internal static unsafe void InitNativeString(NativeMovable* a, char* b)
    {
        *(int*)a = 0;
        AssignNativeString(a, b);
    }
    internal static unsafe void InitNativeString(NativeMovable* a, NativeMovable* b)
        { AssignNativeString(a, *(char**)b); }
    internal static unsafe void FreeNativeString(NativeMovable* a)
    {
        // After the free the word is set to 0, so a second call frees only 0.
        free(*(int*)a);
        *(int*)a = 0;
    }
    /// <summary>
    /// A copy is always allocated, even for a null or empty source, which both become "". For
    /// "abc", 8 bytes are allocated, 6 are copied and the terminator goes at index 3. The copy is
    /// made before the old string is freed, so assigning a string its own characters still works.
    /// </summary>
    internal static unsafe void AssignNativeString(NativeMovable* a, char* b)
    {
        int length = b == null ? 0 : (int)wcslen(b);
        char* copy = (char*)malloc((uint)(length + 1) * 2);
        if (length > 0)
            memcpy(copy, b, (uint)length * 2);
        copy[length] = '\0';
        free(*(int*)a);
        *(int*)a = (int)copy;
    }
    /// <summary>
    /// A zero word is replaced by an allocated empty buffer, so callers always get a readable
    /// string.
    /// </summary>
    internal static unsafe char* GetNameChars(NameBuffer* a)
        { return *(int*)a != 0 ? (char*)*(int*)a : GetWritableNameBuffer(a, 0); }
    internal static unsafe int GetNameLength(NameBuffer* a)
        { return *(int*)a == 0 ? 0 : (int)wcslen((char*)*(int*)a); }
    /// <summary>
    /// The buffer grows to at least b characters plus the terminator and keeps its current text.
    /// For length 3 and b=10, 22 bytes are allocated, 6 are copied and the terminator stays at
    /// index 3. The old buffer is freed only after the copy.
    /// </summary>
    internal static unsafe char* GetWritableNameBuffer(NameBuffer* a, int b)
    {
        int length = GetNameLength(a);
        char* buffer = (char*)malloc((uint)(Math.Max(length, b) + 1) * 2);
        if (length > 0)
            memcpy(buffer, (void*)*(int*)a, (uint)length * 2);
        buffer[length] = '\0';
        free(*(int*)a);
        *(int*)a = (int)buffer;
        return buffer;
    }
    internal static unsafe NativeMovable* GetMapStringSlot(CMapStringToString* a, char* b)
        { return (NativeMovable*)MapSlot(a, (uint)b, true); }
    internal static unsafe CObject* qlx(CArchive* a, CRuntimeClass* b)
    {
        ushort tag;
        if (ReadFromArchive(a, &tag, 2) != 2)
            AfxThrowArchiveException(3, 0);
        return null;
    }
    internal static unsafe CRuntimeClass* qly()
        { return (CRuntimeClass*)LicenseRuntimeClass; }
    internal static unsafe void ReleaseNameBuffer(NameBuffer* a, int b)
    {
        // b is the new length, and a terminator is written at that index. With -1, the buffer is
        // left as it is.
        if (b >= 0)
            ((char*)*(int*)a)[b] = '\0';
    }
    internal static unsafe void AddTailString(CStringList* a, char* b)
    {
        // AddTail. The list keeps MFC's layout: head +4, tail +8, count +12, block chain +20. A node
        // is the next and previous links and the string; each node is a block on the chain.
        int* list = (int*)a;
        // The 16-byte block holds the chain link and a 12-byte node made of next, previous and
        // string words. Freeing the list's chain frees every node.
        int* block = (int*)malloc(16);
        block[0] = list[5];
        list[5] = (int)block;
        int* node = block + 1;
        // The new node is the tail, so its next word is 0 and its previous word is the old tail.
        node[0] = 0;
        node[1] = list[2];
        InitNativeString((NativeMovable*)(node + 2), b);
        // If the list already has a tail, that tail's next word, its first word, now points to the
        // new node. An empty list instead makes the node its head.
        if (list[2] != 0)
            *(int*)list[2] = (int)node;
        else
            list[1] = (int)node;
        list[2] = (int)node;
        // The count at +12 goes up by one per node, matching the map layout's count word.
        list[3]++;
    }

    // ---- Teardown of members that hold nothing of their own: it releases nothing ---------------

    internal static unsafe void ClearElements(ElementList* a) { }
    internal static unsafe void ClearLinkCallback(COCKLinkCallback* a) { }
    internal static unsafe void ClearMachineClient(CMachineClient* a) { }
    internal static unsafe void ClearModeParameters(COCKModeParameters* a) { }
    internal static unsafe void ClearReadCompletion(COCKReadCompletionObject* a) { }
    internal static unsafe void ClientResetLinkA(CClient* a) { }
    internal static unsafe void ClientResetLinkB(CClient* a) { }
    internal static unsafe void DestroyCallbackHolder(CallbackHolder* a) { }
    /// <summary>
    /// The count argument is not used, so any count is accepted, including 0.
    /// </summary>
    internal static unsafe void DestroyCallbacks(CallbackHolder* a, uint b) { }
    internal static unsafe void DestroyHashAssoc(HashTable.CAssoc* a) { }
    internal static unsafe void DestroyHashTablePair(HashTable.CPair* a) { }
    internal static unsafe void DestroyKeyedPair(KeyedTable.CPair* a) { }
    internal static unsafe void DestroyMachineBase(COCKMachine* a) { }
    internal static unsafe void DestroyObject(CObject* a) { }
    internal static unsafe void DestroyObjectSlot(ObjectSlot* a) { }
    internal static unsafe void DestroyRequestNode(RequestNode* a) { }
    internal static unsafe void DestroyRequestNodes(RequestNode* a, uint b) { }
    internal static unsafe void DestroyRequestPair(RequestMap.CPair* a) { }
    internal static unsafe void DestroyResetable(CResetable* a) { }
    internal static unsafe void DestroyStringHashMapPair(StringHashMap.CPair* a) { }
    internal static unsafe void DestroyTopicAssoc(TopicTable.CAssoc* a) { }
    internal static unsafe void DestroyWsaEvent(CWSAEvent* a) { }
    internal static unsafe void DestructGroupParameters(COPCGroupParameters* a) { }
    internal static unsafe void DestructItemDescriptorBase(COCKItemDescriptor* a) { }
    internal static unsafe void DestructLinkBase(COCKLink* a) { }
    internal static unsafe void DestructObject(CObject* a) { }
    internal static unsafe void DestructResetable(CResetable* a) { }
    internal static unsafe void DestructTopicDynamicsBase(COCKTopicDynamics* a) { }
    internal static unsafe void DisposeClientBase(ClientInterface* a) { }
    internal static unsafe void DisposeInitializable(CInitializable* a) { }
    internal static unsafe void DisposeMachineClient(CMachineClient* a) { }
    internal static unsafe void DisposeMachineCore(COCKMachine* a) { }
    internal static unsafe void DisposeObject(CObject* a) { }
    internal static unsafe void DisposeResetable(CResetable* a) { }
    internal static unsafe void FreeHqHolder(ATL.hq* a) { }
    internal static unsafe void InitFreeThreadHolder(ATL.FreeThreadHolder* a) { }
    internal static unsafe void ReleaseCallbackKey(CallbackKeyStore* a) { }
    internal static unsafe void ReleaseEnumHandle(EnumHandle* a) { }
    internal static unsafe void ReleaseNativeResource(ATL.NativeResource* a) { }
    internal static unsafe void ReleaseObject(void* a) { }
    internal static unsafe void ReleaseRegistryPtr(ATL.RegistryPtr* a) { }
    internal static unsafe void ReleaseCatRegisterComPtr(ATL.CatRegisterComPtr* a) { }
    internal static unsafe void ReleaseMultiQIComPtr(ATL.MultiQIComPtr* a) { }
    internal static unsafe void ReleaseServerListSlot(ATL.ServerListSlot* a) { }
    internal static unsafe void RemoveHeadElement(ElementList* a) { }
    internal static unsafe void RemoveHeadItem(ItemQueue* a) { }
    internal static unsafe void RemoveHeadItemAlt(ItemQueueAlt* a) { }
    internal static unsafe void ResetClientBase(COCKClient* a) { }
    internal static unsafe void ResetElementList(ElementList* a) { }
    internal static unsafe void ResetItemQueue(ItemQueue* a) { }
    internal static unsafe void ResetItemQueueAlt(ItemQueueAlt* a) { }
    internal static unsafe void ResetMachineCore(COCKMachine* a, int b) { }
    internal static unsafe void ResetModeBase(COCKMode* a) { }
    internal static unsafe void ResetObject(CObject* a) { }
    internal static unsafe void ResetResetable(CResetable* a) { }
    internal static unsafe void ResetTopicRequestBase(COCKTopicRequest* a) { }
    internal static unsafe void ResetTopicResponseBase(COCKTopicResponse* a) { }
    internal static unsafe void ShutdownLink(COCKLink* a) { }
    internal static unsafe void DestructObjectBase(CObject* a) { }
    internal static unsafe void jre(CComError* a) { }
    internal static unsafe void DestructInnerEnginePart(CDAInnerEngine* a) { }
    internal static unsafe void DestructInnerEventPart(CDAInnerEvent* a) { }
    internal static unsafe void DestructInnerItemPart(CDAInnerItem* a) { }
    internal static unsafe void kkc(int a) { }
    internal static unsafe void kok(MachineFieldHolder* a) { }
    internal static unsafe void DestructAbstractAsyncActivityPart(CAbstractAsyncActivity* a) { }
    internal static unsafe void DestructAbstractClientPart(CAbstractClient* a) { }
    internal static unsafe void kpr(CAbstractClient* a, uint b) { }
    internal static unsafe void ksr(ATL.EventSlot* a) { }
    internal static unsafe void DestructAbstractCompletionObjectPart(CAbstractCompletionObject* a) { }
    internal static unsafe void ktp(lv* a) { }
    internal static unsafe void DestructAbstractConsumerPart(CAbstractConsumer* a) { }
    internal static unsafe void DestructAbstractSynObjectPart(CAbstractSynObject* a) { }
    internal static unsafe void DestructDirtyFlagPart(CDirtyFlag* a) { }
    internal static unsafe void lon(CLockable* a) { }
    internal static unsafe void UnlockLockable(int a) { }
    internal static unsafe void DestructResetableBase(CResetable* a) { }
    internal static unsafe void DestructCompletablePart(CCompletable* a) { }
    internal static unsafe void DestructSuspendablePart(CSuspendable* a) { }
    internal static unsafe void DestructResumablePart(CResumable* a) { }
    internal static unsafe void DestructCountedPart(CCounted* a) { }
    internal static unsafe void DestructInitializableBase(CInitializable* a) { }
    internal static unsafe void DestructExecutablePart(CExecutable* a) { }
    internal static unsafe void DestructRunnablePart(CRunnable* a) { }
    internal static unsafe void DestructPerformablePart(CPerformable* a) { }
    internal static unsafe void DestructInhibitCountablePart(CInhibitCountable* a) { }
    internal static unsafe void DestructReadyCountablePart(CReadyCountable* a) { }
    internal static unsafe void lsx(HashMapOfCounters.CPair* a) { }
    internal static unsafe void ltb(HashMapOfCounters.CPair* a, char* b) { }
    internal static unsafe void lzi(CLicenseHandler* a) { }
    internal static unsafe void man(LicensorHolder* a) { }
    internal static unsafe void mao(LicenseHolder* a) { }
    internal static unsafe void mbt(CLicenseStore* a) { }
    internal static unsafe void mcc(CRegistryStore* a) { }
    internal static unsafe void mcn(CBuiltInStore* a) { }
    internal static unsafe void mda(RegistryLicenseHolder* a) { }
    internal static unsafe void mdx(CLicensingRoot* a) { }
    internal static unsafe void mem(CLicensor* a) { }
    internal static unsafe void mfh(CLRUManaged* a) { }
    internal static unsafe void mft(LruCache* a) { }
    internal static unsafe void mib(CMachine* a) { }
    internal static unsafe void DestructMachineClientPart(CMachineClient* a) { }
    internal static unsafe void mxq(ATL.ht* a) { }
    internal static unsafe void DestructElementListPart(ElementList* a) { }
    internal static unsafe void DestructItemQueuePart(ItemQueue* a) { }
    internal static unsafe void DestructItemQueueAltPart(ItemQueueAlt* a) { }
    internal static unsafe void DestructLinkComObjectPart(ATL.LinkComObject* a) { }
    internal static unsafe void DestructOckTopicPart(COCKTopic* a) { }
    internal static unsafe void DestructItemBindingPart(ItemBinding* a) { }
    internal static unsafe void DestructOckTransactionPart(COCKTransaction* a) { }
    internal static unsafe void ReportQueueElementRemoved(int a) { }
    internal static unsafe void DestructReducingSynProviderPart(CReducingSynProvider* a) { }
    internal static unsafe void DestructReducingSynEventPart(CReducingSynEvent* a) { }
    internal static unsafe void DestructApplicationRegistryPart(CApplicationRegistry* a) { }
    internal static unsafe void DestructRegistryLoggerPart(CRegistryLogger* a) { }
    internal static unsafe void DestroyOwnedSafeArray(CSafeArray* a) { }
    internal static unsafe void pee(CSynchronizedAlgorithm* a) { }
    internal static unsafe void pgs(CTrackUsage* a) { }
    internal static unsafe void DestructItemValuePart(ItemValue* a) { }
    internal static unsafe void DestructBasicWorkerThreadPart(CBasicWorkerThread* a) { }
    internal static unsafe void pil(int a) { }
    internal static unsafe void pim(int a) { }
    internal static unsafe void pmv(CEDAAbstractEngine* a) { }
    internal static unsafe void pmw(CEDAAbstractEngine* a) { }
    internal static unsafe void DestructEdaTopicParametersPart(CEDATopicParameters* a) { }
    internal static unsafe void pya(CEDAMachine* a) { }
    internal static unsafe void DestructEdaWriteItemAlgorithmPart(CEDAWriteItemAlgorithm* a) { }

    // ---- Work that the code does not show ------------------------------------------------------
    // These act on fields, layouts or a server that no code defines: which word holds the flag, the
    // counter or the item value is not determinable, and the server they would talk to is not here.
    // They do nothing, and the getters answer zero.

    internal static unsafe void AddRefObject(void* a) { }
    internal static unsafe void AddRequest(RequestHolder* a, COCKTopicRequest* b) { }
    internal static unsafe void ApplyMaxLength(ElementList* a) { }
    internal static unsafe void AssignItemValue(ItemValue* a, ItemValue* b) { }
    internal static unsafe void AssignStringList(CStringListPlus* a, CStringListPlus* b) { }
    internal static unsafe void CopyItemValue(ItemValue* a, ItemValue* b) { }
    internal static unsafe void CopyNativeAssignable(std.NativeAssignable* a, std.NativeAssignable* b) { }
    internal static unsafe void CopyOPCServerStatus(tagOPCSERVERSTATUS* a, tagOPCSERVERSTATUS* b) { }
    internal static unsafe void Disconnect(CClient* a) { }
    /// <summary>
    /// As the getter for a pointer, it answers a null consumer.
    /// </summary>
    internal static unsafe CConsumer* GetClientConsumer(CClient* a) { return default; }
    internal static unsafe long GetLastPollTick(COCKTopicDynamics* a) { return default; }
    internal static unsafe CStringListPlus* GetStringListSlot(StringHashMap* a, char* b) { return default; }
    /// <summary>
    /// This answers false, and GetLastPollTick answers 0, so the two agree that no poll tick is
    /// recorded.
    /// </summary>
    internal static unsafe bool HasLastPollTick(COCKTopicDynamics* a) { return default; }
    internal static unsafe void InitItemValue(ItemValue* a, int b) { }
    internal static unsafe bool IsConnected(CClient* a) { return default; }
    internal static unsafe ItemValue* LookupUintKeyValue(UintKeyMap* a, uint b) { return default; }
    internal static unsafe void NotifyLinkState(COCKLink* a, tagOCKLINKSTATE b) { }
    internal static unsafe void OnClientActivated(COCKClient* a) { }
    internal static unsafe void OnClientActiveChanged(CAbstractClient* a, bool b) { }
    internal static unsafe void PopElement(ElementList* a, RequestNode* b) { }
    internal static unsafe void PopItem(ItemQueue* a, CallbackHolder* b) { }
    internal static unsafe void PopItemAlt(ItemQueueAlt* a, ObjectSlot* b) { }
    internal static unsafe void ProcessReadTopics(COCKLink* a, IOPCServer* b, TopicSet* c) { }
    internal static unsafe void ProcessRequests(COCKClient* a, RequestHolder* b) { }
    internal static unsafe void ProcessTopicSet(COCKLink* a, TopicSet* b) { }
    internal static unsafe void PropagateClientState(COCKClient* a, tagCLIENTSTATE b) { }
    internal static unsafe void RegisterTopicAdvise(COCKLink* a, COCKTopic* b) { }
    internal static unsafe void ReportClientState(COCKClient* a, tagCLIENTSTATE b) { }
    internal static unsafe void ReportError(COCKClient* a, int b, IErrorInfo* c) { }
    internal static unsafe void SetActiveFlag(COCKLink* a, bool b) { }
    internal static unsafe void SetClientError(CClient* a, int b) { }
    internal static unsafe void SetConnectedFlag(COCKLink* a, bool b) { }
    internal static unsafe void SetDisconnectedFlag(COCKLink* a, bool b) { }
    internal static unsafe void SetLocale(CClient* a, int b) { }
    internal static unsafe void SetSuspendedFlag(COCKLink* a, bool b) { }
    internal static unsafe void StopWorkerThread(CBasicWorkerThread* a) { }
    internal static unsafe void StoreBytes(CArchive* a, void* b, uint c) { }
    internal static unsafe void SubmitRequest(COCKLink* a, tagOCKREQUESTTYPE b, ElementRef* c) { }
    internal static unsafe void TransferBytes(CArchive* a, byte* b, uint c) { }
    internal static unsafe void UpdateTopicAdvise(COCKLink* a, COCKTopic* b) { }
    internal static unsafe void bww(std.NativeBlock* a, std.NativeBlock* b) { }
    internal static unsafe void jol(NativeCopyable* a, NativeCopyable* b) { }
    internal static unsafe void jwz(CComError* a, CComError* b) { }
    internal static unsafe void SetAsyncActive(CAbstractAsyncActivity* a, bool b) { }
    internal static unsafe void kop(CAbstractAsyncActivity* a, bool b) { }
    internal static unsafe void SetClientConnectingFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientActiveFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientSuspendedFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientNegotiatingFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientRetryingFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientIdleFlag(CAbstractClient* a, bool b) { }
    internal static unsafe void SetClientTransitionalFlag(CAbstractClient* a, bool b) { }
    internal static unsafe int kyb(CAbstractSynEvent* a, byte b) { return default; }
    internal static unsafe void llq(CConsumer* a, tagCONSUMERSTATE b) { }
    internal static unsafe void lnk(CFinishable* a, bool b) { }
    internal static unsafe void lnx(CFlushable* a) { }
    internal static unsafe bool loj(CRequestable* a) { return default; }
    internal static unsafe void LockLockable(int a) { }
    internal static unsafe void UnfixTopic(CFixable* a) { }
    internal static unsafe CCounters* lss(HashMapOfCounters* a, char* b) { return default; }
    internal static unsafe void mas(LicenseList* a, CLicenseStore* b) { }
    internal static unsafe void mex(CLRUManaged* a, bool b) { }
    internal static unsafe void mgt(LruOwner* a, LruCache* b) { }
    internal static unsafe void SetMachineIdleFlag(CMachine* a, bool b) { }
    internal static unsafe void SetMachineBusyFlag(CMachine* a, bool b) { }
    internal static unsafe void SetMachinePausedFlag(CMachine* a, bool b) { }
    internal static unsafe void SetMachineStoppedFlag(CMachine* a, bool b) { }
    internal static unsafe void miz(CMachine* a, tagMACHINESTATE b) { }
    internal static unsafe void NotifyTopicReferenced(COCKClient* a, COCKTopic* b) { }
    /// <summary>
    /// This overload takes the client as a 4-byte word instead of a typed pointer, like the int
    /// forms elsewhere in the engine.
    /// </summary>
    internal static unsafe void NotifyTopicReferenced(int a, COCKTopic* b) { }
    internal static unsafe void ReturnTopicToClient(COCKClient* a, COCKTopic* b) { }
    /// <summary>
    /// As with NotifyTopicReferenced, this int overload takes the client address as a 4-byte word.
    /// </summary>
    internal static unsafe void ReturnTopicToClient(int a, COCKTopic* b) { }
    internal static unsafe void RemoveTopicFromClient(COCKClient* a, COCKTopic* b) { }
    internal static unsafe void AddHeldReference(int a) { }
    internal static unsafe void ReleaseHeldReference(int a) { }
    internal static unsafe void nhk(ItemQueue* a) { }
    internal static unsafe void nhs(ItemQueueAlt* a) { }
    internal static unsafe void ApplyTopicValue(COCKTopic* a, ItemValue* b, int c, IErrorInfo* d) { }
    internal static unsafe void osr(COCKTopic* a) { }
    internal static unsafe void oss(COCKTopic* a) { }
    internal static unsafe void ost(COCKTopic* a) { }
    internal static unsafe void osu(COCKTopic* a) { }
    internal static unsafe uint osz(COCKTopic* a) { return default; }
    internal static unsafe uint otb(COCKTopic* a) { return default; }
    internal static unsafe uint otd(COCKTopic* a) { return default; }
    internal static unsafe void owk(COCKTopicParameters* a, uint b) { }
    internal static unsafe void ReportQueueElementAdded(int a) { }
    internal static unsafe void ReportQueueLengthChange(int a, int b) { }
    internal static unsafe void pas(CRegistry* a, char* b) { }
    internal static unsafe void pbo(CApplicationRegistry* a) { }
    internal static unsafe void pdv(CSynchronizedAlgorithm* a) { }
    internal static unsafe void pgz(ItemValue* a, ItemValue* b) { }
    internal static unsafe void SetAutomaticRateField(CEDATopic* a, uint b) { }
    internal static unsafe uint pxq(CEDAItemAlgorithmBase* a) { return default; }
    internal static unsafe void SetManualRateField(CEDATopic* a, uint b) { }
    internal static unsafe void SetManualDeadbandField(CEDATopic* a, float b) { }
    internal static unsafe void qep(CEDATopic* a, uint b) { }
    internal static unsafe void qeq(CEDATopic* a, uint b) { }
    internal static unsafe void qfb(CEDATopic* a, uint b) { }
    internal static unsafe void qft(CEDATopic* a) { }
    internal static unsafe void qjj(NativeRelocatable* a, NativeRelocatable* b) { }
    internal static unsafe void WriteToArchive(CArchive* a, void* b, uint c) { }
    internal static unsafe void qld(std.ios_base* a, int b, int c) { }
}
