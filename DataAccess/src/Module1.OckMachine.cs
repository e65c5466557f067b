/*
 * Helper routines that work on unmanaged records through raw pointers: they serialize arrays of
 * 4-byte and 52-byte elements to or from an archive in bounded chunks, set up hash-map bucket
 * tables and key/value pairs, and read or write fields of link callback, link parameter, machine,
 * machine-parameter, mode-parameter and topic records. Every field is reached at a fixed byte
 * offset from the record pointer, usually a multiple of 4, so these offsets must match the layout
 * the records are built with. Most field accessors throw an invalid-argument exception on a null
 * record before touching memory, while the slot, list and pair helpers dereference without
 * checking. The Dispose and Destroy helpers clean up the embedded sub-objects first and destroy
 * the base object last, which keeps the base alive while the parts built on it are torn down.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Stores or loads nCount 4-byte entries as raw bytes, depending on which way the archive is
    /// working. A zero count moves nothing in either direction.
    /// </summary>
    internal static void SerializePointerArray(CArchive* ar, ElementRef** pElements, int nCount)
    {
        // A null array is accepted as long as the count is zero.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if (IsArchiveStoring(ar) != 0)
        {
            uint remaining = (uint)nCount;
            byte* cursor = (byte*)pElements;
            while (remaining > 0)
            {
                // The chunk is capped at 536870911 entries so that chunk * 4 = 2147483644 bytes
                // stays below int.MaxValue. For example, 600,000,000 entries go across as
                // 536870911 and then 63129089.
                uint chunk = ((remaining >= 536870911) ? 536870911u : remaining);
                TransferBytes(ar, cursor, chunk * 4);
                remaining -= chunk;
                // The cursor advances by the bytes just written, so the next chunk starts right
                // after them.
                cursor += chunk * 4;
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            byte* cursor = (byte*)pElements;
            while (remaining > 0)
            {
                uint chunk = ((remaining >= 536870911) ? 536870911u : remaining);
                // Loading uses the same chunking as storing, so an array stored here is read back
                // in the same pieces.
                ReadBytesExact(ar, cursor, chunk * 4);
                remaining -= chunk;
                cursor += chunk * 4;
            }
        }
    }

    /// <summary>
    /// LookupUintKeyValue finds the value slot for key, and AssignItemValue copies newValue into
    /// that slot.
    /// </summary>
    internal static void SetUintKeyValue(UintKeyMap* map, uint key, ItemValue* newValue)
    {
        AssignItemValue(LookupUintKeyValue(map, key), newValue);
    }

    /// <summary>
    /// Map layout assumed here: the bucket table pointer sits at offset 4 and the hash size at
    /// offset 8. Any existing table is freed first. A new zeroed table is allocated only when
    /// bAllocNow is nonzero, yet the hash size is recorded in both cases, so with bAllocNow zero
    /// the table stays null while the size is set.
    /// </summary>
    internal static void InitUintKeyMap(UintKeyMap* map, uint hashSize, int bAllocNow)
    {
        if (*(int*)((IntPtr)(void*)map + 1 * 4) != 0)
        {
            FreeMemory(*(int*)((IntPtr)(void*)map + 1 * 4));
            *(int*)((IntPtr)(void*)map + 1 * 4) = 0;
        }
        if (bAllocNow != 0)
        {
            uint size;
            // 1073741823 is the largest count whose * 4 fits in a uint (4294967292). One more
            // would wrap to 0, so larger counts request uint.MaxValue instead of a size that could
            // wrap small.
            if (hashSize > 1073741823)
            {
                size = uint.MaxValue;
            }
            else
            {
                size = hashSize * 4;
            }
            *(int*)((IntPtr)(void*)map + 1 * 4) = (int)AllocateMemory(size);
            // A null allocation result raises the invalid-argument exception instead of leaving
            // the map with no table.
            if (*(int*)((IntPtr)(void*)map + 1 * 4) == 0)
            {
                AfxThrowInvalidArgException();
            }
            // Every bucket starts at zero so that the map begins empty.
            memset((void*)(*(int*)((IntPtr)(void*)map + 1 * 4)), 0, hashSize * 4);
        }
        *(int*)((IntPtr)(void*)map + 2 * 4) = (int)hashSize;
    }

    /// <summary>
    /// Works like SerializePointerArray, but each element is 52 bytes.
    /// </summary>
    internal static void SerializeValueArray(CArchive* ar, ItemValue* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if (IsArchiveStoring(ar) != 0)
        {
            uint remaining = (uint)nCount;
            byte* cursor = (byte*)pElements;
            while (remaining > 0)
            {
                // 41297762 * 52 = 2147483624 bytes, which stays below int.MaxValue. For example,
                // 50,000,000 values go across as 41297762 and then 8702238.
                uint chunk = ((remaining >= 41297762) ? 41297762u : remaining);
                TransferBytes(ar, cursor, chunk * 52);
                remaining -= chunk;
                cursor += chunk * 52;
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            byte* cursor = (byte*)pElements;
            while (remaining > 0)
            {
                uint chunk = ((remaining >= 41297762) ? 41297762u : remaining);
                ReadBytesExact(ar, cursor, chunk * 52);
                remaining -= chunk;
                cursor += chunk * 52;
            }
        }
    }

    /// <summary>
    /// The assoc starts with its pair, so destroying the assoc comes down to destroying the pair at
    /// the same address.
    /// </summary>
    internal static void DestroyObjectKeyAssoc(ItemResponseTable.CAssoc* assoc)
    {
        DestroyObjectKeyPair((ItemResponseTable.CPair*)assoc);
    }

    internal static void DestroyUintKeyAssoc(UintKeyMap.CAssoc* assoc)
    {
        DestroyUintKeyPair((UintKeyMap.CPair*)assoc);
    }

    /// <summary>
    /// Pair layout: the 4-byte key is at offset 0 and the object slot at offset 4. Only the slot
    /// needs cleanup.
    /// </summary>
    internal static void DestroyObjectKeyPair(ItemResponseTable.CPair* pair)
    {
        DestroyObjectSlot((ObjectSlot*)((IntPtr)(void*)pair + 1 * 4));
    }

    /// <summary>
    /// The item value sits at offset 4, after the 4-byte key, and is the only part that needs
    /// disposal.
    /// </summary>
    internal static void DestroyUintKeyPair(UintKeyMap.CPair* pair)
    {
        DisposeVtqField((ItemValue*)((IntPtr)(void*)pair + 1 * 4));
    }

    /// <summary>
    /// Builds the pair in place at the start of the assoc and returns the assoc itself, so a caller
    /// can construct and use it in one expression.
    /// </summary>
    internal static ItemResponseTable.CAssoc* InitObjectKeyAssoc(ItemResponseTable.CAssoc* assoc, uint key)
    {
        InitObjectKeyPair((ItemResponseTable.CPair*)assoc, key);
        return assoc;
    }

    internal static UintKeyMap.CAssoc* InitUintKeyAssoc(UintKeyMap.CAssoc* assoc, uint key)
    {
        InitUintKeyPair((UintKeyMap.CPair*)assoc, key);
        return assoc;
    }

    /// <summary>
    /// Clears the response slot to null right after storing the key, so a later
    /// DestroyObjectKeyPair sees an empty slot rather than leftover memory.
    /// </summary>
    internal static ItemResponseTable.CPair* InitObjectKeyPair(ItemResponseTable.CPair* pair, uint keyval)
    {
        *(int*)pair = (int)keyval;
        AssignResponse((ObjectSlot*)((IntPtr)(void*)pair + 1 * 4), (COCKTopicResponse*)null);
        return pair;
    }

    /// <summary>
    /// The value at offset 4 is set up with InitItemValue(…, 1) before the pair is handed back.
    /// </summary>
    internal static UintKeyMap.CPair* InitUintKeyPair(UintKeyMap.CPair* pair, uint keyval)
    {
        *(int*)pair = (int)keyval;
        InitItemValue((ItemValue*)((IntPtr)(void*)pair + 1 * 4), 1);
        return pair;
    }

    /// <summary>
    /// Same procedure as InitUintKeyMap, with the bucket table at offset 4 and the hash size at
    /// offset 8.
    /// </summary>
    internal static void InitLongKeyMap(LongKeyMap* map, uint hashSize, int bAllocNow)
    {
        if (*(int*)((IntPtr)(void*)map + 1 * 4) != 0)
        {
            FreeMemory(*(int*)((IntPtr)(void*)map + 1 * 4));
            *(int*)((IntPtr)(void*)map + 1 * 4) = 0;
        }
        if (bAllocNow != 0)
        {
            uint size;
            // The same guard applies: a hash size above 1073741823 would wrap when multiplied by
            // 4, so uint.MaxValue is requested instead.
            if (hashSize > 1073741823)
            {
                size = uint.MaxValue;
            }
            else
            {
                size = hashSize * 4;
            }
            *(int*)((IntPtr)(void*)map + 1 * 4) = (int)AllocateMemory(size);
            if (*(int*)((IntPtr)(void*)map + 1 * 4) == 0)
            {
                AfxThrowInvalidArgException();
            }
            // Zeroes all hashSize 4-byte buckets of the new table.
            memset((void*)(*(int*)((IntPtr)(void*)map + 1 * 4)), 0, hashSize * 4);
        }
        *(int*)((IntPtr)(void*)map + 2 * 4) = (int)hashSize;
    }

    /// <summary>
    /// Constructs the int-key pair in place at the start of the assoc and returns the assoc.
    /// </summary>
    internal static IntKeyMap.CAssoc* InitIntKeyAssoc(IntKeyMap.CAssoc* assoc, uint key)
    {
        InitIntKeyPair((IntKeyMap.CPair*)assoc, key);
        return assoc;
    }

    internal static LongKeyMap.CAssoc* InitLongKeyAssoc(LongKeyMap.CAssoc* assoc, long key)
    {
        InitLongKeyPair((LongKeyMap.CPair*)assoc, key);
        return assoc;
    }

    /// <summary>
    /// An int-key pair holds only the 4-byte key, so there is no value to set up.
    /// </summary>
    internal static IntKeyMap.CPair* InitIntKeyPair(IntKeyMap.CPair* pair, uint keyval)
    {
        *(int*)pair = (int)keyval;
        return pair;
    }

    /// <summary>
    /// The key is 8 bytes wide at offset 0, unlike the 4-byte keys of the other maps.
    /// </summary>
    internal static LongKeyMap.CPair* InitLongKeyPair(LongKeyMap.CPair* pair, long keyval)
    {
        *(long*)pair = keyval;
        return pair;
    }

    /// <summary>
    /// Returns the character index where the last path component begins, which is just past the
    /// final '\\', '/' or ':'. A null string or a string without any of these gives 0. For example,
    /// "C:\\dir\\file.txt" gives 7, and "dir\\" gives 4, an empty tail at the end.
    /// </summary>
    internal static uint FindPathTailOffset(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            // The scan stops at the NUL terminator. CharNextW advances by one whole character,
            // which may span more than one UTF-16 unit.
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                // The current character is tested, but tail is set to next, so tail points after
                // the separator rather than at it.
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            // Pointer subtraction on char* counts characters, not bytes.
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Clears the callback part at offset 56 before destroying the base object at the same offset.
    /// </summary>
    internal static void ResetLinkCallback(COCKLinkCallback* callback)
    {
        ClearLinkCallback((COCKLinkCallback*)((IntPtr)(void*)callback + 14 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)callback + 14 * 4));
    }

    /// <summary>
    /// Callback layout in 4-byte slots: type at 3, id at 4, cookie at 5, status holder at 6, flags
    /// at 7, key store at 8, pointer at 9, HRESULT holder at 10, variant store at 11, name store at
    /// 12 and timestamp pointer at 13. Each getter throws on a null callback.
    /// </summary>
    internal static tagOCKCALLBACKTYPE GetCallbackType(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return (tagOCKCALLBACKTYPE)(*(int*)((IntPtr)(void*)callback + 3 * 4));
    }

    internal static uint* GetCallbackKeyBuffer(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        // Hands back the buffer held by the key store at offset 32, not a copy of it.
        return GetUsHandle((CallbackKeyStore*)((IntPtr)(void*)callback + 8 * 4));
    }

    internal static uint GetCallbackFlags(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)callback + 7 * 4));
    }

    internal static int* GetCallbackPointer(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        // The slot at offset 36 keeps the address as a 32-bit value, which is turned back into an
        // int pointer here.
        return (int*)(*(int*)((IntPtr)(void*)callback + 9 * 4));
    }

    internal static uint GetCallbackCookie(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)callback + 5 * 4));
    }

    internal static int GetCallbackStatus(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        // The status comes from the holder at offset 24. GetCallbackHResult reads a separate
        // holder at offset 40, so the two can differ.
        return GetHResultValue((CHResult*)((IntPtr)(void*)callback + 6 * 4));
    }

    internal static int GetCallbackHResult(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetHResultValue((CHResult*)((IntPtr)(void*)callback + 10 * 4));
    }

    internal static ushort* GetCallbackName(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        // The name is taken from the store at offset 48.
        return GetStoredName((ATL.CallbackNameStore*)((IntPtr)(void*)callback + 12 * 4));
    }

    internal static _FILETIME* GetCallbackTimestamp(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        // Follows the file-time pointer slot at offset 52. That slot holds null after
        // InitFileTimePointer and after a release, so the result can be null.
        return GetFileTimePointerValue((ATL.ComPointerFileTime*)((IntPtr)(void*)callback + 13 * 4));
    }

    internal static uint GetCallbackId(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)callback + 4 * 4));
    }

    internal static CComVariant* GetCallbackVariant(COCKLinkCallback* callback)
    {
        if (callback == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetStoredVariant((ATL.CallbackVariantStore*)((IntPtr)(void*)callback + 11 * 4));
    }

    /// <summary>
    /// Starts the slot at null. DestroyComPointer later frees whatever address the slot holds.
    /// </summary>
    internal static ATL.ComPointerHResult* InitComPointer(ATL.ComPointerHResult* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    internal static void DestroyComPointer(ATL.ComPointerHResult* pointer)
    {
        ReleaseComPointerValue(pointer);
    }

    /// <summary>
    /// Returns the held address while the slot keeps ownership of it.
    /// </summary>
    internal static CHResult* GetComPointerValue(ATL.ComPointerHResult* pointer)
    {
        return (CHResult*)(*(int*)pointer);
    }

    internal static ATL.ComPointerFileTime* InitFileTimePointer(ATL.ComPointerFileTime* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    internal static void DestroyFileTimePointer(ATL.ComPointerFileTime* pointer)
    {
        ReleaseFileTimePointerValue(pointer);
    }

    internal static _FILETIME* GetFileTimePointerValue(ATL.ComPointerFileTime* pointer)
    {
        return (_FILETIME*)(*(int*)pointer);
    }

    /// <summary>
    /// Zeroing the slot after freeing means a second release passes 0 instead of the address that
    /// was already freed.
    /// </summary>
    internal static void ReleaseComPointerValue(ATL.ComPointerHResult* pointer)
    {
        FreeMemory(*(int*)pointer);
        *(int*)pointer = 0;
    }

    internal static void ReleaseFileTimePointerValue(ATL.ComPointerFileTime* pointer)
    {
        FreeMemory(*(int*)pointer);
        *(int*)pointer = 0;
    }

    /// <summary>
    /// Clears the link-parameter part at offset 16, then destroys the base object at that same
    /// offset.
    /// </summary>
    internal static void DisposeLinkParameters(COCKLinkParameters* parameters)
    {
        ClearOckLinkParameters((COCKLinkParameters*)((IntPtr)(void*)parameters + 4 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)parameters + 4 * 4));
    }

    /// <summary>
    /// Sets both values to 0: the cache value at offset 8 and the device value at offset 12.
    /// </summary>
    internal static void ResetLinkParameters(COCKLinkParameters* parameters)
    {
        *(int*)((IntPtr)(void*)parameters + 2 * 4) = 0;
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = 0;
    }

    /// <summary>
    /// A null destination throws here, and a null rhs throws inside the getters.
    /// </summary>
    internal static COCKLinkParameters* CopyLinkParameters(COCKLinkParameters* parameters, COCKLinkParameters* rhs)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 2 * 4) = (int)GetCacheReadSyncope(rhs);
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = (int)GetDeviceReadSyncope(rhs);
        return parameters;
    }

    /// <summary>
    /// The cache value sits at offset 8 and is read back as unsigned.
    /// </summary>
    internal static uint GetCacheReadSyncope(COCKLinkParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)parameters + 2 * 4));
    }

    internal static uint GetDeviceReadSyncope(COCKLinkParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)parameters + 3 * 4));
    }

    /// <summary>
    /// The uint is stored bit for bit in the signed slot, so GetCacheReadSyncope returns the same
    /// value.
    /// </summary>
    internal static void SetCacheReadSyncope(COCKLinkParameters* parameters, uint CacheReadSyncope)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 2 * 4) = (int)CacheReadSyncope;
    }

    /// <summary>
    /// Stores the device value at offset 12, next to the cache value at offset 8.
    /// </summary>
    internal static void SetDeviceReadSyncope(COCKLinkParameters* parameters, uint DeviceReadSyncope)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = (int)DeviceReadSyncope;
    }

    /// <summary>
    /// Computes the same result as FindPathTailOffset: the index where the last component starts,
    /// not that component's length. For example, "a/bc" gives 2.
    /// </summary>
    internal static uint FindPathTailLength(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Releases the server-list smart pointer through its underlying slot.
    /// </summary>
    internal static void DestroyServerListPtr(ATL.ServerListPtr* pointer)
    {
        ReleaseServerListSlot((ATL.ServerListSlot*)pointer);
    }

    /// <summary>
    /// Sets up the holder in place and returns the same pointer.
    /// </summary>
    internal static CComFreeThreadPtr* InitFreeThreadPointer(CComFreeThreadPtr* pointer)
    {
        InitFreeThreadHolder((ATL.FreeThreadHolder*)pointer);
        return pointer;
    }

    internal static void DestroyFreeThreadPointer(CComFreeThreadPtr* pointer)
    {
        // Releases whatever the holder keeps.
        ReleaseHandle((ATL.FreeThreadHolder*)pointer);
    }

    /// <summary>
    /// Tears down the parts in order: machine-base cleanup at offset 256, then the parameters at
    /// 324, the consumer set at 304, the machine parameters at 292, the resetable at 284 and the
    /// named reference at 272. The base object at 256 is destroyed last.
    /// </summary>
    internal static void DisposeMachine(COCKMachine* machine)
    {
        DestroyMachineBase((COCKMachine*)((IntPtr)(void*)machine + 64 * 4));
        DisposeOckMachineParameters((COCKMachineParameters*)((IntPtr)(void*)machine + 81 * 4));
        ClearConsumer((ClientTopicSet*)((IntPtr)(void*)machine + 76 * 4));
        ClearMachineParameters((CMachineParameters*)((IntPtr)(void*)machine + 73 * 4));
        DestroyResetable((CResetable*)((IntPtr)(void*)machine + 71 * 4));
        ReleaseNamedReference((CNamed*)((IntPtr)(void*)machine + 68 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)machine + 64 * 4));
    }

    /// <summary>
    /// Throws on a null machine before DisposeMachineCore runs.
    /// </summary>
    internal static void DisposeMachineChecked(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        DisposeMachineCore(machine);
    }

    /// <summary>
    /// Setting the server list at slot 59 (offset 236) to null through AssignServerList goes via
    /// ATL's AtlComPtrAssign, which releases the interface it held. The field holder at offset 240
    /// is then released.
    /// </summary>
    internal static void ResetMachine(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        AssignServerList((ATL.ServerListPtr*)((IntPtr)(void*)machine + 59 * 4), null);
        ReleaseMachineField((MachineFieldHolder*)((IntPtr)(void*)machine + 59 * 4 + 1 * 4));
    }

    internal static void ResetMachineState(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // Passes 0 as the second argument to ResetMachineCore once the pointer is known to be
        // non-null.
        ResetMachineCore(machine, 0);
    }

    internal static void DestroyEnumGuidHolder(ATL.EnumGuidPtrHolder* holder)
    {
        ReleaseEnumGuidPtr((ATL.EnumGuidPtr*)holder);
    }

    /// <summary>
    /// Returns the address of the list embedded in the machine, not a copy. The browse, item, group
    /// and event lists sit at offsets 120, 148, 176 and 204, each 28 bytes apart.
    /// </summary>
    internal static NodeList2* GetMachineBrowseList(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return (NodeList2*)((IntPtr)(void*)machine + 30 * 4);
    }

    internal static NodeList2* GetMachineItemList(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return (NodeList2*)((IntPtr)(void*)machine + 37 * 4);
    }

    internal static NodeList2* GetMachineGroupList(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return (NodeList2*)((IntPtr)(void*)machine + 44 * 4);
    }

    internal static NodeList2* GetMachineEventList(COCKMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return (NodeList2*)((IntPtr)(void*)machine + 51 * 4);
    }

    /// <summary>
    /// Nulls the slot so that a later assignment has no previous interface to release.
    /// </summary>
    internal static ATL.ServerListPtr* InitServerListPtr(ATL.ServerListPtr* pointer)
    {
        ResetServerListSlot((ATL.ServerListSlot*)pointer);
        return pointer;
    }

    /// <summary>
    /// The reference counts change only when a different interface is assigned; assigning the
    /// current one skips the release and add-ref. In both cases the caller gets the interface the
    /// slot now holds.
    /// </summary>
    internal static IOPCServerList* AssignServerList(ATL.ServerListPtr* pointer, IOPCServerList* lp)
    {
        if (IsServerListDifferent((ATL.ServerListSlot*)pointer, lp))
        {
            return (IOPCServerList*)AtlComPtrAssign((IUnknown**)pointer, (IUnknown*)lp);
        }
        return GetServerListValue((ATL.ServerListSlot*)pointer);
    }

    internal static IOPCServerList* GetServerListValue(ATL.ServerListSlot* slot)
    {
        return (IOPCServerList*)(*(int*)slot);
    }

    internal static IOPCServerList** GetServerListAddress(ATL.ServerListSlot* slot)
    {
        return (IOPCServerList**)slot;
    }

    internal static ATL.ServerEnumSlot* GetServerEnumSlot(ATL.ServerListSlot* slot)
    {
        return (ATL.ServerEnumSlot*)(*(int*)slot);
    }

    internal static bool IsServerListDifferent(ATL.ServerListSlot* slot, IOPCServerList* pT)
    {
        return !IsServerListSame(slot, pT);
    }

    internal static bool IsServerListSame(ATL.ServerListSlot* slot, IOPCServerList* pT)
    {
        // The stored 32-bit address is zero-extended and compared with the pointer value, so a
        // null slot matches a null pT.
        return (ulong)(uint)(*(int*)slot) == (ulong)pT;
    }

    internal static ATL.EnumGuidPtrHolder* InitEnumGuidHolder(ATL.EnumGuidPtrHolder* holder)
    {
        // Nulls the GUID enumerator slot and returns the holder.
        ResetEnumGuidPtr((ATL.EnumGuidPtr*)holder);
        return holder;
    }

    internal static IEnumGUID** GetEnumGuidPointer(ATL.EnumGuidPtr* pointer)
    {
        return (IEnumGUID**)pointer;
    }

    /// <summary>
    /// Reinterprets the stored 32-bit address as an enum slot pointer.
    /// </summary>
    internal static ATL.EnumGuidSlot* GetEnumGuidSlotValue(ATL.EnumGuidPtr* pointer)
    {
        return (ATL.EnumGuidSlot*)(*(int*)pointer);
    }

    /// <summary>
    /// Overwrites the slot with p directly and leaves the previous value untouched.
    /// </summary>
    internal static ATL.RegistryPtr* AssignRegistry(ATL.RegistryPtr* pointer, CAbstractRegistry* p)
    {
        *(int*)pointer = (int)p;
        return pointer;
    }

    internal static void DestroyRegistryPtr(ATL.RegistryPtr* pointer)
    {
        ReleaseRegistryPtr(pointer);
    }

    /// <summary>
    /// Reads the registry pointer stored in the slot. GetRegistryHandle reads exactly the same
    /// value.
    /// </summary>
    internal static CAbstractRegistry* GetRegistryValue(ATL.RegistryPtr* pointer)
    {
        return (CAbstractRegistry*)(*(int*)pointer);
    }

    internal static CAbstractRegistry* GetRegistryHandle(ATL.RegistryPtr* pointer)
    {
        return (CAbstractRegistry*)(*(int*)pointer);
    }

    internal static ATL.ServerListSlot* ResetServerListSlot(ATL.ServerListSlot* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    internal static ATL.EnumGuidPtr* ResetEnumGuidPtr(ATL.EnumGuidPtr* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    /// <summary>
    /// List layout: the head node is at offset 4 and the element count at offset 12.
    /// RemoveAllListNodes also clears offsets 8 and 16 and frees the block chain at offset 20.
    /// </summary>
    internal static int GetListCount(NodeList2* list)
    {
        return *(int*)((IntPtr)(void*)list + 3 * 4);
    }

    internal static __POSITION* GetListHeadPosition(NodeList2* list)
    {
        return (__POSITION*)(*(int*)((IntPtr)(void*)list + 1 * 4));
    }

    /// <summary>
    /// A node keeps its next link at offset 0 and its GUID at offset 8. The position moves to the
    /// next node, and the current node's GUID address is returned. The position reads null after
    /// the last node, and a null position must not be passed in.
    /// </summary>
    internal static _GUID* GetNextListKey(NodeList2* list, __POSITION** rPosition)
    {
        NodeList2.CNode* node = (NodeList2.CNode*)(*(int*)rPosition);
        *(int*)rPosition = *(int*)node;
        return (_GUID*)((IntPtr)(void*)node + 2 * 4);
    }

    /// <summary>
    /// Searches from the node after startAfter, or from the head when startAfter is null, and
    /// returns the first node whose GUID equals searchValue, or null. Passing the previous hit as
    /// startAfter finds the next match.
    /// </summary>
    internal static __POSITION* FindListPosition(NodeList2* list, _GUID* searchValue, __POSITION* startAfter)
    {
        NodeList2.CNode* node = (NodeList2.CNode*)startAfter;
        if (node == null)
        {
            node = (NodeList2.CNode*)(*(int*)((IntPtr)(void*)list + 1 * 4));
        }
        else
        {
            node = (NodeList2.CNode*)(*(int*)node);
        }
        while (node != null)
        {
            if (AreGuidsEqual((_GUID*)((IntPtr)(void*)node + 2 * 4), searchValue) != 0)
            {
                return (__POSITION*)node;
            }
            node = (NodeList2.CNode*)(*(int*)node);
        }
        return null;
    }

    /// <summary>
    /// Resets the count, head and other bookkeeping fields, then frees the block chain at offset 20
    /// and nulls it, which releases all node storage in one step.
    /// </summary>
    internal static void RemoveAllListNodes(NodeList2* list)
    {
        *(int*)((IntPtr)(void*)list + 3 * 4) = 0;
        *(int*)((IntPtr)(void*)list + 4 * 4) = 0;
        *(int*)((IntPtr)(void*)list + 2 * 4) = 0;
        *(int*)((IntPtr)(void*)list + 1 * 4) = 0;
        FreeBlocks((void*)(*(int*)((IntPtr)(void*)list + 5 * 4)));
        *(int*)((IntPtr)(void*)list + 5 * 4) = 0;
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; for example, "x:name" gives 2.
    /// </summary>
    internal static uint FindPathTailIndex(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Clears the parameter part at offset 20 and the resetable at 36, then destroys the base at 20
    /// last.
    /// </summary>
    internal static void DisposeMachineParameters(COCKMachineParameters* parameters)
    {
        DisposeOckMachineParameters((COCKMachineParameters*)((IntPtr)(void*)parameters + 5 * 4));
        DestroyResetable((CResetable*)((IntPtr)(void*)parameters + 9 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)parameters + 5 * 4));
    }

    /// <summary>
    /// The pointer here sits 28 bytes into the object, so every offset is first moved back 7 slots.
    /// Counted from the object start, the instantiation parameters are reset and slots 3 and 4, the
    /// browse-via-categories and browse-from-registry flags, are both set to true.
    /// </summary>
    internal static void ResetMachineParameters(COCKMachineParameters* parameters)
    {
        ResetInstantiationParameters((CComInstantiationParameters*)((IntPtr)(void*)parameters - 7 * 4 + 5 * 4));
        *(int*)((IntPtr)(void*)parameters - 7 * 4 + 3 * 4) = 1;
        *(int*)((IntPtr)(void*)parameters - 7 * 4 + 4 * 4) = 1;
    }

    /// <summary>
    /// Copies the instantiation-parameter base first, then the two browse flags. A null rhs throws
    /// inside the getters.
    /// </summary>
    internal static COCKMachineParameters* CopyMachineParameters(COCKMachineParameters* parameters, COCKMachineParameters* rhs)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        CopyInstantiationParameters((CComInstantiationParameters*)parameters, (CComInstantiationParameters*)rhs);
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = (GetBrowseViaCategories(rhs) ? 1 : 0);
        *(int*)((IntPtr)(void*)parameters + 4 * 4) = (GetBrowseFromRegistry(rhs) ? 1 : 0);
        return parameters;
    }

    /// <summary>
    /// The flags are kept as 4-byte ints holding 0 or 1: browse-from-registry at offset 16,
    /// browse-via-categories at offset 12.
    /// </summary>
    internal static bool GetBrowseFromRegistry(COCKMachineParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(int*)((IntPtr)(void*)parameters + 4 * 4) != 0;
    }

    internal static bool GetBrowseViaCategories(COCKMachineParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(int*)((IntPtr)(void*)parameters + 3 * 4) != 0;
    }

    /// <summary>
    /// Writes 1 or 0 into the int slot at offset 16.
    /// </summary>
    internal static void SetBrowseFromRegistry(COCKMachineParameters* parameters, bool BrowseFromRegistry)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 4 * 4) = (BrowseFromRegistry ? 1 : 0);
    }

    internal static void SetBrowseViaCategories(COCKMachineParameters* parameters, bool BrowseViaCategories)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = (BrowseViaCategories ? 1 : 0);
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; for example, "/a/b/" gives 5, which equals the string
    /// length.
    /// </summary>
    internal static uint FindPathTailStart(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Throws on a null record and changes nothing else.
    /// </summary>
    internal static void OnDataSourceChanging(COCKModeParameters* parameters, tagOPCDATASOURCE OldValue)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// GetModeParameters is a plain cast, so the mode's parameters start at offset 0. Copying them
    /// from rhs, reinterpreted the same way, copies every mode setting.
    /// </summary>
    internal static COCKMode* CopyMode(COCKMode* mode, COCKMode* rhs)
    {
        if (mode == null)
        {
            AfxThrowInvalidArgException();
        }
        CopyModeParameters(GetModeParameters(mode), (COCKModeParameters*)rhs);
        return mode;
    }

    internal static COCKModeParameters* GetModeParameters(COCKMode* mode)
    {
        return (COCKModeParameters*)mode;
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; for example, "file" with no separator gives 0.
    /// </summary>
    internal static uint FindPathTailPosition(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Clears the mode-parameter part at offset 28 and the resetable at 44, then destroys the base
    /// at 28.
    /// </summary>
    internal static void DisposeModeParameters(COCKModeParameters* parameters)
    {
        ClearModeParameters((COCKModeParameters*)((IntPtr)(void*)parameters + 7 * 4));
        DestroyResetable((CResetable*)((IntPtr)(void*)parameters + 11 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)parameters + 7 * 4));
    }

    /// <summary>
    /// A null destination throws here, and a null rhs throws inside the getters that
    /// AssignModeParameters calls.
    /// </summary>
    internal static COCKModeParameters* CopyModeParameters(COCKModeParameters* parameters, COCKModeParameters* rhs)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        AssignModeParameters(parameters, rhs);
        return parameters;
    }

    /// <summary>
    /// The pointer sits 36 bytes in, so offsets are moved back 9 slots. The defaults counted from
    /// the object start are: desired method at slot 3 = 1, sync byte 16 = 1, async byte 17 = 1,
    /// data source at slot 2 = 0, desired age at slot 5 = 1000, and maximum age at slot 6 = -1,
    /// which GetMaximumValueAge returns as uint.MaxValue.
    /// </summary>
    internal static void ResetModeParameters(COCKModeParameters* parameters)
    {
        *(int*)((IntPtr)(void*)parameters - 9 * 4 + 3 * 4) = 1;
        *(byte*)((IntPtr)(void*)parameters - 9 * 4 + 4 * 4) = 1;
        *(byte*)((IntPtr)(void*)parameters - 9 * 4 + 17) = 1;
        *(int*)((IntPtr)(void*)parameters - 9 * 4 + 2 * 4) = 0;
        *(int*)((IntPtr)(void*)parameters - 9 * 4 + 5 * 4) = 1000;
        *(int*)((IntPtr)(void*)parameters - 9 * 4 + 6 * 4) = -1;
    }

    /// <summary>
    /// Layout: data source at 8, desired method at 12, the sync flag as byte 16, the async flag as
    /// byte 17, desired age at 20 and maximum age at 24. The two flags share one 4-byte slot as
    /// separate bytes.
    /// </summary>
    internal static void AssignModeParameters(COCKModeParameters* parameters, COCKModeParameters* rhs)
    {
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = GetDesiredMethod(rhs);
        *(byte*)((IntPtr)(void*)parameters + 17) = (byte)(GetAllowAsynchronousMethod(rhs) ? 1u : 0u);
        *(byte*)((IntPtr)(void*)parameters + 4 * 4) = (byte)(GetAllowSynchronousMethod(rhs) ? 1u : 0u);
        *(int*)((IntPtr)(void*)parameters + 2 * 4) = (int)GetDataSource(rhs);
        *(int*)((IntPtr)(void*)parameters + 5 * 4) = (int)GetDesiredValueAge(rhs);
        *(int*)((IntPtr)(void*)parameters + 6 * 4) = (int)GetMaximumValueAge(rhs);
    }

    internal static bool GetAllowAsynchronousMethod(COCKModeParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        // Reads just byte 17, so the sync flag in byte 16 has no effect on the result.
        return *(byte*)((IntPtr)(void*)parameters + 17) != 0;
    }

    internal static bool GetAllowSynchronousMethod(COCKModeParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((IntPtr)(void*)parameters + 4 * 4) != 0;
    }

    /// <summary>
    /// Writes only byte 17 and leaves the neighbouring sync byte unchanged.
    /// </summary>
    internal static void SetAllowAsynchronousMethod(COCKModeParameters* parameters, bool AllowAsynchronousMethod)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(byte*)((IntPtr)(void*)parameters + 17) = (byte)(AllowAsynchronousMethod ? 1u : 0u);
    }

    /// <summary>
    /// Writes only byte 16 and leaves the async byte at 17 unchanged.
    /// </summary>
    internal static void SetAllowSynchronousMethod(COCKModeParameters* parameters, bool AllowSynchronousMethod)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(byte*)((IntPtr)(void*)parameters + 4 * 4) = (byte)(AllowSynchronousMethod ? 1u : 0u);
    }

    /// <summary>
    /// The desired method is a signed int at offset 12, copied as is with no range check.
    /// </summary>
    internal static int GetDesiredMethod(COCKModeParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(int*)((IntPtr)(void*)parameters + 3 * 4);
    }

    internal static void SetDesiredMethod(COCKModeParameters* parameters, int DesiredMethod)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 3 * 4) = DesiredMethod;
    }

    /// <summary>
    /// The ages are unsigned, so the -1 written by ResetModeParameters reads back as uint.MaxValue.
    /// </summary>
    internal static uint GetDesiredValueAge(COCKModeParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)parameters + 5 * 4));
    }

    internal static uint GetMaximumValueAge(COCKModeParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((IntPtr)(void*)parameters + 6 * 4));
    }

    /// <summary>
    /// Stores the age bit for bit, so values above int.MaxValue are kept exactly.
    /// </summary>
    internal static void SetDesiredValueAge(COCKModeParameters* parameters, uint DesiredValueAge)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 5 * 4) = (int)DesiredValueAge;
    }

    internal static void SetMaximumValueAge(COCKModeParameters* parameters, uint MaximumValueAge)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((IntPtr)(void*)parameters + 6 * 4) = (int)MaximumValueAge;
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; for example, "a\\b:c" gives 4.
    /// </summary>
    internal static uint FindPathTailMark(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; a null pointer gives 0.
    /// </summary>
    internal static uint FindPathTailSpot(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// Throws on a null value and changes nothing else.
    /// </summary>
    internal static void ValidateCvtqValue(ItemValue* value, ushort OldValue)
    {
        if (value == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Clears the completion part at offset 80, then destroys the base object at that same offset.
    /// </summary>
    internal static void DisposeReadCompletion(COCKReadCompletionObject* completion)
    {
        ClearReadCompletion((COCKReadCompletionObject*)((IntPtr)(void*)completion + 20 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)completion + 20 * 4));
    }

    /// <summary>
    /// Same scan as FindPathTailOffset; for example, "\\x" gives 1.
    /// </summary>
    internal static uint FindPathTailBase(char* lpszPathName)
    {
        uint result;
        if (lpszPathName == null)
        {
            result = 0u;
        }
        else
        {
            char* tail = lpszPathName;
            char* current = lpszPathName;
            while (*(ushort*)current != 0)
            {
                char* next = CharNextW(current);
                if (*current == 92 || *current == 47 || *current == 58)
                {
                    tail = next;
                }
                current = next;
            }
            result = (uint)(tail - lpszPathName);
        }
        return result;
    }

    /// <summary>
    /// The extended variant is treated as a plain CComVariant at the same address and copied from
    /// varSrc.
    /// </summary>
    internal static CComVariantPlus* AssignVariant(CComVariantPlus* variant, CComVariant* varSrc)
    {
        CopyVariant((CComVariant*)variant, varSrc);
        return variant;
    }

    /// <summary>
    /// Equality is defined as the negation of IsVariantDifferent, so the two always agree.
    /// </summary>
    internal static bool IsVariantEqual(CComVariantPlus* variant, tagVARIANT* varSrc)
    {
        return !IsVariantDifferent(variant, varSrc);
    }

    internal static void ClearVariantPlus(CComVariantPlus* variant)
    {
        ClearVariant((CComVariant*)variant);
    }

    internal static void ValidateTopicDynamics(COCKTopicDynamics* dynamics, int OldValue)
    {
        if (dynamics == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void OnTopicFlagChanging(COCKTopic* topic, bool OldValue)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// The flag is a single byte at offset 241; any nonzero value reads as true.
    /// </summary>
    internal static bool GetTopicFlag(COCKTopic* topic)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((IntPtr)(void*)topic + 241) != 0;
    }

    internal static void OnTopicNameChanging(COCKTopic* topic, char* OldValue)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void OnTopicLabelChanging(COCKTopic* topic, char* OldValue)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void OnTopicDescriptionChanging(COCKTopic* topic, char* OldValue)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void OnTopicIdChanging(COCKTopic* topic, uint OldValue)
    {
        if (topic == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Clears the group parameters at offset 20 and the resetable at 36, then destroys the base at
    /// 20 last.
    /// </summary>
    internal static void DisposeGroupParameters(COPCGroupParameters* parameters)
    {
        ClearGroupParameters((COPCGroupParameters*)((IntPtr)(void*)parameters + 5 * 4));
        DestroyResetable((CResetable*)((IntPtr)(void*)parameters + 9 * 4));
        DestroyObject((CObject*)((IntPtr)(void*)parameters + 5 * 4));
    }
}
