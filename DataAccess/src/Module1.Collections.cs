/*
 * Provides low-level helpers that work through raw pointers into fixed-layout native collection
 * objects: blocking queues guarded by a critical section, hash maps with bucket arrays and free
 * lists of associations, linked node containers, and slots that hold reference-counted objects.
 * Each queue embeds its node container at byte 12 and a critical section at byte 80, and the count
 * getters, lock pairs and drain loops all reach through those offsets. The hash-map helpers share
 * one layout: the bucket array is at byte 4 and the bucket count at byte 8, and for the recycled
 * kinds the element count is at 12 and the free list at 16. A removed association is pushed onto
 * the free list, and once the count reaches zero the whole map is reset. The serialization helpers
 * move element arrays to or from an archive as raw bytes, split into bounded chunks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal partial class Module1
{
    /// <summary>
    /// Negation of MatchesPersistFile: returns true when the pointer stored in the first field of a
    /// is not the same address as pT.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool NotMatchesPersistFile(PersistFileRef* a, IPersistFile* pT)
    {
        return !Module1.MatchesPersistFile(a, pT);
    }

    /// <summary>
    /// Writes null over the stored IConnectionPoint pointer and returns the same slot, so calls can
    /// be chained. No method is called on the pointer that was held; it is only overwritten.
    /// </summary>
    internal unsafe static ConnectionPointRef* ResetHandle(ConnectionPointRef* a)
    {
        *(IConnectionPoint**)a = null;
        return a;
    }

    /// <summary>
    /// Reads the raw pointer out of the slot without adding a reference, so the caller gains no
    /// count from this call.
    /// </summary>
    internal unsafe static IConnectionPoint* GetHandle(ConnectionPointRef* a)
    {
        return *(IConnectionPoint**)a;
    }

    /// <summary>
    /// Compares addresses only, so two different interface pointers to one object compare unequal
    /// here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MatchesConnectionPoint(ConnectionPointRef* a, IConnectionPoint* pT)
    {
        return *(IConnectionPoint**)a == pT;
    }

    /// <summary>
    /// The same pointer is passed as both key and value, so the entry maps the link onto itself. A
    /// null holder goes to AfxThrowInvalidArgException, which raises an exception, so the map call
    /// is never reached with a null map.
    /// </summary>
    internal unsafe static void SetLinkValue(LinkHolder* a, COCKLink** rValue)
    {
        COCKLink** ptr = rValue;
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        Module1.SetLinkEntryAlt((LinkMap*)a, ptr, ptr);
    }

    /// <summary>
    /// Returns 1 when RemoveLinkEntry found and unlinked the key. It returns 0 otherwise, including
    /// when the map has no bucket array yet.
    /// </summary>
    internal unsafe static int TryRemoveLink(LinkHolder* a, COCKLink** rValue)
    {
        COCKLink** key = rValue;
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        return Module1.RemoveLinkEntry((LinkMap*)a, key);
    }

    /// <summary>
    /// Waits up to Timeout for an item. A wait result of 0 returns 0 and leaves Element untouched.
    /// A result of 1 pops the item into Element and returns 1, and any other result throws. Callers
    /// must test for 1 before reading Element.
    /// </summary>
    internal unsafe static int TryTakeTimed(ItemQueue* a, uint Timeout, CallbackHolder* Element)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        int num = Module1.WaitForItems(a, Timeout);
        int result;
        if (num == 0)
        {
            result = num;
        }
        else
        {
            if (num != 1)
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.PopItem(a, Element);
            result = num;
        }
        return result;
    }

    internal unsafe static int GetItemCount(ItemQueue* a)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        // The item container sits 12 bytes into the queue, and its count is the int 12 bytes into
        // that container, so this reads byte 24 of the queue.
        return Module1.GetStackCount((NodeStack*)((byte*)a + 12));
    }

    internal unsafe static void LockItems(ItemQueue* a)
    {
        // The critical section sits 80 bytes into the queue and is entered before the address
        // check. LockItems and UnlockItems must therefore be called as a pair around any walk of
        // the container, as DrainQueue does.
        Module1.EnterCriticalSectionOf((CSynCriticalSection*)((byte*)a + 80));
        if ((byte*)a + 12 == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
    }

    internal unsafe static void UnlockItems(ItemQueue* a)
    {
        // Mirrors LockItems: the address check runs first, then the section entered there is left.
        if ((byte*)a + 12 == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        Module1.LeaveCriticalSectionOf((CSynCriticalSection*)((byte*)a + 80));
    }

    internal unsafe static void SetHalfCapacity(ItemQueue* a)
    {
        // Halves the int at byte 116 with integer division and stores the result at byte 120
        // through SetNormalLength. Example: 25 gives 12. A value of -1 gives 0, but anything below
        // -1 gives a negative length, which SetNormalLength rejects by throwing.
        Module1.SetNormalLength(a, *(int*)((byte*)a + 116) / 2);
    }

    /// <summary>
    /// Same wait, pop and return contract as TryTakeTimed, applied to the alternate queue and its
    /// ObjectSlot elements.
    /// </summary>
    internal unsafe static int TryTakeTimedAlt(ItemQueueAlt* a, uint Timeout, ObjectSlot* Element)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        int num = Module1.WaitForItemsAlt(a, Timeout);
        int result;
        if (num == 0)
        {
            result = num;
        }
        else
        {
            if (num != 1)
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.PopItemAlt(a, Element);
            result = num;
        }
        return result;
    }

    internal unsafe static int GetItemCountAlt(ItemQueueAlt* a)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        // Here the embedded container at byte 12 is a NodeChain, and its count is read the same
        // way as for the stack-based queue.
        return Module1.GetChainCount((NodeChain*)((byte*)a + 12));
    }

    internal unsafe static void LockItemsAlt(ItemQueueAlt* a)
    {
        // Same ordering as LockItems: the section at byte 80 is entered before the check.
        Module1.EnterCriticalSectionOf((CSynCriticalSection*)((byte*)a + 80));
        if ((byte*)a + 12 == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
    }

    internal unsafe static void UnlockItemsAlt(ItemQueueAlt* a)
    {
        if ((byte*)a + 12 == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        Module1.LeaveCriticalSectionOf((CSynCriticalSection*)((byte*)a + 80));
    }

    internal unsafe static void SetHalfCapacityAlt(ItemQueueAlt* a)
    {
        // Same halving as SetHalfCapacity. Example: 7 at byte 116 stores 3 at byte 120.
        Module1.SetNormalLengthAlt(a, *(int*)((byte*)a + 116) / 2);
    }

    internal unsafe static void SetTopicRequest(RequestHolder* a, COCKTopicRequest* rValue)
    {
        COCKTopicRequest* ptr = rValue;
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        // As in SetLinkValue, the request is used as its own key. AssignRequest then manages the
        // reference count held in the slot.
        Module1.SetRequestByKey((RequestMap*)a, ptr, ptr);
    }

    /// <summary>
    /// Overwrites the stored IEnumString pointer with null and returns the slot. The old pointer is
    /// only overwritten, with no call made on it.
    /// </summary>
    internal unsafe static EnumHandle* ResetEnumHandle(EnumHandle* a)
    {
        *(IEnumString**)a = null;
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MatchesEnumString(EnumHandle* a, IEnumString* pT)
    {
        return *(IEnumString**)a == pT;
    }

    /// <summary>
    /// Frees the block and then nulls the field, so a later call passes null rather than the
    /// address that was already freed.
    /// </summary>
    internal unsafe static void ReleaseHandle(HandleHolder* a)
    {
        Module1.FreeBlock(*(void**)a);
        *(void**)a = null;
    }

    /// <summary>
    /// Stores the normal length at byte 120 after rejecting a null list or a negative value. Zero
    /// is accepted.
    /// </summary>
    internal unsafe static void SetNormalLengthUv(ElementList* a, int NormalLength)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (NormalLength < 0)
        {
            Module1.AfxThrowInvalidArgException();
        }
        *(int*)((byte*)a + 120) = NormalLength;
    }

    /// <summary>
    /// Has an empty body, so calling it leaves the list unchanged.
    /// </summary>
    internal unsafe static void AddElementHook(ElementList* a, RequestNode* Element)
    {
    }

    /// <summary>
    /// Same contract as TryTakeTimed: 0 means nothing was taken, and 1 means PopElement filled
    /// Element. Any other wait result throws.
    /// </summary>
    internal unsafe static int TryTakeTimedElement(ElementList* a, uint Timeout, RequestNode* Element)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        int num = Module1.WaitForElements(a, Timeout);
        int result;
        if (num == 0)
        {
            result = num;
        }
        else
        {
            if (num != 1)
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.PopElement(a, Element);
            result = num;
        }
        return result;
    }

    /// <summary>
    /// Removes head elements under the list lock until the position saved at byte 112 has been
    /// reached. Each pass compares that position with the head of the list embedded at byte 12.
    /// When they match, the saved position is cleared, so the removal in that pass is the last.
    /// Example: if the saved position is already the head, RemoveHeadElement runs once and the loop
    /// stops. The throw fires if IsElementQueueEmpty reports true while a saved position is still
    /// set.
    /// </summary>
    internal unsafe static void DrainAndClear(ElementList* a)
    {
        Module1.LockElements(a);
        while (*(__POSITION**)((byte*)a + 112) != null)
        {
            if (*(__POSITION**)((byte*)a + 112) == Module1.GetListHead((NodeList3*)((byte*)a + 12)))
            {
                *(__POSITION**)((byte*)a + 112) = null;
            }
            if (Module1.IsElementQueueEmpty(a))
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.RemoveHeadElement(a);
        }
        Module1.UnlockElements(a);
    }

    /// <summary>
    /// Compares the stored IOPCServerPublicGroups pointer with pT by address only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MatchesPublicGroups(PublicGroupsRef* a, IOPCServerPublicGroups* pT)
    {
        return *(IOPCServerPublicGroups**)a == pT;
    }

    /// <summary>
    /// Returns true only when the first field of a holds exactly pT. NotMatchesPersistFile is built
    /// on this.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MatchesPersistFile(PersistFileRef* a, IPersistFile* pT)
    {
        return *(IPersistFile**)a == pT;
    }

    /// <summary>
    /// Same checks and storage at byte 120 as SetNormalLengthUv, here for the stack-based queue.
    /// SetHalfCapacity calls it.
    /// </summary>
    internal unsafe static void SetNormalLength(ItemQueue* a, int NormalLength)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (NormalLength < 0)
        {
            Module1.AfxThrowInvalidArgException();
        }
        *(int*)((byte*)a + 120) = NormalLength;
    }

    internal unsafe static void AddElementHookQueue(ItemQueue* a, CallbackHolder* Element)
    {
    }

    /// <summary>
    /// Same checks and storage for the chain-based queue. SetHalfCapacityAlt calls it.
    /// </summary>
    internal unsafe static void SetNormalLengthAlt(ItemQueueAlt* a, int NormalLength)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (NormalLength < 0)
        {
            Module1.AfxThrowInvalidArgException();
        }
        *(int*)((byte*)a + 120) = NormalLength;
    }

    internal unsafe static void AddElementHookAlt(ItemQueueAlt* a, ObjectSlot* Element)
    {
    }

    /// <summary>
    /// Returns true when the stack at offset 12 is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsItemStackEmpty(ItemQueue* a)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        // IsStackEmpty returns 1 or 0 as an int, and the comparison turns that into the bool
        // result.
        return Module1.IsStackEmpty((NodeStack*)((byte*)a + 12)) != 0;
    }

    /// <summary>
    /// The drain loop for the stack-based queue, run between LockItems and UnlockItems so no other
    /// caller changes the stack mid-walk. On each pass the position saved at byte 112 is compared
    /// with the stack head and cleared on a match, which makes that pass the final removal.
    /// </summary>
    internal unsafe static void DrainQueue(ItemQueue* a)
    {
        Module1.LockItems(a);
        while (*(__POSITION**)((byte*)a + 112) != null)
        {
            if (*(__POSITION**)((byte*)a + 112) == Module1.GetStackHead((NodeStack*)((byte*)a + 12)))
            {
                *(__POSITION**)((byte*)a + 112) = null;
            }
            // IsItemStackEmpty returns true when the stack is empty, so the throw fires only when
            // nothing is left to remove.
            if (Module1.IsItemStackEmpty(a))
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.RemoveHeadItem(a);
        }
        Module1.UnlockItems(a);
    }

    /// <summary>
    /// Returns true when the embedded chain's count is zero and false when the chain holds items.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasRemainingItemsAlt(ItemQueueAlt* a)
    {
        if (a == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        return Module1.IsChainEmpty((NodeChain*)((byte*)a + 12)) != 0;
    }

    /// <summary>
    /// The same drain loop for the chain-based queue. The throw fires when HasRemainingItemsAlt
    /// returns true, which happens when the chain's count is zero while a saved position is still
    /// set.
    /// </summary>
    internal unsafe static void DrainQueueAlt(ItemQueueAlt* a)
    {
        Module1.LockItemsAlt(a);
        while (*(__POSITION**)((byte*)a + 112) != null)
        {
            if (*(__POSITION**)((byte*)a + 112) == Module1.GetChainHead((NodeChain*)((byte*)a + 12)))
            {
                *(__POSITION**)((byte*)a + 112) = null;
            }
            if (Module1.HasRemainingItemsAlt(a))
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.RemoveHeadItemAlt(a);
        }
        Module1.UnlockItemsAlt(a);
    }

    /// <summary>
    /// Releases the old response before taking the new one. If a and p hold the same object, the
    /// slot is left as it is.
    /// </summary>
    internal unsafe static COCKTopicResponse* ReplaceTopicResponse(ObjectSlot* a, ObjectSlot* p)
    {
        // The early return compares addresses, so assigning the held response to itself skips the
        // release and add-ref pair. Doing both would drop a count that is still needed.
        if (*(COCKTopicResponse**)a == Module1.PeekResponse(p))
        {
            return *(COCKTopicResponse**)a;
        }
        if (*(COCKTopicResponse**)a != null)
        {
            Module1.ReleaseObject(*(COCKTopicResponse**)a);
        }
        *(COCKTopicResponse**)a = Module1.PeekResponse(p);
        if (*(COCKTopicResponse**)a != null)
        {
            Module1.AddRefObject(*(COCKTopicResponse**)a);
        }
        return *(COCKTopicResponse**)a;
    }

    /// <summary>
    /// Releases the held callback first, then reads p's pointer and adds a reference to it. It
    /// returns the pointer now stored in a, which is null when p held none.
    /// </summary>
    internal unsafe static COCKLinkCallback* ReplaceLinkCallback(CallbackHolder* a, CallbackHolder* p)
    {
        if (*(COCKLinkCallback**)a != null)
        {
            Module1.ReleaseObject(*(COCKLinkCallback**)a);
        }
        *(COCKLinkCallback**)a = Module1.PeekCallback(p);
        if (*(COCKLinkCallback**)a != null)
        {
            Module1.AddRefObject(*(COCKLinkCallback**)a);
        }
        return *(COCKLinkCallback**)a;
    }

    internal unsafe static void SetLinkEntry(LinkTable* a, uint key, COCKLink** newValue)
    {
        // Copies the pointer that newValue points at into the slot GetLinkSlot returns for key, so
        // newValue must point at a readable pointer.
        COCKLink** ptr = (COCKLink**)Module1.GetLinkSlot(a, key);
        *ptr = *newValue;
    }

    internal unsafe static void SetTopicEntry(TopicTable* a, uint key, COCKTopic* newValue)
    {
        // ExchangeTopicRef receives the slot for key together with the new topic and does the
        // reference handling for the slot.
        Module1.ExchangeTopicRef(Module1.GetTopicSlot(a, key), newValue);
    }

    /// <summary>
    /// Element count of the keyed table, held at byte 12.
    /// </summary>
    internal unsafe static int GetKeyedCount(KeyedTable* a)
    {
        return *(int*)((byte*)a + 12);
    }

    internal unsafe static void SetTopicByTopicKey(KeyedTable* a, COCKTopic* key, COCKTopic* newValue)
    {
        Module1.ExchangeTopicRef(Module1.GetKeyedSlot(a, key), newValue);
    }

    /// <summary>
    /// Returns null for an empty table and otherwise -1 cast to a position. The non-null result is
    /// a marker rather than the address of a node.
    /// </summary>
    internal unsafe static __POSITION* GetFirstPosition(KeyedTable* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    /// <summary>
    /// Drops any existing bucket array, then either allocates and zeroes a new one or leaves it
    /// null for later. The bucket count at byte 8 is recorded in both cases. Example: hashSize 17
    /// requests 68 bytes, four for each bucket pointer. Any hashSize above 1073741823 would
    /// overflow the multiplication, so for those sizes the request is capped at uint.MaxValue.
    /// </summary>
    internal unsafe static void InitHashTable(HashTable* a, uint hashSize, int bAllocNow)
    {
        if (*(void**)((byte*)a + 4) != null)
        {
            Module1.FreeBlock(*(void**)((byte*)a + 4));
            *(void**)((byte*)a + 4) = null;
        }
        if (bAllocNow != 0)
        {
            uint num = hashSize;
            uint size;
            if (num <= 1073741823U)
            {
                size = num * 4U;
            }
            else
            {
                size = uint.MaxValue;
            }
            HashTable.CAssoc** ptr = (HashTable.CAssoc**)Module1.AllocateHashBuckets(size);
            *(HashTable.CAssoc***)((byte*)a + 4) = ptr;
            if (*(void**)((byte*)a + 4) == null)
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.memset(*(void**)((byte*)a + 4), 0, hashSize * 4U);
        }
        *(int*)((byte*)a + 8) = (int)hashSize;
    }

    internal unsafe static int GetListCount(NodeList3* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// Returns 1 when the count at byte 12 is zero and 0 otherwise, as an int flag rather than a
    /// bool.
    /// </summary>
    internal unsafe static int IsListEmpty(NodeList3* a)
    {
        int result;
        if (*(int*)((byte*)a + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// The head position is the node pointer stored at byte 4 of the list.
    /// </summary>
    internal unsafe static __POSITION* GetListHead(NodeList3* a)
    {
        return *(__POSITION**)((byte*)a + 4);
    }

    /// <summary>
    /// Copies the value that newValue points at into the slot GetIntSlot returns for the key
    /// pointer.
    /// </summary>
    internal unsafe static void SetIntByKey(IntMap* a, uint* key, uint* newValue)
    {
        *(uint*)Module1.GetIntSlot(a, key) = *newValue;
    }

    /// <summary>
    /// Same empty or non-empty start marker as GetFirstPosition: null or -1.
    /// </summary>
    internal unsafe static __POSITION* GetMapStartPosition(IntMap* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    internal unsafe static int GetMapCount(LinkMap* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// Same copy-through-slot pattern as SetLinkEntry, but with a pointer key. SetLinkValue calls
    /// it with the key and the value equal.
    /// </summary>
    internal unsafe static void SetLinkEntryAlt(LinkMap* a, COCKLink** key, COCKLink** newValue)
    {
        COCKLink** ptr = (COCKLink**)Module1.GetLinkMapSlot(a, key);
        *ptr = *newValue;
    }

    /// <summary>
    /// Hashes the key and picks the bucket as hash modulo the bucket count at byte 8. It then walks
    /// that chain, keeping ptr at the link that points to the current association so a match can be
    /// spliced out. Example: hash 37 with 17 buckets searches bucket 3. A matched association goes
    /// to RecycleLinkMapAssoc, which resets the whole map if it was the last one.
    /// </summary>
    internal unsafe static int RemoveLinkEntry(LinkMap* a, COCKLink** key)
    {
        int result = 0;
        // A map whose bucket array is still null is not searched and reports 0.
        if (*(void**)((byte*)a + 4) != null)
        {
            uint num = Module1.HashLinkKey(key);
            LinkMap.CAssoc** ptr = *(LinkMap.CAssoc***)((byte*)a + 4) + num % (uint)*(int*)((byte*)a + 8);
            LinkMap.CAssoc* ptr2 = *ptr;
            while (ptr2 != null)
            {
                // The hash cached at byte 12 of each association is compared first, so
                // LinkKeysEqual runs only for entries with the same hash.
                if (*(int*)((byte*)ptr2 + 12) == (int)num && Module1.LinkKeysEqual((COCKLink**)ptr2, key) != 0)
                {
                    *ptr = *(LinkMap.CAssoc**)((byte*)ptr2 + 8);
                    Module1.RecycleLinkMapAssoc(a, ptr2);
                    result = 1;
                    break;
                }
                // Moves ptr to the next field of the current association before stepping on, so a
                // later match rewrites the right link.
                ptr = (LinkMap.CAssoc**)((byte*)ptr2 + 8);
                ptr2 = *(LinkMap.CAssoc**)((byte*)ptr2 + 8);
            }
        }
        return result;
    }

    internal unsafe static __POSITION* GetMapStartPositionAlt(LinkMap* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    internal unsafe static int GetStackCount(NodeStack* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// Int flag: 1 when the stack's count at byte 12 is zero, otherwise 0.
    /// </summary>
    internal unsafe static int IsStackEmpty(NodeStack* a)
    {
        int result;
        if (*(int*)((byte*)a + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal unsafe static __POSITION* GetStackHead(NodeStack* a)
    {
        return *(__POSITION**)((byte*)a + 4);
    }

    internal unsafe static int GetChainCount(NodeChain* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// Int flag: 1 when the chain's count at byte 12 is zero, otherwise 0.
    /// </summary>
    internal unsafe static int IsChainEmpty(NodeChain* a)
    {
        int result;
        if (*(int*)((byte*)a + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal unsafe static __POSITION* GetChainHead(NodeChain* a)
    {
        return *(__POSITION**)((byte*)a + 4);
    }

    internal unsafe static int GetRequestCount(RequestMap* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// AssignRequest releases what the slot held and adds a reference to newValue.
    /// </summary>
    internal unsafe static void SetRequestByKey(RequestMap* a, COCKTopicRequest* key, COCKTopicRequest* newValue)
    {
        Module1.AssignRequest(Module1.GetRequestSlot(a, key), newValue);
    }

    internal unsafe static __POSITION* GetRequestStartPosition(RequestMap* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    internal unsafe static __POSITION* GetPairStartPosition(ElementRef* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    /// <summary>
    /// Returns the address 12 bytes into the request, or null for a null request, so a null request
    /// never turns into address 12.
    /// </summary>
    internal unsafe static COPCGroupParameters* GetRequestParameters(COCKTopicRequest* p)
    {
        COPCGroupParameters* result;
        if (p != null)
        {
            result = (COPCGroupParameters*)((byte*)p + 12);
        }
        else
        {
            result = null;
        }
        return result;
    }

    internal unsafe static int GetTreeCount(TreeNodes* a)
    {
        return *(int*)((byte*)a + 12);
    }

    internal unsafe static int IsTreeEmpty(TreeNodes* a)
    {
        int result;
        if (*(int*)((byte*)a + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal unsafe static __POSITION* GetTreeHead(TreeNodes* a)
    {
        return *(__POSITION**)((byte*)a + 4);
    }

    /// <summary>
    /// Reads the node named by *rPosition, moves *rPosition on to the pointer in the node's first
    /// field, and returns the element 8 bytes into the node. The node stays in the container; only
    /// the caller's position moves.
    /// </summary>
    internal unsafe static RequestNode* RemoveTreeAt(TreeNodes* a, __POSITION** rPosition)
    {
        TreeNodes.CNode* ptr = (TreeNodes.CNode*)*rPosition;
        *rPosition = *(__POSITION**)ptr;
        return (RequestNode*)((byte*)ptr + 8);
    }

    internal unsafe static int GetSetCount(SetNodes* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// A plain pointer cast; no type check is made.
    /// </summary>
    internal unsafe static COCKReadCompletionObject* AsReadCompletion(CCompletionObject* p)
    {
        return (COCKReadCompletionObject*)p;
    }

    /// <summary>
    /// Same null-preserving offset as GetRequestParameters, here 224 bytes into the topic.
    /// </summary>
    internal unsafe static COCKTopicParameters* GetTopicParameters(COCKTopic* p)
    {
        COCKTopicParameters* result;
        if (p != null)
        {
            result = (COCKTopicParameters*)((byte*)p + 224);
        }
        else
        {
            result = null;
        }
        return result;
    }

    internal unsafe static int IsPairListEmpty(PairList* a)
    {
        int result;
        if (*(int*)((byte*)a + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Stores the holder pointer itself in the slot for key, with no reference counting.
    /// </summary>
    internal unsafe static void SetNamedItem(PairList* a, char* key, RequestHolder* newValue)
    {
        *(RequestHolder**)Module1.GetNamedSlot(a, key) = newValue;
    }

    internal unsafe static __POSITION* GetPairListStart(PairList* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    internal unsafe static int GetArrayCount(ArrayMap* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// Stores newValue directly in the slot GetArraySlot returns for key.
    /// </summary>
    internal unsafe static void SetArrayItem(ArrayMap* a, uint key, uint newValue)
    {
        *(uint*)Module1.GetArraySlot(a, key) = newValue;
    }

    internal unsafe static __POSITION* GetArrayStart(ArrayMap* a)
    {
        int start;
        if (*(int*)((byte*)a + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }
        return (__POSITION*)start;
    }

    internal unsafe static int GetBucketCount(BucketMap* a)
    {
        return *(int*)((byte*)a + 12);
    }

    internal unsafe static COCKConsumer* AsConsumer(CConsumer* p)
    {
        return (COCKConsumer*)p;
    }

    /// <summary>
    /// Assigning null through AssignTopicRef empties the holder.
    /// </summary>
    internal unsafe static void ClearJh(TopicHolder* a)
    {
        Module1.AssignTopicRef(a, (COCKTopic*)null);
    }

    /// <summary>
    /// Hands the association to DestroyKeyedPair, treated as the pair it contains.
    /// </summary>
    internal unsafe static void FreeKeyedAssoc(KeyedTable.CAssoc* a)
    {
        Module1.DestroyKeyedPair((KeyedTable.CPair*)a);
    }

    /// <summary>
    /// Empties the node's request by passing null to SetRequest.
    /// </summary>
    internal unsafe static void FreeUu(RequestNode* a)
    {
        Module1.SetRequest(a, null);
    }

    /// <summary>
    /// Empties the holder by assigning a null callback through AssignCallback.
    /// </summary>
    internal unsafe static void FreeVo(CallbackHolder* a)
    {
        Module1.AssignCallback(a, (COCKLinkCallback*)null);
    }

    /// <summary>
    /// Empties the slot by assigning a null response through AssignResponse.
    /// </summary>
    internal unsafe static void FreeVq(ObjectSlot* a)
    {
        Module1.AssignResponse(a, (COCKTopicResponse*)null);
    }

    internal unsafe static void FreeRequestAssoc(RequestMap.CAssoc* a)
    {
        Module1.DestroyRequestPair((RequestMap.CPair*)a);
    }

    internal unsafe static void FreeResult(CHResult* a)
    {
        Module1.SetResult(a, 0);
    }

    /// <summary>
    /// Topic references are counted through the member 212 bytes into COCKTopic, so ReleaseTopic
    /// and AddRefTopic receive that address rather than the topic pointer. Assigning the held topic
    /// to itself returns early and changes no count.
    /// </summary>
    internal unsafe static COCKTopic* AssignTopic(TopicHolder* a, TopicHolder* p)
    {
        if (*(COCKTopic**)a == Module1.PeekTopicRef(p))
        {
            return *(COCKTopic**)a;
        }
        if (*(COCKTopic**)a != null)
        {
            Module1.ReleaseTopic((byte*)*(COCKTopic**)a + 212);
        }
        *(COCKTopic**)a = Module1.PeekTopicRef(p);
        if (*(COCKTopic**)a != null)
        {
            Module1.AddRefTopic((byte*)*(COCKTopic**)a + 212);
        }
        return *(COCKTopic**)a;
    }

    /// <summary>
    /// Releases the previous request and adds a reference to p. Passing null empties the slot and
    /// leaves no count held; passing the request already held leaves the slot as it is.
    /// </summary>
    internal unsafe static COCKTopicRequest* AssignRequest(RequestNode* a, COCKTopicRequest* p)
    {
        if (*(COCKTopicRequest**)a == p)
        {
            return p;
        }
        if (*(COCKTopicRequest**)a != null)
        {
            Module1.ReleaseObject(*(COCKTopicRequest**)a);
        }
        *(COCKTopicRequest**)a = p;
        if (*(COCKTopicRequest**)a != null)
        {
            Module1.AddRefObject(*(COCKTopicRequest**)a);
        }
        return *(COCKTopicRequest**)a;
    }

    /// <summary>
    /// Copy-style assignment: takes p's response and adds a reference to it. Nothing a held before
    /// is released, so a must not already own a counted reference.
    /// </summary>
    [SpecialName]
    internal unsafe static ObjectSlot* AssignResponse(ObjectSlot* a, ObjectSlot* p)
    {
        *(COCKTopicResponse**)a = Module1.PeekResponse(p);
        if (*(COCKTopicResponse**)a != null)
        {
            Module1.AddRefObject(*(COCKTopicResponse**)a);
        }
        return a;
    }

    /// <summary>
    /// The same copy-style pattern for link callbacks: p's pointer is taken and referenced, and a's
    /// previous value is overwritten without release.
    /// </summary>
    [SpecialName]
    internal unsafe static CallbackHolder* AssignCallback(CallbackHolder* a, CallbackHolder* p)
    {
        *(COCKLinkCallback**)a = Module1.PeekCallback(p);
        if (*(COCKLinkCallback**)a != null)
        {
            Module1.AddRefObject(*(COCKLinkCallback**)a);
        }
        return a;
    }

    /// <summary>
    /// Pushes b onto the free list at byte 16 through its next field at byte 8, then decrements the
    /// count at byte 12. When the count reaches zero, RemoveAllLinks resets the table.
    /// </summary>
    internal unsafe static void RecycleLinkAssoc(LinkTable* a, LinkTable.CAssoc* b)
    {
        *(LinkTable.CAssoc**)((byte*)b + 8) = *(LinkTable.CAssoc**)((byte*)a + 16);
        *(LinkTable.CAssoc**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllLinks(a);
        }
    }

    /// <summary>
    /// When storing, writes nCount four-byte elements to the archive; when loading, reads them back
    /// in place. The work is split into chunks of at most 536870911 elements, so each chunk is at
    /// most 2147483644 bytes and the int cast used to advance the pointer stays within range.
    /// Example: nCount 3 moves 12 bytes in one chunk, and nCount 0 does no I/O.
    /// </summary>
    internal unsafe static void SerializeLinks(CArchive* ar, COCKLink** pElements, int nCount)
    {
        // A non-zero count with no buffer throws, while a zero count with a null buffer is
        // allowed.
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (Module1.IsArchiveStoring(ar) != 0)
        {
            uint num = (uint)nCount;
            COCKLink** ptr3 = pElements;
            while (num > 0U)
            {
                uint num3;
                if (num < 536870911U)
                {
                    num3 = num;
                }
                else
                {
                    num3 = 536870911U;
                }
                Module1.WriteToArchive(ar, ptr3, num3 * 4U);
                num -= num3;
                ptr3 = (COCKLink**)((byte*)ptr3 + (int)(num3 * 4U));
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            COCKLink** ptr4 = pElements;
            while (num4 > 0U)
            {
                uint num6;
                if (num4 < 536870911U)
                {
                    num6 = num4;
                }
                else
                {
                    num6 = 536870911U;
                }
                Module1.ReadBytesExact(ar, ptr4, num6 * 4U);
                num4 -= num6;
                ptr4 = (COCKLink**)((byte*)ptr4 + (int)(num6 * 4U));
            }
        }
    }

    /// <summary>
    /// Like RecycleLinkAssoc, but DestroyTopicAssoc runs on b first, so its contents are torn down
    /// before b joins the free list.
    /// </summary>
    internal unsafe static void RecycleTopicAssoc(TopicTable* a, TopicTable.CAssoc* b)
    {
        Module1.DestroyTopicAssoc(b);
        *(TopicTable.CAssoc**)((byte*)b + 8) = *(TopicTable.CAssoc**)((byte*)a + 16);
        *(TopicTable.CAssoc**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllTopics(a);
        }
    }

    /// <summary>
    /// The same chunked raw copy as SerializeLinks, with each TopicHolder element moved as 4 bytes.
    /// </summary>
    internal unsafe static void SerializeJh(CArchive* ar, TopicHolder* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (Module1.IsArchiveStoring(ar) != 0)
        {
            uint num = (uint)nCount;
            TopicHolder* ptr3 = pElements;
            while (num > 0U)
            {
                uint num3;
                if (num < 536870911U)
                {
                    num3 = num;
                }
                else
                {
                    num3 = 536870911U;
                }
                Module1.WriteToArchive(ar, ptr3, num3 * 4U);
                num -= num3;
                ptr3 = (TopicHolder*)((byte*)ptr3 + (int)(num3 * 4U));
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            TopicHolder* ptr4 = pElements;
            while (num4 > 0U)
            {
                uint num6;
                if (num4 < 536870911U)
                {
                    num6 = num4;
                }
                else
                {
                    num6 = 536870911U;
                }
                Module1.ReadBytesExact(ar, ptr4, num6 * 4U);
                num4 -= num6;
                ptr4 = (TopicHolder*)((byte*)ptr4 + (int)(num6 * 4U));
            }
        }
    }

    /// <summary>
    /// The keyed-table version of the recycle step: FreeKeyedAssoc runs on b before it is pushed
    /// onto the free list, and RemoveAllKeyed resets the table when the count reaches zero.
    /// </summary>
    internal unsafe static void RecycleKeyedAssoc(KeyedTable* a, KeyedTable.CAssoc* b)
    {
        Module1.FreeKeyedAssoc(b);
        *(KeyedTable.CAssoc**)((byte*)b + 8) = *(KeyedTable.CAssoc**)((byte*)a + 16);
        *(KeyedTable.CAssoc**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllKeyed(a);
        }
    }

    /// <summary>
    /// Throws when either pointer is null. Otherwise it compares the topic held by pElement1 with
    /// the topic pElement2 points at, by address, and returns 1 or 0.
    /// </summary>
    internal unsafe static int EqualsTopic(TopicHolder* pElement1, COCKTopic** pElement2)
    {
        if (!(pElement1 != null && pElement2 != null))
        {
            Module1.AfxThrowInvalidArgException();
        }
        int result;
        if (Module1.PeekTopicRef(pElement1) != *pElement2)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// ExchangeTopicRef does the reference handling for the slot that GetNamedTopicSlot returns for
    /// the string key.
    /// </summary>
    internal unsafe static void SetNamedTopic(HashTable* a, char* key, COCKTopic* newValue)
    {
        Module1.ExchangeTopicRef(Module1.GetNamedTopicSlot(a, key), newValue);
    }

    /// <summary>
    /// The hash-table version of the recycle step: b's contents are destroyed, b goes onto the free
    /// list, and the table is reset when the count reaches zero.
    /// </summary>
    internal unsafe static void RecycleHashAssoc(HashTable* a, HashTable.CAssoc* b)
    {
        Module1.DestroyHashAssoc(b);
        *(HashTable.CAssoc**)((byte*)b + 8) = *(HashTable.CAssoc**)((byte*)a + 16);
        *(HashTable.CAssoc**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllHash(a);
        }
    }

    /// <summary>
    /// Walks the nodes from the head at byte 4, destroying the element 8 bytes into each node while
    /// its memory is still allocated. It then zeroes the count and clears the pointers at 4, 8 and
    /// 16 before freeing the block chain at 20. Freeing the blocks before the walk would leave the
    /// loop reading freed nodes.
    /// </summary>
    internal unsafe static void RemoveAllNodes(NodeList3* a)
    {
        NodeList3.CNode* ptr = *(NodeList3.CNode**)((byte*)a + 4);
        while (ptr != null)
        {
            Module1.DestroyRequestNodes((RequestNode*)((byte*)ptr + 8), 0U);
            ptr = *(NodeList3.CNode**)ptr;
        }
        *(int*)((byte*)a + 12) = 0;
        *(void**)((byte*)a + 16) = null;
        *(void**)((byte*)a + 8) = null;
        *(void**)((byte*)a + 4) = null;
        Module1.FreeBlockChain(*(CPlex**)((byte*)a + 20));
        *(CPlex**)((byte*)a + 20) = null;
    }

    /// <summary>
    /// Destroys b's element, links b into the free list at byte 16 through its first field, and
    /// decrements the count. The last removal resets the whole list through RemoveAllNodes.
    /// </summary>
    internal unsafe static void RecycleNode(NodeList3* a, NodeList3.CNode* b)
    {
        Module1.DestroyRequestNodes((RequestNode*)((byte*)b + 8), 0U);
        *(NodeList3.CNode**)b = *(NodeList3.CNode**)((byte*)a + 16);
        *(NodeList3.CNode**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllNodes(a);
        }
    }

    /// <summary>
    /// The same chunked raw copy, with each RequestNode element moved as 4 bytes.
    /// </summary>
    internal unsafe static void SerializeUu(CArchive* ar, RequestNode* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (Module1.IsArchiveStoring(ar) != 0)
        {
            uint num = (uint)nCount;
            RequestNode* ptr3 = pElements;
            while (num > 0U)
            {
                uint num3;
                if (num < 536870911U)
                {
                    num3 = num;
                }
                else
                {
                    num3 = 536870911U;
                }
                Module1.WriteToArchive(ar, ptr3, num3 * 4U);
                num -= num3;
                ptr3 = (RequestNode*)((byte*)ptr3 + (int)(num3 * 4U));
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            RequestNode* ptr4 = pElements;
            while (num4 > 0U)
            {
                uint num6;
                if (num4 < 536870911U)
                {
                    num6 = num4;
                }
                else
                {
                    num6 = 536870911U;
                }
                Module1.ReadBytesExact(ar, ptr4, num6 * 4U);
                num4 -= num6;
                ptr4 = (RequestNode*)((byte*)ptr4 + (int)(num6 * 4U));
            }
        }
    }

    /// <summary>
    /// Returns the association to the free list and reduces the count, with no element teardown
    /// here. The map is reset when the count reaches zero.
    /// </summary>
    internal unsafe static void RecycleLinkMapAssoc(LinkMap* a, LinkMap.CAssoc* b)
    {
        *(LinkMap.CAssoc**)((byte*)b + 8) = *(LinkMap.CAssoc**)((byte*)a + 16);
        *(LinkMap.CAssoc**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllLinkMap(a);
        }
    }

    /// <summary>
    /// The hash is the key's pointer value shifted right by 4 bits. Example: a pointer value of 832
    /// hashes to 52.
    /// </summary>
    internal unsafe static uint HashLinkKey(COCKLink** key)
    {
        return (uint)*key >> 4;
    }

    /// <summary>
    /// Throws on a null argument, then compares the two stored link pointers and returns 1 when
    /// they are equal.
    /// </summary>
    internal unsafe static int LinkKeysEqual(COCKLink** pElement1, COCKLink** pElement2)
    {
        if (!(pElement1 != null && pElement2 != null))
        {
            Module1.AfxThrowInvalidArgException();
        }
        int result;
        if (*pElement1 != *pElement2)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// AssignStringList copies newValue into the slot that GetStringListSlot returns for key.
    /// </summary>
    internal unsafe static void SetStringList(StringHashMap* a, char* key, CStringListPlus* newValue)
    {
        Module1.AssignStringList(Module1.GetStringListSlot(a, key), newValue);
    }

    /// <summary>
    /// Same as InitHashTable for the string-keyed map: it frees the old bucket array, optionally
    /// allocates and zeroes hashSize four-byte buckets, and always records hashSize at byte 8.
    /// </summary>
    internal unsafe static void InitStringHash(StringHashMap* a, uint hashSize, int bAllocNow)
    {
        if (*(void**)((byte*)a + 4) != null)
        {
            Module1.FreeBlock(*(void**)((byte*)a + 4));
            *(void**)((byte*)a + 4) = null;
        }
        if (bAllocNow != 0)
        {
            uint num = hashSize;
            uint size;
            if (num <= 1073741823U)
            {
                size = num * 4U;
            }
            else
            {
                size = uint.MaxValue;
            }
            StringHashMap.CAssoc** ptr = (StringHashMap.CAssoc**)Module1.AllocateHashBuckets(size);
            *(StringHashMap.CAssoc***)((byte*)a + 4) = ptr;
            if (*(void**)((byte*)a + 4) == null)
            {
                Module1.AfxThrowInvalidArgException();
            }
            Module1.memset(*(void**)((byte*)a + 4), 0, hashSize * 4U);
        }
        *(int*)((byte*)a + 8) = (int)hashSize;
    }

    /// <summary>
    /// The same chunked raw copy with 28-byte elements. The chunk limit of 76695844 elements keeps
    /// each chunk at no more than 2147483632 bytes, within int range for the pointer step. Example:
    /// nCount 2 moves 56 bytes.
    /// </summary>
    internal unsafe static void SerializeStringList(CArchive* ar, CStringListPlus* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        if (Module1.IsArchiveStoring(ar) != 0)
        {
            uint num = (uint)nCount;
            CStringListPlus* ptr3 = pElements;
            while (num > 0U)
            {
                uint num3;
                if (num < 76695844U)
                {
                    num3 = num;
                }
                else
                {
                    num3 = 76695844U;
                }
                Module1.WriteToArchive(ar, ptr3, num3 * 28U);
                num -= num3;
                ptr3 = (CStringListPlus*)((byte*)ptr3 + (int)(num3 * 28U));
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CStringListPlus* ptr4 = pElements;
            while (num4 > 0U)
            {
                uint num6;
                if (num4 < 76695844U)
                {
                    num6 = num4;
                }
                else
                {
                    num6 = 76695844U;
                }
                Module1.ReadBytesExact(ar, ptr4, num6 * 28U);
                num4 -= num6;
                ptr4 = (CStringListPlus*)((byte*)ptr4 + (int)(num6 * 28U));
            }
        }
    }

    /// <summary>
    /// Stack counterpart of RemoveAllNodes: the callback holder 8 bytes into each node goes to
    /// DestroyCallbacks before the fields are cleared and the blocks are freed.
    /// </summary>
    internal unsafe static void RemoveAllStackNodes(NodeStack* a)
    {
        NodeStack.CNode* ptr = *(NodeStack.CNode**)((byte*)a + 4);
        while (ptr != null)
        {
            Module1.DestroyCallbacks((CallbackHolder*)((byte*)ptr + 8), 0U);
            ptr = *(NodeStack.CNode**)ptr;
        }
        *(int*)((byte*)a + 12) = 0;
        *(void**)((byte*)a + 16) = null;
        *(void**)((byte*)a + 8) = null;
        *(void**)((byte*)a + 4) = null;
        Module1.FreeBlockChain(*(CPlex**)((byte*)a + 20));
        *(CPlex**)((byte*)a + 20) = null;
    }

    /// <summary>
    /// Stack counterpart of RecycleNode: destroys b's callbacks, pushes b onto the free list, and
    /// resets the stack when the count reaches zero.
    /// </summary>
    internal unsafe static void RecycleStackNode(NodeStack* a, NodeStack.CNode* b)
    {
        Module1.DestroyCallbacks((CallbackHolder*)((byte*)b + 8), 0U);
        *(NodeStack.CNode**)b = *(NodeStack.CNode**)((byte*)a + 16);
        *(NodeStack.CNode**)((byte*)a + 16) = b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        if (*(int*)((byte*)a + 12) == 0)
        {
            Module1.RemoveAllStackNodes(a);
        }
    }
}
