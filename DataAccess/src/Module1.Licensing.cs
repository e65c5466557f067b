internal partial class Module1
{
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetLicenseStore(CLicenseHandler* handler, CLicenseStore** pLicenseStore)
    {
        // A null handler throws before anything else. That means callers cannot use a false result
        // to detect a missing handler.
        if (handler == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result;
        // The list is embedded at byte offset 52 of the handler. IsListEmpty tests its element
        // count, not its head link. On an empty list the method returns false and leaves
        // *pLicenseStore unwritten, so callers should read it only after a true result. Otherwise
        // the 4-byte pointer in the head node's element slot is copied out.
        if (Module1.IsListEmpty((LicenseList*)((byte*)handler + 52)) != 0)
        {
            result = false;
        }
        else
        {
            *((int*)pLicenseStore) = *((int*)Module1.GetFirstElementSlot((LicenseList*)((byte*)handler + 52)));
            // GetFirstElementSlot throws if the head link is null. A list whose count is nonzero
            // but whose head is null therefore ends in an exception, not a bad read.
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Returns the address of the embedded list at byte offset 52, not a copy. List operations made
    /// through it change the handler itself; it is the same list TryGetLicenseStore reads.
    /// </summary>
    internal static unsafe LicenseList* GetStoreSlot(CLicenseHandler* handler)
    {
        if (handler == null)
        {
            AfxThrowInvalidArgException();
        }
        LicenseList* result = (LicenseList*)((byte*)handler + 52);
        return result;
    }
    /// <summary>
    /// The 32-bit value at byte offset 80 is read as the built-in store pointer. Only the handler
    /// is checked for null; the returned pointer may be null.
    /// </summary>
    internal static unsafe CBuiltInStore* GetBuiltInStore(CLicenseHandler* handler)
    {
        if (handler == null)
        {
            AfxThrowInvalidArgException();
        }
        CBuiltInStore* result = (CBuiltInStore*)*(int*)((byte*)handler + 80);
        return result;
    }
    /// <summary>
    /// The holder is one 32-bit slot at offset 0. Setting overwrites whatever pointer was there
    /// without calling ReleaseLicensor on it. Returns the holder so the call can be chained.
    /// </summary>
    internal static unsafe LicensorHolder* SetLicensorPointer(LicensorHolder* holder, CLicensor* p)
    {
        *((int*)holder) = (int)p;
        return holder;
    }
    internal static unsafe void ReleaseLicensor(LicensorHolder* holder)
    {
        // man receives the holder itself, not the pointer stored in it.
        Module1.man(holder);
    }
    internal static unsafe CLicensor* GetLicensorPointer(LicensorHolder* holder)
    {
        // Get and Peek read the slot the same way, and neither changes it.
        CLicensor* result = (CLicensor*)*((int*)holder);
        return result;
    }
    internal static unsafe CLicensor* PeekLicensorPointer(LicensorHolder* holder)
    {
        CLicensor* result = (CLicensor*)*((int*)holder);
        return result;
    }
    /// <summary>
    /// The slot is read before it is zeroed. The caller receives the pointer held on entry, and the
    /// holder is left null.
    /// </summary>
    internal static unsafe CLicensor* DetachLicensor(LicensorHolder* holder)
    {
        CLicensor* result;
        CLicensor* licensor = (CLicensor*)*((int*)holder);
        *((int*)holder) = 0;
        result = licensor;
        return result;
    }
    /// <summary>
    /// Same single-slot layout as the licensor holder. The previous pointer is overwritten without
    /// being released.
    /// </summary>
    internal static unsafe LicenseHolder* SetLicensePointer(LicenseHolder* holder, CLicense* p)
    {
        *((int*)holder) = (int)p;
        return holder;
    }
    internal static unsafe void ReleaseLicense(LicenseHolder* holder)
    {
        // mao receives the holder, not the stored license pointer.
        Module1.mao(holder);
    }
    internal static unsafe CLicense* GetLicensePointer(LicenseHolder* holder)
    {
        // Reads the slot without changing it. PeekLicensePointer returns the same value.
        CLicense* result = (CLicense*)*((int*)holder);
        return result;
    }
    internal static unsafe CLicense* PeekLicensePointer(LicenseHolder* holder)
    {
        CLicense* result = (CLicense*)*((int*)holder);
        return result;
    }
    /// <summary>
    /// Reads the slot, then zeroes it, so the holder no longer refers to the returned license.
    /// </summary>
    internal static unsafe CLicense* DetachLicense(LicenseHolder* holder)
    {
        CLicense* result;
        CLicense* license = (CLicense*)*((int*)holder);
        *((int*)holder) = 0;
        result = license;
        return result;
    }
    /// <summary>
    /// The element count sits at 32-bit index 3 (byte 12). Returns an int flag: 1 for a count of
    /// zero, 0 otherwise.
    /// </summary>
    internal static unsafe int IsListEmpty(LicenseList* list)
    {
        int empty;
        if (*((int*)list + 3) == 0)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        int result = empty;
        return result;
    }
    /// <summary>
    /// The head node pointer is at index 1. Each node keeps its next link at byte 0, its previous
    /// link at byte 4 and its element at byte 8.
    /// </summary>
    internal static unsafe CLicenseStore** GetFirstElementSlot(LicenseList* list)
    {
        int hasHead;
        if (*((int*)list + 1) != 0)
        {
            hasHead = 1;
        }
        else
        {
            hasHead = 0;
        }
        CLicenseStore** result;
        int valid = hasHead;
        if (valid == 0)
        {
            // A null head throws here, so callers never get an address computed from null.
            AfxThrowInvalidArgException();
        }
        // Example: a head node at address 1000 yields element slot address 1008.
        result = (CLicenseStore**)(*((int*)list + 1) + 8);
        return result;
    }
    /// <summary>
    /// Resets every bookkeeping field. Count (index 3), free list (4), tail (2) and head (1) are
    /// zeroed, and the node block chain at index 5 is freed. Positions and element slots taken from
    /// the list before this call point into released blocks and must not be used afterwards.
    /// </summary>
    internal static unsafe void RemoveAllNodes(LicenseList* list)
    {
        LicenseList.CNode* node = (LicenseList.CNode*)*((int*)list + 1);
        while (node != null)
        {
            node = (LicenseList.CNode*)*((int*)node);
        }
        *((int*)list + 3) = 0;
        *((int*)list + 4) = 0;
        *((int*)list + 2) = 0;
        *((int*)list + 1) = 0;
        // The chain pointer is passed to FreeBlockChain and then zeroed, so the list keeps no
        // reference to the released blocks.
        Module1.FreeBlockChain(*((int*)list + 5));
        *((int*)list + 5) = 0;
    }
    /// <summary>
    /// The head node address doubles as the iteration position. Null means the list is empty and
    /// there is nothing to walk.
    /// </summary>
    internal static unsafe __POSITION* GetHeadPosition(LicenseList* list)
    {
        __POSITION* result = (__POSITION*)*((int*)list + 1);
        return result;
    }
    /// <summary>
    /// One iteration step. It takes the node the position points at, moves the position to that
    /// node's next link (byte 0) and returns that node's element slot (byte 8). The position must
    /// be non-null on entry and becomes null after the last node. Loop shape: pos =
    /// GetHeadPosition(list); while pos is non-null, call GetNextLicenseStore(list, &amp;pos).
    /// </summary>
    internal static unsafe CLicenseStore** GetNextLicenseStore(LicenseList* list, __POSITION** rPosition)
    {
        LicenseList.CNode* node = (LicenseList.CNode*)*((int*)rPosition);
        *((int*)rPosition) = *((int*)node);
        CLicenseStore** result = (CLicenseStore**)((byte*)node + 8);
        return result;
    }
    /// <summary>
    /// LicenseStoreList uses the same header layout, so its head is also at 32-bit index 1.
    /// </summary>
    internal static unsafe __POSITION* GetListHeadPosition(LicenseStoreList* list)
    {
        __POSITION* result = (__POSITION*)*((int*)list + 1);
        return result;
    }
    /// <summary>
    /// Same step as GetNextLicenseStore, but the element slot holds a CLicense pointer.
    /// </summary>
    internal static unsafe CLicense** GetNextLicense(LicenseStoreList* list, __POSITION** rPosition)
    {
        LicenseStoreList.CNode* node = (LicenseStoreList.CNode*)*((int*)rPosition);
        *((int*)rPosition) = *((int*)node);
        CLicense** result = (CLicense**)((byte*)node + 8);
        return result;
    }
    /// <summary>
    /// Pushes a node onto the free list. Its link at byte 0 takes the current free-list head (index
    /// 4), the node becomes the new head, and the count drops by one. The node is not unlinked from
    /// its neighbours here, so that must already be done.
    /// </summary>
    internal static unsafe void AddFreeNode(LicenseList* list, LicenseList.CNode* node)
    {
        *((int*)node) = *((int*)list + 4);
        *((int*)list + 4) = (int)node;
        *((int*)list + 3) = *((int*)list + 3) - 1;
        // When the count reaches zero, the whole list is reset, which also discards the free list
        // just built. Example: a count of 1 becomes 0 and RemoveAllNodes runs; a count of 3
        // becomes 2 and nothing more happens.
        if (*((int*)list + 3) == 0)
        {
            Module1.RemoveAllNodes(list);
        }
    }
    /// <summary>
    /// Compares the two stored pointer values, not the objects they point at. Returns 1 when they
    /// are equal and 0 otherwise.
    /// </summary>
    internal static unsafe int AreStoreSlotsEqual(CLicenseStore** pElement1, CLicenseStore** pElement2)
    {
        int bothValid;
        if (pElement1 != null && pElement2 != null)
        {
            bothValid = 1;
        }
        else
        {
            bothValid = 0;
        }
        int result;
        int valid = bothValid;
        // Either slot pointer being null throws instead of returning 0.
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int equal;
        if (*((int*)pElement1) == *((int*)pElement2))
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        result = equal;
        return result;
    }
    /// <summary>
    /// Copies nCount raw 4-byte pointer values to or from the archive. The direction is chosen by
    /// IsArchiveStoring. A count of zero does nothing, but a null array with a nonzero count
    /// throws.
    /// </summary>
    internal static unsafe void SerializeStoreElements(CArchive* ar, CLicenseStore** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint storeRemaining;
        uint loadRemaining;
        CLicenseStore** loadCurrent;
        uint chunk;
        CLicenseStore** storeCurrent;
        if (IsArchiveStoring(ar) != 0)
        {
            storeRemaining = (uint)nCount;
            storeCurrent = pElements;
            while (storeRemaining > 0)
            {
                // Chunks are capped at 536870911 elements so that chunk * 4 still fits in 32 bits
                // (536870911 * 4 = 2147483644). Example: nCount 5 is written as one chunk of 20
                // bytes. A larger count is split into several writes.
                if (storeRemaining < 536870911u)
                {
                    chunk = storeRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                WriteToArchive(ar, (void*)storeCurrent, chunk * 4u);
                storeRemaining = storeRemaining - chunk;
                // The cursor advances by the bytes just written, so the next chunk starts right
                // after the previous one.
                storeCurrent = (CLicenseStore**)((byte*)storeCurrent + (int)(chunk * 4u));
            }
        }
        else
        {
            loadRemaining = (uint)nCount;
            loadCurrent = pElements;
            while (loadRemaining > 0)
            {
                if (loadRemaining < 536870911u)
                {
                    chunk = loadRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                // Loading uses the same chunking and fills the caller's array in place. The array
                // must already hold nCount slots.
                ReadBytesExact(ar, (void*)loadCurrent, chunk * 4u);
                loadRemaining = loadRemaining - chunk;
                loadCurrent = (CLicenseStore**)((byte*)loadCurrent + (int)(chunk * 4u));
            }
        }
    }
    /// <summary>
    /// Same chunked raw copy as SerializeStoreElements, applied to an array of CLicense pointers.
    /// </summary>
    internal static unsafe void SerializeLicenseElements(CArchive* ar, CLicense** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint storeRemaining;
        uint loadRemaining;
        CLicense** loadCurrent;
        uint chunk;
        CLicense** storeCurrent;
        // IsArchiveStoring decides the direction once, before any bytes move.
        if (IsArchiveStoring(ar) != 0)
        {
            storeRemaining = (uint)nCount;
            storeCurrent = pElements;
            while (storeRemaining > 0)
            {
                if (storeRemaining < 536870911u)
                {
                    chunk = storeRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                WriteToArchive(ar, (void*)storeCurrent, chunk * 4u);
                storeRemaining = storeRemaining - chunk;
                storeCurrent = (CLicense**)((byte*)storeCurrent + (int)(chunk * 4u));
            }
        }
        else
        {
            loadRemaining = (uint)nCount;
            loadCurrent = pElements;
            while (loadRemaining > 0)
            {
                if (loadRemaining < 536870911u)
                {
                    chunk = loadRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                ReadBytesExact(ar, (void*)loadCurrent, chunk * 4u);
                loadRemaining = loadRemaining - chunk;
                loadCurrent = (CLicense**)((byte*)loadCurrent + (int)(chunk * 4u));
            }
        }
    }
    /// <summary>
    /// Same reset as RemoveAllNodes, applied to a LicenseStoreList. Count, free list, tail and head
    /// are zeroed, and the block chain is freed.
    /// </summary>
    internal static unsafe void RemoveAllLicenseNodes(LicenseStoreList* list)
    {
        LicenseStoreList.CNode* node = (LicenseStoreList.CNode*)*((int*)list + 1);
        while (node != null)
        {
            node = (LicenseStoreList.CNode*)*((int*)node);
        }
        *((int*)list + 3) = 0;
        *((int*)list + 4) = 0;
        *((int*)list + 2) = 0;
        *((int*)list + 1) = 0;
        Module1.FreeBlockChain(*((int*)list + 5));
        *((int*)list + 5) = 0;
    }
    /// <summary>
    /// Returns the index just past the last backslash, slash or colon, where the final path
    /// component starts. Example: "C:\dir\a.txt" gives 7; "a.txt" gives 0; null gives 0.
    /// </summary>
    internal static unsafe uint GetFileNameStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0;
        }
        else
        {
            char* nameStart = lpszPathName;
            char* current = lpszPathName;
            while (*current != 0)
            {
                // CharNextW steps by whole characters, so a separator test never lands inside a
                // multi-unit character.
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    nameStart = next;
                }
                current = next;
            }
            // Pointer subtraction on char* counts characters, not bytes.
            result = (uint)(nameStart - lpszPathName);
        }
        return result;
    }
    /// <summary>
    /// Tears down the member at byte offset 8. mbt runs first, and only then is the object base
    /// destroyed at the same address.
    /// </summary>
    internal static unsafe void ClearLicenseStore(CLicenseStore* store)
    {
        Module1.mbt((CLicenseStore*)((byte*)store + 8));
        DestructObjectBase((CObject*)((byte*)store + 8));
    }
    /// <summary>
    /// A null store throws. Any other store reports false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsStoreDirty(CLicenseStore* store)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result = false;
        return result;
    }
    /// <summary>
    /// Only checks that the store is non-null; the ID list is not examined.
    /// </summary>
    internal static unsafe void ValidateLicenseIds(CLicenseStore* store, LicenseIdList* LicenseIDs)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Same two-step teardown as ClearLicenseStore, for the member at byte offset 48.
    /// </summary>
    internal static unsafe void ClearRegistryStore(CRegistryStore* store)
    {
        Module1.mcc((CRegistryStore*)((byte*)store + 48));
        DestructObjectBase((CObject*)((byte*)store + 48));
    }
    /// <summary>
    /// Allocates a new 44-byte registry object and constructs it through pai. The store's
    /// sub-object at byte 8 is the parent and 1 is the last argument. Afterwards pas assigns the
    /// ID. A null store throws before any allocation.
    /// </summary>
    internal static unsafe CRegistry* FindOrCreateRegistryLicense(CRegistryStore* store, char* LicenseID)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
        CRegistry* registry;
        CRegistry* allocated = (CRegistry*)OperatorNew(44);
        bool constructed = false;
        CRegistry* created;
        CRegistryStore* parent;
        CRegistry* result;
        int valid;
        CRegistry* newRegistry;
        // If construction throws, the finally block frees the raw allocation through
        // OperatorDelete so a failing constructor does not leak it. Setting constructed to true
        // after success turns that cleanup off.
        try
        {
            if (allocated != null)
            {
                if (store != null)
                {
                    parent = (CRegistryStore*)((byte*)store + 8);
                }
                else
                {
                    parent = null;
                }
                created = pai(allocated, (CRegistry*)parent, 1);
            }
            else
            {
                // A failed allocation leaves created null, and the null check below turns that
                // into an exception.
                created = null;
            }
            newRegistry = created;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)allocated);
            }
        }
        registry = newRegistry;
        int notNull;
        if (registry != null)
        {
            notNull = 1;
        }
        else
        {
            notNull = 0;
        }
        valid = notNull;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        // The ID is applied only once the object is fully constructed.
        pas(registry, LicenseID);
        result = registry;
        return result;
    }
    /// <summary>
    /// Same two-step teardown, for the member at byte offset 36.
    /// </summary>
    internal static unsafe void ClearBuiltInStore(CBuiltInStore* store)
    {
        Module1.mcn((CBuiltInStore*)((byte*)store + 36));
        DestructObjectBase((CObject*)((byte*)store + 36));
    }
    /// <summary>
    /// A null store throws. Otherwise the result is false whatever ID is passed.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasBuiltInLicense(CBuiltInStore* store, char* LicenseID)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result = false;
        return result;
    }
    /// <summary>
    /// A null store throws. Any other store reports true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBuiltInStoreAvailable(CBuiltInStore* store)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result = true;
        return result;
    }
    /// <summary>
    /// Gets a license from mbu by viewing the built-in store as a license store. It throws if none
    /// comes back, and marks the license verified before returning it, so callers always receive a
    /// license already flagged as verified.
    /// </summary>
    internal static unsafe CLicense* GetBuiltInLicense(CBuiltInStore* store)
    {
        if (store == null)
        {
            AfxThrowInvalidArgException();
        }
        CLicense* license = Module1.mbu((CLicenseStore*)store);
        if (license == null)
        {
            AfxThrowInvalidArgException();
        }
        Module1.SetLicenseVerified(license, true);
        CLicense* result = license;
        return result;
    }
    /// <summary>
    /// Same single-slot holder as the licensor and license holders. The old pointer is overwritten
    /// without release.
    /// </summary>
    internal static unsafe RegistryLicenseHolder* SetRegistryLicensePointer(RegistryLicenseHolder* holder, CRegistry* p)
    {
        *((int*)holder) = (int)p;
        return holder;
    }
    internal static unsafe void ReleaseRegistryLicense(RegistryLicenseHolder* holder)
    {
        // mda receives the holder, not the registry pointer.
        Module1.mda(holder);
    }
    internal static unsafe CRegistry* GetRegistryLicensePointer(RegistryLicenseHolder* holder)
    {
        // Reads the slot without changing it. PeekRegistryLicensePointer returns the same value.
        CRegistry* result = (CRegistry*)*((int*)holder);
        return result;
    }
    internal static unsafe CRegistry* PeekRegistryLicensePointer(RegistryLicenseHolder* holder)
    {
        CRegistry* result = (CRegistry*)*((int*)holder);
        return result;
    }
    /// <summary>
    /// The map's entry count is at 32-bit index 3. Returns 1 when it is zero and 0 otherwise.
    /// </summary>
    internal static unsafe int IsMapEmpty(LicenseMap* map)
    {
        int empty;
        if (*((int*)map + 3) == 0)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        int result = empty;
        return result;
    }
    /// <summary>
    /// An empty map yields a null position, which ends iteration at once. A non-empty map yields
    /// -1, a marker that only tells iteration to start. It is not a node address and must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe __POSITION* GetMapStartPosition(LicenseMap* map)
    {
        int position;
        if (*((int*)map + 3) == 0)
        {
            position = 0;
        }
        else
        {
            position = -1;
        }
        __POSITION* result = (__POSITION*)position;
        return result;
    }
    /// <summary>
    /// Freeing an association only releases its key, which starts at offset 0 of the node, through
    /// FreePairNode.
    /// </summary>
    internal static unsafe void FreeAssocNode(LicenseMap.CAssoc* assoc)
    {
        Module1.FreePairNode((LicenseMap.CPair*)assoc);
    }
    /// <summary>
    /// The pair's key string begins at the pair's first byte, so the pair pointer itself is handed
    /// to FreeNativeString.
    /// </summary>
    internal static unsafe void FreePairNode(LicenseMap.CPair* pair)
    {
        FreeNativeString((NativeMovable*)pair);
    }
    /// <summary>
    /// GetLicenseSlot supplies the slot for the key, and its pointer is overwritten. Any license
    /// pointer previously stored there is not released here.
    /// </summary>
    internal static unsafe void SetMapEntry(LicenseMap* map, char* key, CLicense* newValue)
    {
        *((int*)Module1.GetLicenseSlot(map, key)) = (int)newValue;
    }
    /// <summary>
    /// Any existing bucket table at index 1 is freed and cleared first. The hash size at index 2 is
    /// recorded in both branches, so with bAllocNow zero the size is only remembered for a later
    /// allocation.
    /// </summary>
    internal static unsafe void InitHashTable(LicenseMap* map, uint hashSize, int bAllocNow)
    {
        if (*((int*)map + 1) != 0)
        {
            FreeBlock((LicenseMap.CAssoc**)*((int*)map + 1));
            *((int*)map + 1) = 0;
        }
        if (bAllocNow != 0)
        {
            uint size = hashSize;
            uint byteCount;
            // Above 1073741823 buckets, size * 4 would overflow 32 bits, so the request saturates
            // at uint.MaxValue. Example: 17 buckets request 68 bytes.
            if (size <= 1073741823u)
            {
                byteCount = size * 4;
            }
            else
            {
                byteCount = uint.MaxValue;
            }
            int valid;
            LicenseMap.CAssoc** table = (LicenseMap.CAssoc**)AllocateHashBuckets(byteCount);
            *((int*)map + 1) = (int)table;
            int allocated;
            if (*((int*)map + 1) != 0)
            {
                allocated = 1;
            }
            else
            {
                allocated = 0;
            }
            valid = allocated;
            if (valid == 0)
            {
                // An allocation that came back null throws, but the table pointer at index 1 has
                // already been written as null.
                AfxThrowInvalidArgException();
            }
            // Every bucket is zeroed so each chain starts empty.
            memset((void*)*((int*)map + 1), 0, hashSize * 4u);
        }
        *((int*)map + 2) = (int)hashSize;
    }
    /// <summary>
    /// Initialises the key in place and returns the same node, which allows chaining.
    /// </summary>
    internal static unsafe LicenseMap.CAssoc* SetAssocKey(LicenseMap.CAssoc* assoc, char* key)
    {
        Module1.SetPairKey((LicenseMap.CPair*)assoc, key);
        return assoc;
    }
    internal static unsafe LicenseMap.CPair* SetPairKey(LicenseMap.CPair* pair, char* keyval)
    {
        // The key string sits at offset 0 of the pair, so the pair pointer is passed directly.
        InitNativeString((NativeMovable*)pair, keyval);
        return pair;
    }
    /// <summary>
    /// Same scan as GetFileNameStart: returns the index just past the last backslash, slash or
    /// colon, or 0 for null.
    /// </summary>
    internal static unsafe uint GetPathLeafStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0;
        }
        else
        {
            char* nameStart = lpszPathName;
            char* current = lpszPathName;
            while (*current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    nameStart = next;
                }
                current = next;
            }
            result = (uint)(nameStart - lpszPathName);
        }
        return result;
    }
    /// <summary>
    /// Same two-step teardown, for the member at byte offset 44.
    /// </summary>
    internal static unsafe void ClearLicensingRoot(CLicensingRoot* root)
    {
        Module1.mdx((CLicensingRoot*)((byte*)root + 44));
        DestructObjectBase((CObject*)((byte*)root + 44));
    }
    /// <summary>
    /// One-way transition that sets the flag byte at offset 12. It requires the flag to be clear
    /// and the map at byte 16 to be empty. Calling it twice throws, and so does calling it after
    /// entries were added. ValidateBuiltInStore and ValidateLicenseHandler both require that this
    /// has run.
    /// </summary>
    internal static unsafe void MarkLicensingRootInitialized(CLicensingRoot* root)
    {
        if (root == null)
        {
            AfxThrowInvalidArgException();
        }
        int notInitialized;
        if (*((byte*)root + 12) == 0)
        {
            notInitialized = 1;
        }
        else
        {
            notInitialized = 0;
        }
        int mapValid;
        int stateValid = notInitialized;
        if (stateValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int mapEmpty;
        if (Module1.IsMapEmpty((LicenseMap*)((byte*)root + 16)) != 0)
        {
            mapEmpty = 1;
        }
        else
        {
            mapEmpty = 0;
        }
        mapValid = mapEmpty;
        if (mapValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        *((byte*)root + 12) = 1;
    }
    /// <summary>
    /// Throws on a null root, a null store or a root whose flag byte at offset 12 is still clear.
    /// Nothing is changed.
    /// </summary>
    internal static unsafe void ValidateBuiltInStore(CLicensingRoot* root, CBuiltInStore* pBuiltInStore)
    {
        if (root == null)
        {
            AfxThrowInvalidArgException();
        }
        if (pBuiltInStore == null)
        {
            AfxThrowInvalidArgException();
        }
        int initialized;
        if (*((byte*)root + 12) != 0)
        {
            initialized = 1;
        }
        else
        {
            initialized = 0;
        }
        int valid = initialized;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Same checks as ValidateBuiltInStore, with a license handler in place of the store.
    /// </summary>
    internal static unsafe void ValidateLicenseHandler(CLicensingRoot* root, CLicenseHandler* pLicenseHandler)
    {
        if (root == null)
        {
            AfxThrowInvalidArgException();
        }
        if (pLicenseHandler == null)
        {
            AfxThrowInvalidArgException();
        }
        int initialized;
        if (*((byte*)root + 12) != 0)
        {
            initialized = 1;
        }
        else
        {
            initialized = 0;
        }
        int valid = initialized;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void AddAssocNode(LicenseMap* map, LicenseMap.CAssoc* assoc)
    {
        // The key of the association is destroyed before the node goes onto the free list at map
        // offset 16, where offset 8 of the node holds the link. When the count reaches zero, the
        // map's storage is reset by RemoveAllLicenses.
        Module1.FreeAssocNode(assoc);
        *((int*)assoc + 2) = *((int*)map + 4);
        *((int*)map + 4) = (int)assoc;
        *((int*)map + 3) = *((int*)map + 3) - 1;
        if (*((int*)map + 3) == 0)
        {
            Module1.RemoveAllLicenses(map);
        }
    }
    /// <summary>
    /// Same separator scan as GetFileNameStart. Example: "x/y:z" gives 4.
    /// </summary>
    internal static unsafe uint GetBaseNameStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0;
        }
        else
        {
            char* nameStart = lpszPathName;
            char* current = lpszPathName;
            while (*current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    nameStart = next;
                }
                current = next;
            }
            result = (uint)(nameStart - lpszPathName);
        }
        return result;
    }
    /// <summary>
    /// Throws for a null licensor; nothing else happens.
    /// </summary>
    internal static unsafe void CheckLicensorValue(CLicensor* licensor, char* OldValue)
    {
        if (licensor == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Same two-step teardown, for the member at byte offset 64.
    /// </summary>
    internal static unsafe void DestroyLicensorState(CLicensor* licensor)
    {
        Module1.mem((CLicensor*)((byte*)licensor + 64));
        DestructObjectBase((CObject*)((byte*)licensor + 64));
    }
    /// <summary>
    /// The value is stored at 32-bit index 12 (byte 48). Null licensors and negative sizes throw;
    /// zero is accepted.
    /// </summary>
    internal static unsafe void SetLicensorParamSize(CLicensor* licensor, int ParamSize)
    {
        if (licensor == null)
        {
            AfxThrowInvalidArgException();
        }
        int nonNegative;
        if (ParamSize >= 0)
        {
            nonNegative = 1;
        }
        else
        {
            nonNegative = 0;
        }
        int valid = nonNegative;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        *((int*)licensor + 12) = ParamSize;
    }
    /// <summary>
    /// Requires a provider context at index 14 (byte 56). The key at index 15 is destroyed before
    /// the context is released, because a CryptoAPI key is created within a context.
    /// </summary>
    internal static unsafe void ReleaseCryptoHandles(CLicensor* licensor)
    {
        if (licensor == null)
        {
            AfxThrowInvalidArgException();
        }
        int hasContext;
        if (*((int*)licensor + 14) != 0)
        {
            hasContext = 1;
        }
        else
        {
            hasContext = 0;
        }
        int keyDestroyed;
        int contextReleased;
        int valid = hasContext;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        // A failed CryptDestroyKey throws at once. The context is then not released and both
        // fields keep their values.
        if (CryptDestroyKey((uint)*((int*)licensor + 15)) == 0)
        {
            keyDestroyed = 0;
            if (keyDestroyed == 0)
            {
                AfxThrowInvalidArgException();
            }
        }
        if (CryptReleaseContext((uint)*((int*)licensor + 14), 0u) == 0)
        {
            contextReleased = 0;
            if (contextReleased == 0)
            {
                AfxThrowInvalidArgException();
            }
        }
        *((int*)licensor + 14) = 0;
        *((int*)licensor + 15) = 0;
    }
    /// <summary>
    /// Throws for a null licensor; the license argument plays no part.
    /// </summary>
    internal static unsafe void CheckLicenseAssignment(CLicensor* licensor, CLicense* License)
    {
        if (licensor == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Throws for a null licensor; the license argument plays no part.
    /// </summary>
    internal static unsafe void CheckLicenseRelease(CLicensor* licensor, CLicense* License)
    {
        if (licensor == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Same separator scan as GetFileNameStart.
    /// </summary>
    internal static unsafe uint GetLeafNameStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0;
        }
        else
        {
            char* nameStart = lpszPathName;
            char* current = lpszPathName;
            while (*current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    nameStart = next;
                }
                current = next;
            }
            result = (uint)(nameStart - lpszPathName);
        }
        return result;
    }
    /// <summary>
    /// Throws for a null entry; OldValue plays no part.
    /// </summary>
    internal static unsafe void CheckManagedFlag(CLRUManaged* managed, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool OldValue)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckManagedValueA(CLRUManaged* managed, uint OldValue)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckManagedValueB(CLRUManaged* managed, uint OldValue)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Empty body. DestroyLinkState calls it before destroying the base part at the same address.
    /// </summary>
    internal static unsafe void ResetLinkState(LruOwner* owner)
    {
    }
    /// <summary>
    /// Tears members down in a fixed order. First the member at byte 28 via mfh, then the
    /// CTrackUsage at 56, then the lock at 48. The base of the object at 28 is destroyed last.
    /// </summary>
    internal static unsafe void DestroyManagedLruEntry(CLRUManaged* managed)
    {
        Module1.mfh((CLRUManaged*)((byte*)managed + 28));
        pgs((CTrackUsage*)((byte*)managed + 56));
        lon((CLockable*)((byte*)managed + 48));
        DestructObjectBase((CObject*)((byte*)managed + 28));
    }
    /// <summary>
    /// The owner pointer at index 2 must be set, or the call throws. Returns the position stored at
    /// index 6 (byte 24).
    /// </summary>
    internal static unsafe __POSITION* GetManagedPosition(CLRUManaged* managed)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
        int hasOwner;
        if (*((int*)managed + 2) != 0)
        {
            hasOwner = 1;
        }
        else
        {
            hasOwner = 0;
        }
        __POSITION* result;
        int valid = hasOwner;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        result = (__POSITION*)*((int*)managed + 6);
        return result;
    }
    /// <summary>
    /// Same owner requirement as GetManagedPosition. The position is written to index 6.
    /// </summary>
    internal static unsafe void SetManagedPosition(CLRUManaged* managed, __POSITION* Position)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
        int hasOwner;
        if (*((int*)managed + 2) != 0)
        {
            hasOwner = 1;
        }
        else
        {
            hasOwner = 0;
        }
        int valid = hasOwner;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        *((int*)managed + 6) = (int)Position;
    }
    /// <summary>
    /// Attaching is allowed only while the stored position is null. An entry that already holds a
    /// position throws instead of being attached again.
    /// </summary>
    internal static unsafe void AttachToLru(CLRUManaged* managed, LruCache* pParent)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
        int noPosition;
        if (*((int*)managed + 6) == 0)
        {
            noPosition = 1;
        }
        else
        {
            noPosition = 0;
        }
        int valid = noPosition;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        // The entry is passed to mgt as an LruOwner. GetLruOwner reads the same index 2 field on
        // that view.
        mgt((LruOwner*)managed, pParent);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsManagedEntryExpired(CLRUManaged* managed, uint TickCount)
    {
        // Reads the values at indexes 4 and 5 and passes them, with TickCount, to IsIntervalOver.
        // A null entry throws.
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
        int notOver;
        if (IsIntervalOver((uint)*((int*)managed + 4), (uint)*((int*)managed + 5), TickCount) == 0)
        {
            notOver = 1;
        }
        else
        {
            notOver = 0;
        }
        bool result = notOver != 0;
        return result;
    }
    /// <summary>
    /// The owner-change check runs first. mex then receives whether the owner field at index 2 is
    /// set at that point.
    /// </summary>
    internal static unsafe void SetManagedOwner(CLRUManaged* managed, LruCache* pOldValue)
    {
        if (managed == null)
        {
            AfxThrowInvalidArgException();
        }
        CheckLruOwnerChange((LruOwner*)managed, pOldValue);
        byte hasOwner;
        if (*((int*)managed + 2) != 0)
        {
            hasOwner = 1;
        }
        else
        {
            hasOwner = 0;
        }
        Module1.mex(managed, hasOwner != 0);
    }
    /// <summary>
    /// Same two-step teardown, for the member at byte offset 76.
    /// </summary>
    internal static unsafe void DestroyLruCache(LruCache* cache)
    {
        Module1.mft((LruCache*)((byte*)cache + 76));
        DestructObjectBase((CObject*)((byte*)cache + 76));
    }
    /// <summary>
    /// The capacity is kept at index 2 (byte 8). Negative values throw, and the write is skipped
    /// when the value is unchanged. IncrementLruCount checks its counter against this capacity.
    /// </summary>
    internal static unsafe void SetLruSize(LruCache* cache, int Size)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        int nonNegative;
        if (Size >= 0)
        {
            nonNegative = 1;
        }
        else
        {
            nonNegative = 0;
        }
        int valid = nonNegative;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        if (Size == *((int*)cache + 2))
        {
        }
        else
        {
            *((int*)cache + 2) = Size;
        }
    }
    /// <summary>
    /// Throws for a null cache; the entry argument is not examined.
    /// </summary>
    internal static unsafe void CheckLruAddEntry(LruCache* cache, CLRUManaged* pObject)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckLruRemoveEntry(LruCache* cache, CLRUManaged* pObject)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckLruMoveEntry(LruCache* cache, CLRUManaged* pObject)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Throws for a null cache; nothing else happens.
    /// </summary>
    internal static unsafe void CheckLruClear(LruCache* cache)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckLruFlush(LruCache* cache)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Tests the count of the managed list embedded at byte offset 12 of the cache.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsLruEmpty(LruCache* cache)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        int empty;
        if (Module1.IsManagedListEmpty((ManagedList*)((byte*)cache + 12)) != 0)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        bool result = empty != 0;
        return result;
    }
    /// <summary>
    /// Returns the configured capacity, not the number of entries; GetLruCount gives the latter.
    /// </summary>
    internal static unsafe int GetLruSize(LruCache* cache)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        int result = *((int*)cache + 2);
        return result;
    }
    /// <summary>
    /// The entry must be owned by this cache, per GetLruOwner. The counter at index 10 (byte 40) is
    /// then raised and must not exceed the capacity. Example: capacity 2 and counter 2 gives 3,
    /// which throws. The counter keeps 3, because the increment happens before the check.
    /// </summary>
    internal static unsafe void IncrementLruCount(LruCache* cache, CLRUManaged* pObject)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        if (pObject == null)
        {
            AfxThrowInvalidArgException();
        }
        int ownedByCache;
        if (Module1.GetLruOwner((LruOwner*)pObject) == cache)
        {
            ownedByCache = 1;
        }
        else
        {
            ownedByCache = 0;
        }
        int countValid;
        int ownerValid = ownedByCache;
        if (ownerValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        *((int*)cache + 10) = *((int*)cache + 10) + 1;
        int withinSize;
        if (*((int*)cache + 10) <= *((int*)cache + 2))
        {
            withinSize = 1;
        }
        else
        {
            withinSize = 0;
        }
        countValid = withinSize;
        if (countValid == 0)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Mirror of IncrementLruCount. After decrementing, the counter must stay non-negative.
    /// Example: a counter of 0 becomes -1 and throws, and -1 remains stored.
    /// </summary>
    internal static unsafe void DecrementLruCount(LruCache* cache, CLRUManaged* pObject)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        if (pObject == null)
        {
            AfxThrowInvalidArgException();
        }
        int ownedByCache;
        if (Module1.GetLruOwner((LruOwner*)pObject) == cache)
        {
            ownedByCache = 1;
        }
        else
        {
            ownedByCache = 0;
        }
        int countValid;
        int ownerValid = ownedByCache;
        if (ownerValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        *((int*)cache + 10) = *((int*)cache + 10) - 1;
        int nonNegative;
        if (*((int*)cache + 10) >= 0)
        {
            nonNegative = 1;
        }
        else
        {
            nonNegative = 0;
        }
        countValid = nonNegative;
        if (countValid == 0)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Counts the nodes of the list at byte offset 12. This is separate from the counter at index
    /// 10 kept by IncrementLruCount and DecrementLruCount.
    /// </summary>
    internal static unsafe int GetLruCount(LruCache* cache)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
        int result = Module1.GetListCount((ManagedList*)((byte*)cache + 12));
        return result;
    }
    internal static unsafe void CheckLruCount(LruCache* cache, int OldCount)
    {
        if (cache == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// The owning cache pointer is at index 2. GetManagedPosition and SetManagedPosition test the
    /// same field on a CLRUManaged.
    /// </summary>
    internal static unsafe LruCache* GetLruOwner(LruOwner* owner)
    {
        if (owner == null)
        {
            AfxThrowInvalidArgException();
        }
        LruCache* result = (LruCache*)*((int*)owner + 2);
        return result;
    }
    internal static unsafe void CheckLruOwnerChange(LruOwner* owner, LruCache* pOldValue)
    {
        if (owner == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckOwnerA(LruOwner* owner)
    {
        if (owner == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    internal static unsafe void CheckOwnerB(LruOwner* owner)
    {
        if (owner == null)
        {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Same two-step teardown, for the link state at byte offset 12.
    /// </summary>
    internal static unsafe void DestroyLinkState(LruOwner* owner)
    {
        Module1.ResetLinkState((LruOwner*)((byte*)owner + 12));
        DestructObjectBase((CObject*)((byte*)owner + 12));
    }
    /// <summary>
    /// Reads the node count at index 3 directly, without any null check.
    /// </summary>
    internal static unsafe int GetListCount(ManagedList* list)
    {
        int result = *((int*)list + 3);
        return result;
    }
    internal static unsafe int IsManagedListEmpty(ManagedList* list)
    {
        int empty;
        if (*((int*)list + 3) == 0)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        int result = empty;
        return result;
    }
    /// <summary>
    /// Uses the tail link at index 2, unlike GetFirstElementSlot, which uses the head. A null tail
    /// throws. Otherwise it returns the element slot at byte 8 of the tail node.
    /// </summary>
    internal static unsafe CLRUManaged** GetManagedListElementSlot(ManagedList* list)
    {
        int hasTail;
        if (*((int*)list + 2) != 0)
        {
            hasTail = 1;
        }
        else
        {
            hasTail = 0;
        }
        CLRUManaged** result;
        int valid = hasTail;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        result = (CLRUManaged**)(*((int*)list + 2) + 8);
        return result;
    }
    internal static unsafe __POSITION* GetManagedListHead(ManagedList* list)
    {
        __POSITION* result = (__POSITION*)*((int*)list + 1);
        return result;
    }
    /// <summary>
    /// The tail node address serves as the starting position for backward walks with
    /// GetPrevManagedElement.
    /// </summary>
    internal static unsafe __POSITION* GetManagedListTail(ManagedList* list)
    {
        __POSITION* result = (__POSITION*)*((int*)list + 2);
        return result;
    }
    /// <summary>
    /// Forward step: the position moves to the next link at byte 0 of the current node, and that
    /// node's element slot is returned.
    /// </summary>
    internal static unsafe CLRUManaged** GetNextManagedElement(ManagedList* list, __POSITION** rPosition)
    {
        ManagedList.CNode* node = (ManagedList.CNode*)*((int*)rPosition);
        *((int*)rPosition) = *((int*)node);
        CLRUManaged** managed = (CLRUManaged**)((byte*)node + 8);
        return managed;
    }
    /// <summary>
    /// Backward step: the position moves to the previous link at byte 4. Starting from
    /// GetManagedListTail, this visits nodes from last to first.
    /// </summary>
    internal static unsafe CLRUManaged** GetPrevManagedElement(ManagedList* list, __POSITION** rPosition)
    {
        ManagedList.CNode* node = (ManagedList.CNode*)*((int*)rPosition);
        *((int*)rPosition) = *((int*)((byte*)node + 4));
        CLRUManaged** managed = (CLRUManaged**)((byte*)node + 8);
        return managed;
    }
    /// <summary>
    /// Same full reset as RemoveAllNodes, applied to the managed list.
    /// </summary>
    internal static unsafe void RemoveAllManagedNodes(ManagedList* list)
    {
        ManagedList.CNode* node = (ManagedList.CNode*)*((int*)list + 1);
        while (node != null)
        {
            node = (ManagedList.CNode*)*((int*)node);
        }
        *((int*)list + 3) = 0;
        *((int*)list + 4) = 0;
        *((int*)list + 2) = 0;
        *((int*)list + 1) = 0;
        Module1.FreeBlockChain(*((int*)list + 5));
        *((int*)list + 5) = 0;
    }
    /// <summary>
    /// Same free-list push as AddFreeNode. When the count reaches zero, RemoveAllManagedNodes
    /// resets the list.
    /// </summary>
    internal static unsafe void AddFreeManagedNode(ManagedList* list, ManagedList.CNode* node)
    {
        *((int*)node) = *((int*)list + 4);
        *((int*)list + 4) = (int)node;
        *((int*)list + 3) = *((int*)list + 3) - 1;
        if (*((int*)list + 3) == 0)
        {
            Module1.RemoveAllManagedNodes(list);
        }
    }
    /// <summary>
    /// Compares stored pointer values. Returns 1 or 0, and throws if either slot is null.
    /// </summary>
    internal static unsafe int AreManagedSlotsEqual(CLRUManaged** pElement1, CLRUManaged** pElement2)
    {
        int bothValid;
        if (pElement1 != null && pElement2 != null)
        {
            bothValid = 1;
        }
        else
        {
            bothValid = 0;
        }
        int result;
        int valid = bothValid;
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int equal;
        if (*((int*)pElement1) == *((int*)pElement2))
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        result = equal;
        return result;
    }
    /// <summary>
    /// Same chunked raw copy of 4-byte pointer values as SerializeStoreElements. Each chunk holds
    /// at most 536870911 elements, so its byte count fits in 32 bits.
    /// </summary>
    internal static unsafe void SerializeManagedElements(CArchive* ar, CLRUManaged** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint storeRemaining;
        uint loadRemaining;
        CLRUManaged** loadCurrent;
        uint chunk;
        CLRUManaged** storeCurrent;
        if (IsArchiveStoring(ar) != 0)
        {
            storeRemaining = (uint)nCount;
            storeCurrent = pElements;
            while (storeRemaining > 0)
            {
                if (storeRemaining < 536870911u)
                {
                    chunk = storeRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                WriteToArchive(ar, (void*)storeCurrent, chunk * 4u);
                storeRemaining = storeRemaining - chunk;
                storeCurrent = (CLRUManaged**)((byte*)storeCurrent + (int)(chunk * 4u));
            }
        }
        else
        {
            loadRemaining = (uint)nCount;
            loadCurrent = pElements;
            while (loadRemaining > 0)
            {
                if (loadRemaining < 536870911u)
                {
                    chunk = loadRemaining;
                }
                else
                {
                    chunk = 536870911u;
                }
                ReadBytesExact(ar, (void*)loadCurrent, chunk * 4u);
                loadRemaining = loadRemaining - chunk;
                loadCurrent = (CLRUManaged**)((byte*)loadCurrent + (int)(chunk * 4u));
            }
        }
    }
    /// <summary>
    /// Same separator scan as GetFileNameStart.
    /// </summary>
    internal static unsafe uint GetShortNameStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0;
        }
        else
        {
            char* nameStart = lpszPathName;
            char* current = lpszPathName;
            while (*current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    nameStart = next;
                }
                current = next;
            }
            result = (uint)(nameStart - lpszPathName);
        }
        return result;
    }
    /// <summary>
    /// Empties the client map by handing it to RemoveAllClientMapEntries, viewed as its hash table.
    /// </summary>
    internal static unsafe void ReleaseTuHandle(ClientMap* map)
    {
        Module1.RemoveAllClientMapEntries((ClientHashTable*)map);
    }
    /// <summary>
    /// Tears members down in a fixed order: the member at byte 120 via mib, then the topic set at
    /// 168, the parameters at 156, the resettable base at 148 and the named reference at 136. The
    /// object base at 120 is destroyed last, after every other member.
    /// </summary>
    internal static unsafe void ClearMachine(CMachine* machine)
    {
        Module1.mib((CMachine*)((byte*)machine + 120));
        ClearConsumer((ClientTopicSet*)((byte*)machine + 168));
        ClearMachineParameters((CMachineParameters*)((byte*)machine + 156));
        DestructResetableBase((CResetable*)((byte*)machine + 148));
        ReleaseNamedReference((CNamed*)((byte*)machine + 136));
        DestructObjectBase((CObject*)((byte*)machine + 120));
    }
}
