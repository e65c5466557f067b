/*
 * Provides static helpers that work on native OPC, VARIANT, SAFEARRAY, registry, MFC list and map,
 * and queue-statistics structures through raw pointers and fixed byte offsets. The offsets assume
 * a 32-bit layout with 4-byte pointers. Init and Construct helpers zero or initialize fields, and
 * the matching Done, Destruct or Free helper releases what those fields own, so each release must
 * follow the matching initialization on the same memory. The CSafeArray helpers share one layout:
 * a SAFEARRAY pointer at offset 0 and an ownership byte at offset 4. Most of them throw through
 * AfxThrowInvalidArgException when that pointer is null, and DetachToVariant hands an owned array
 * over to a VARIANT. Queue-statistics helpers update counters atomically and repeat each update up
 * a chain of parent statistics.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Returns false only when the top two quality bits are 00 and the bits under mask 60 differ
    /// from 20. For example, Quality 0 gives 0 != 20, so false, while Quality 20 has (20 &amp; 60)
    /// == 20, so true even though its top bits are 00. Any quality with a nonzero top-bit field
    /// returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CarriesOPCValue(ushort Quality)
    {
        return !(((Quality & 0xc0) == 0) && ((Quality & 60) != 20));
    }

    /// <summary>
    /// Turns an item error of 1 into 0 and leaves any other error value as it is; Quality is not
    /// read.
    /// </summary>
    internal static unsafe void CleanUpOPCItemError(ushort Quality, int* Error)
    {
        if (*Error == 1)
        {
            *Error = 0;
        }
    }

    internal static unsafe void CleanUpOPCQuality(ushort* Quality)
    {
    }

    /// <summary>
    /// Moves the array into the VARIANT: the detached SAFEARRAY pointer goes in the data field at
    /// offset 8, the element type is written into the vt field at offset 0, and VT_ARRAY (0x2000)
    /// is ORed in. Detaching first clears the wrapper's ownership flag but keeps its pointer, which
    /// is why the vartype query still works and why the wrapper won't destroy the array the VARIANT
    /// now references. Throws if the wrapper is empty or doesn't own its array.
    /// </summary>
    internal static unsafe int DetachToVariant(CSafeArray* sa, tagVARIANT* v)
    {
        *(tagSAFEARRAY**) ((byte*) v + 8) = DetachSafeArray(sa);
        int num2 = GetSafeArrayVartype(sa, (ushort*) v);
        int num;
        // A negative HRESULT from the vartype query is returned as is, and the VT_ARRAY flag is
        // not added.
        if (num2 < 0)
        {
            num = num2;
        }
        else
        {
            *(ushort*)v = (ushort) (*(ushort*)v | 0x2000);
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Frees the two CoTaskMem string pointers at offsets 0 and 4, then releases the nested
    /// item-properties block at 0x10; the ints at 8 and 0x0c hold nothing to free.
    /// </summary>
    internal static unsafe void DoneOPCBrowseElement(tagOPCBROWSEELEMENT* BrowseElement)
    {
        CoTaskMemFree(*(void**) BrowseElement);
        CoTaskMemFree(*(void**) ((byte*) BrowseElement + 4));
        DoneOPCItemProperties((tagOPCITEMPROPERTIES*) ((byte*) BrowseElement + 0x10));
    }

    /// <summary>
    /// Releases the strings at offsets 8 and 12 and clears the VARIANT at 0x10; the shorts at 0 and
    /// 2 and the ints at 4, 0x20 and 0x24 own nothing.
    /// </summary>
    internal static unsafe void DoneOPCItemProperty(tagOPCITEMPROPERTY* ItemProperty)
    {
        CoTaskMemFree(*(void**) ((byte*) ItemProperty + 8));
        CoTaskMemFree(*(void**) ((byte*) ItemProperty + 12));
        VariantClear((tagVARIANT*) ((byte*) ItemProperty + 0x10));
    }

    /// <summary>
    /// Only the VARIANT at the start of the VQT owns memory; the fields after it are left
    /// untouched.
    /// </summary>
    internal static unsafe void DoneOPCItemVQT(tagOPCITEMVQT* ItemVQT)
    {
        VariantClear((tagVARIANT*) ItemVQT);
    }

    /// <summary>
    /// Releases each 32-byte browse element in turn, then frees the whole block with CoTaskMemFree.
    /// A null vector with Count 0 does nothing, and a null vector with a nonzero Count throws.
    /// </summary>
    internal static unsafe void FreeOPCBrowseElementVector(uint Count, tagOPCBROWSEELEMENT* pBrowseElementVector)
    {
        uint num2;
        if ((Count != 0) && (pBrowseElementVector == null))
        {
            AfxThrowInvalidArgException();
        }
        if (pBrowseElementVector != null)
        {
            for (num2 = 0; num2 < Count; num2++)
            {
                // Elements are 0x20 bytes apart; for example, element 2 starts at byte 64.
                DoneOPCBrowseElement((tagOPCBROWSEELEMENT*) ((byte*) pBrowseElementVector + (int) (num2 * 0x20)));
            }
            CoTaskMemFree(pBrowseElementVector);
        }
    }

    /// <summary>
    /// Same pattern as FreeOPCBrowseElementVector for 0x28-byte item properties; for example,
    /// element 3 starts at byte 120.
    /// </summary>
    internal static unsafe void FreeOPCItemPropertyVector(uint Count, tagOPCITEMPROPERTY* pItemPropertyVector)
    {
        uint num2;
        if ((Count != 0) && (pItemPropertyVector == null))
        {
            AfxThrowInvalidArgException();
        }
        if (pItemPropertyVector != null)
        {
            for (num2 = 0; num2 < Count; num2++)
            {
                DoneOPCItemProperty((tagOPCITEMPROPERTY*) ((byte*) pItemPropertyVector + (int) (num2 * 0x28)));
            }
            CoTaskMemFree(pItemPropertyVector);
        }
    }

    /// <summary>
    /// Same pattern for an array of 16-byte VARIANTs, clearing each one before the block is freed
    /// so that the strings or interfaces they hold are released.
    /// </summary>
    internal static unsafe void FreeVariantVector(uint Count, tagVARIANT* pVariants)
    {
        uint num2;
        if ((Count != 0) && (pVariants == null))
        {
            AfxThrowInvalidArgException();
        }
        if (pVariants != null)
        {
            for (num2 = 0; num2 < Count; num2++)
            {
                VariantClear((tagVARIANT*) ((byte*) pVariants + (int) (num2 * 0x10)));
            }
            CoTaskMemFree(pVariants);
        }
    }

    /// <summary>
    /// The root key handle is stored at offset 8 of the registry object; a null object throws
    /// instead of returning.
    /// </summary>
    internal static unsafe HKEY__* GetRegistryRootKey(CRegistry* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(HKEY__**) ((byte*) a + 8);
    }

    /// <summary>
    /// Appends a subkey name to the list at offset 12, the same list that OpenRegistryKey and
    /// CreateRegistryKey pass on. A null object, a null name or an empty name each throw, so this
    /// path adds no empty entry.
    /// </summary>
    internal static unsafe void AddRegistryKeyName(CRegistry* a, char* KeyName)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (!((KeyName != null) && (*KeyName != '\0')))
        {
            AfxThrowInvalidArgException();
        }
        AddTailString((CStringList*) ((byte*) a + 12), KeyName);
    }

    /// <summary>
    /// Zeroes the ints at 0, 4, 8 and 0x0c and initializes the nested item properties at 0x10. This
    /// leaves the element as DoneOPCBrowseElement expects, with null string pointers, which
    /// CoTaskMemFree accepts.
    /// </summary>
    internal static unsafe void InitOPCBrowseElement(tagOPCBROWSEELEMENT* BrowseElement)
    {
        *(int*) BrowseElement = 0;
        *(int*) ((byte*) BrowseElement + 4) = 0;
        *(int*) ((byte*) BrowseElement + 8) = 0;
        InitOPCItemProperties((tagOPCITEMPROPERTIES*) ((byte*) BrowseElement + 0x10));
        *(int*) ((byte*) BrowseElement + 0x0c) = 0;
    }

    /// <summary>
    /// Zeroes every scalar and pointer field and runs VariantInit on the VARIANT at 0x10, so a
    /// later DoneOPCItemProperty frees only null pointers and an empty VARIANT.
    /// </summary>
    internal static unsafe void InitOPCItemProperty(tagOPCITEMPROPERTY* ItemProperty)
    {
        *(short*) ItemProperty = 0;
        *(short*) ((byte*) ItemProperty + 2) = 0;
        *(int*) ((byte*) ItemProperty + 4) = 0;
        *(int*) ((byte*) ItemProperty + 8) = 0;
        *(int*) ((byte*) ItemProperty + 12) = 0;
        VariantInit((tagVARIANT*) ((byte*) ItemProperty + 0x10));
        *(int*) ((byte*) ItemProperty + 0x20) = 0;
        *(int*) ((byte*) ItemProperty + 0x24) = 0;
    }

    /// <summary>
    /// Runs VariantInit on the value at offset 0, then zeroes the int at 0x10, the shorts at 20 and
    /// 22, and the ints from 0x18 through 0x24, covering 40 bytes in all.
    /// </summary>
    internal static unsafe void InitOPCItemVQT(tagOPCITEMVQT* ItemVQT)
    {
        VariantInit((tagVARIANT*) ItemVQT);
        *(int*) ((byte*) ItemVQT + 0x10) = 0;
        *(short*) ((byte*) ItemVQT + 20) = 0;
        *(short*) ((byte*) ItemVQT + 22) = 0;
        *(int*) ((byte*) ItemVQT + 0x18) = 0;
        *(int*) ((byte*) ItemVQT + 0x1c) = 0;
        *(int*) ((byte*) ItemVQT + 0x20) = 0;
        *(int*) ((byte*) ItemVQT + 0x24) = 0;
    }

    /// <summary>
    /// The quality class is the top two bits of the low byte: 00 is bad, 01 uncertain and 11 good,
    /// as in OPC DA. For example, 0xD8 &amp; 0xC0 == 0xC0, so good, and 0x18 &amp; 0xC0 == 0, so
    /// bad. A value with bits 10, such as 0x80, satisfies none of the three tests.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBadOPCQuality(ushort Quality)
    {
        return (Quality & 0xc0) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsUncertainOPCQuality(ushort Quality)
    {
        return (Quality & 0xc0) == 0x40;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsGoodOPCQuality(ushort Quality)
    {
        return (Quality & 0xc0) == 0xc0;
    }

    /// <summary>
    /// Compares raw 16-bit values, so the result is the numerically smaller word, not a ranking by
    /// quality class alone. For example, Worst(0xC0, 0x40) is 0x40, and equal inputs return B.
    /// </summary>
    internal static ushort OPCQualityWorst(ushort A, ushort B)
    {
        ushort num;
        if (A < B)
        {
            num = A;
        }
        else
        {
            num = B;
        }
        return num;
    }

    /// <summary>
    /// Numeric maximum of the two raw words; for example, Best(0x40, 0xC0) returns 0xC0, and on a
    /// tie B is returned.
    /// </summary>
    internal static ushort OPCQualityBest(ushort A, ushort B)
    {
        ushort num;
        if (A > B)
        {
            num = A;
        }
        else
        {
            num = B;
        }
        return num;
    }

    /// <summary>
    /// Accepts only the three named filter values; any other integer cast to the enum returns
    /// false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidOPCBrowseFilter(tagOPCBROWSEFILTER BrowseFilter)
    {
        int num;
        switch (BrowseFilter)
        {
            case tagOPCBROWSEFILTER.OPC_BROWSE_FILTER_ALL:
            case tagOPCBROWSEFILTER.OPC_BROWSE_FILTER_BRANCHES:
            case tagOPCBROWSEFILTER.OPC_BROWSE_FILTER_ITEMS:
                num = 1;
                break;

            default:
                num = 0;
                break;
        }
        return (num != 0);
    }

    /// <summary>
    /// Passes the VARIANT at offset 0x10 of the item state to SanitizeVariant and returns its
    /// result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SanitizeOPCItemState(tagOPCITEMSTATE* ItemState)
    {
        return SanitizeVariant((tagVARIANT*) ((byte*) ItemState + 0x10));
    }

    /// <summary>
    /// Checks that Count*4 bytes at the caller's vector are readable; if not, it sets the caller's
    /// pointer to null and returns false without visiting any element. Otherwise it sanitizes every
    /// 32-byte item state, even after one fails, and returns true only if all pass. With Count 0
    /// the loop is skipped, and the result is true once the read check passes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SanitizeOPCItemStatePtr(tagOPCITEMSTATE** pItemStateVector, uint Count)
    {
        int num;
        if (IsBadReadPtr(*pItemStateVector, Count * 4) != 0)
        {
            *pItemStateVector = null;
            num = 0;
        }
        else
        {
            num = 1;
        }
        uint num2;
        bool flag;
        bool result;
        if (num == 0)
        {
            result = false;
        }
        else
        {
            flag = true;
            for (num2 = 0; num2 < Count; num2++)
            {
                if (!SanitizeOPCItemState((tagOPCITEMSTATE*) ((byte*) *pItemStateVector + (int) (num2 * 0x20))))
                {
                    flag = false;
                }
            }
            result = flag;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SanitizeVariant(tagVARIANT* Variant)
    {
        return true;
    }

    /// <summary>
    /// Same flow as SanitizeOPCItemStatePtr over 16-byte VARIANTs: an unreadable vector nulls the
    /// caller's pointer and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SanitizeVariantPtr(tagVARIANT** pVariant, uint Count)
    {
        int num;
        if (IsBadReadPtr(*pVariant, Count * 4) != 0)
        {
            *pVariant = null;
            num = 0;
        }
        else
        {
            num = 1;
        }
        uint num2;
        bool flag;
        bool result;
        if (num == 0)
        {
            result = false;
        }
        else
        {
            flag = true;
            for (num2 = 0; num2 < Count; num2++)
            {
                if (!SanitizeVariant((tagVARIANT*) ((byte*) *pVariant + (int) (num2 * 0x10))))
                {
                    flag = false;
                }
            }
            result = flag;
        }
        return result;
    }

    /// <summary>
    /// Returns the character offset where the file name starts: the scan steps with CharNextW and
    /// remembers the position just after the last '\', '/' or ':'. For example, "C:\dir\a.txt"
    /// gives 7, "a.txt" gives 0, "dir\" gives 4 (an empty name at the end), and null gives 0.
    /// </summary>
    internal static unsafe uint GetPathFileNameOffset(char* lpszPathName)
    {
        char* charPtr;
        char* charPtr2;
        char* charPtr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0;
        }
        else
        {
            charPtr3 = lpszPathName;
            charPtr = lpszPathName;
            while (*charPtr != '\0')
            {
                charPtr2 = CharNextW(charPtr);
                if ((*charPtr == '\\') || ((*charPtr == '/') || (*charPtr == ':')))
                {
                    charPtr3 = charPtr2;
                }
                charPtr = charPtr2;
            }
            // The pointer difference counts UTF-16 units, not bytes.
            num = (uint) (charPtr3 - lpszPathName);
        }
        return num;
    }

    /// <summary>
    /// Same scan and result as GetPathFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathFileNameOffset2(char* lpszPathName)
    {
        char* charPtr;
        char* charPtr2;
        char* charPtr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0;
        }
        else
        {
            charPtr3 = lpszPathName;
            charPtr = lpszPathName;
            while (*charPtr != '\0')
            {
                charPtr2 = CharNextW(charPtr);
                if ((*charPtr == '\\') || ((*charPtr == '/') || (*charPtr == ':')))
                {
                    charPtr3 = charPtr2;
                }
                charPtr = charPtr2;
            }
            num = (uint) (charPtr3 - lpszPathName);
        }
        return num;
    }

    /// <summary>
    /// Same scan and result as GetPathFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathFileNameOffset3(char* lpszPathName)
    {
        char* charPtr;
        char* charPtr2;
        char* charPtr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0;
        }
        else
        {
            charPtr3 = lpszPathName;
            charPtr = lpszPathName;
            while (*charPtr != '\0')
            {
                charPtr2 = CharNextW(charPtr);
                if ((*charPtr == '\\') || ((*charPtr == '/') || (*charPtr == ':')))
                {
                    charPtr3 = charPtr2;
                }
                charPtr = charPtr2;
            }
            num = (uint) (charPtr3 - lpszPathName);
        }
        return num;
    }

    /// <summary>
    /// Same scan and result as GetPathFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathFileNameOffset4(char* lpszPathName)
    {
        char* charPtr;
        char* charPtr2;
        char* charPtr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0;
        }
        else
        {
            charPtr3 = lpszPathName;
            charPtr = lpszPathName;
            while (*charPtr != '\0')
            {
                charPtr2 = CharNextW(charPtr);
                if ((*charPtr == '\\') || ((*charPtr == '/') || (*charPtr == ':')))
                {
                    charPtr3 = charPtr2;
                }
                charPtr = charPtr2;
            }
            num = (uint) (charPtr3 - lpszPathName);
        }
        return num;
    }

    /// <summary>
    /// Same scan and result as GetPathFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathFileNameOffset5(char* lpszPathName)
    {
        char* charPtr;
        char* charPtr2;
        char* charPtr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0;
        }
        else
        {
            charPtr3 = lpszPathName;
            charPtr = lpszPathName;
            while (*charPtr != '\0')
            {
                charPtr2 = CharNextW(charPtr);
                if ((*charPtr == '\\') || ((*charPtr == '/') || (*charPtr == ':')))
                {
                    charPtr3 = charPtr2;
                }
                charPtr = charPtr2;
            }
            num = (uint) (charPtr3 - lpszPathName);
        }
        return num;
    }

    /// <summary>
    /// Constructs in place by initializing the underlying OPCITEMDEF and returns the same pointer;
    /// the wrapper and the struct share one layout.
    /// </summary>
    internal static unsafe COPCItemDef* ConstructOPCItemDef(COPCItemDef* a)
    {
        InitOPCItemDef((tagOPCITEMDEF*) a);
        return a;
    }

    /// <summary>
    /// Releases what the item definition owns; pair it with ConstructOPCItemDef on the same memory.
    /// </summary>
    internal static unsafe void DestructOPCItemDef(COPCItemDef* a)
    {
        DoneOPCItemDef((tagOPCITEMDEF*) a);
    }

    /// <summary>
    /// Initializes the VQT in place and returns the same pointer; pair it with DestructOPCItemVQT.
    /// </summary>
    internal static unsafe COPCItemVQT* ConstructOPCItemVQT(COPCItemVQT* a)
    {
        InitOPCItemVQT((tagOPCITEMVQT*) a);
        return a;
    }

    internal static unsafe void DestructOPCItemVQT(COPCItemVQT* a)
    {
        DoneOPCItemVQT((tagOPCITEMVQT*) a);
    }

    /// <summary>
    /// Copies DataValue into the VARIANT at offset 0 with VariantCopy, which clears the old value
    /// first; the HRESULT is returned unchanged.
    /// </summary>
    internal static unsafe int SetOPCItemVQTDataValue(COPCItemVQT* a, tagVARIANT* DataValue)
    {
        return VariantCopy((tagVARIANT*) a, DataValue);
    }

    /// <summary>
    /// Reads the entry count at offset 12. An empty map yields a null position, so iteration ends
    /// at once, and a non-empty map yields -1, MFC's before-start position.
    /// </summary>
    internal static unsafe __POSITION* GetMapStartPosition(CMapStringToString* a)
    {
        int num;
        if (*(int*) ((byte*) a + 12) == 0)
        {
            num = 0;
        }
        else
        {
            num = -1;
        }
        return (__POSITION*) num;
    }

    /// <summary>
    /// Construction is only a reset, which also clears the parent link at offset 12, so a new stats
    /// object starts unlinked.
    /// </summary>
    internal static unsafe CQueueStats* ConstructQueueStats(CQueueStats* a)
    {
        ResetQueueStats(a);
        return a;
    }

    /// <summary>
    /// Layout: the value AddQueueStatsLength adjusts is at 0, the added count at 4, the removed
    /// count at 8 and the parent stats pointer at 12. Resetting an object that is already linked
    /// zeroes its parent pointer too, which detaches it from the chain.
    /// </summary>
    internal static unsafe void ResetQueueStats(CQueueStats* a)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        *(int*) ((byte*) a + 8) = 0;
        *(int*) ((byte*) a + 12) = 0;
    }

    /// <summary>
    /// Atomically increments the added counter at offset 4, then recurses to the parent at offset
    /// 12 until a null link, so every ancestor counts the item too. Each step is atomic, but the
    /// walk as a whole is not, so a reader may briefly see a child updated before its parent.
    /// </summary>
    internal static unsafe void IncrementQueueStatsAdded(CQueueStats* a)
    {
        InterlockedIncrement((int*) ((byte*) a + 4));
        if (*(int*) ((byte*) a + 12) != 0)
        {
            IncrementQueueStatsAdded(*(CQueueStats**) ((byte*) a + 12));
        }
    }

    /// <summary>
    /// Same upward walk for the removed counter at offset 8.
    /// </summary>
    internal static unsafe void IncrementQueueStatsRemoved(CQueueStats* a)
    {
        InterlockedIncrement((int*) ((byte*) a + 8));
        if (*(int*) ((byte*) a + 12) != 0)
        {
            IncrementQueueStatsRemoved(*(CQueueStats**) ((byte*) a + 12));
        }
    }

    /// <summary>
    /// Atomically adds lDifference, which may be negative, to the value at offset 0 on every level;
    /// for example, +3 on a child with one parent raises both by 3.
    /// </summary>
    internal static unsafe void AddQueueStatsLength(CQueueStats* a, int lDifference)
    {
        InterlockedExchangeAdd((int*) a, lDifference);
        if (*(int*) ((byte*) a + 12) != 0)
        {
            AddQueueStatsLength(*(CQueueStats**) ((byte*) a + 12), lDifference);
        }
    }

    internal static unsafe void DestructAbstractSynProvider(CAbstractSynProvider* a)
    {
    }

    /// <summary>
    /// Tears down the member embedded at offset 12 in two steps, its own part first and then its
    /// CObject base.
    /// </summary>
    internal static unsafe void DestructReducingSynProviderMember(CReducingSynProvider* a)
    {
        DestructReducingSynProviderPart((CReducingSynProvider*) ((byte*) a + 12));
        DestructObjectBase((CObject*) ((byte*) a + 12));
    }

    /// <summary>
    /// Same two-step teardown for the member at offset 8.
    /// </summary>
    internal static unsafe void DestructAbstractSynProviderMember(CAbstractSynProvider* a)
    {
        DestructAbstractSynProvider((CAbstractSynProvider*) ((byte*) a + 8));
        DestructObjectBase((CObject*) ((byte*) a + 8));
    }

    internal static unsafe void DestructComBase(ComBase* a)
    {
    }

    /// <summary>
    /// Tears down the part at offset 28, then the abstract-object part at 44, and last the CObject
    /// base at 28.
    /// </summary>
    internal static unsafe void DestructReducingSynEvent(CReducingSynEvent* a)
    {
        DestructReducingSynEventPart((CReducingSynEvent*) ((byte*) a + 28));
        DestructAbstractSynObjectPart((CAbstractSynObject*) ((byte*) a + 44));
        DestructObjectBase((CObject*) ((byte*) a + 28));
    }

    /// <summary>
    /// a points 36 bytes into its enclosing object; stepping back 36 bytes reaches the object's
    /// start, and the provider pointer sits 0x10 bytes past it.
    /// </summary>
    internal static unsafe CAbstractSynProvider* GetReducingSynEventProvider(CReducingSynEvent* a)
    {
        if (((byte*) a - 36) == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(CAbstractSynProvider**) ((byte*) a - 36 + 0x10);
    }

    /// <summary>
    /// Same adjustment; the handle is the int at offset 0x14 of the enclosing object.
    /// </summary>
    internal static unsafe int GetReducingSynEventHandle(CReducingSynEvent* a)
    {
        if (((byte*) a - 36) == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(int*) ((byte*) a - 36 + 0x14);
    }

    internal static unsafe void CheckComBaseProvider(ComBase* a, CReducingSynProvider* pOldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void CheckComBase(ComBase* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateComBase(ComBase* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Two-step teardown of the ComBase member at offset 12.
    /// </summary>
    internal static unsafe void DestructComBaseMember(ComBase* a)
    {
        DestructComBase((ComBase*) ((byte*) a + 12));
        DestructObjectBase((CObject*) ((byte*) a + 12));
    }

    /// <summary>
    /// The open HKEY is the first field of the CRegKey; the Win32 status code is returned.
    /// </summary>
    internal static unsafe int DeleteRegKeyValue(ATL.CRegKey* a, char* lpszValue)
    {
        return RegDeleteValueW(*(HKEY__**) a, lpszValue);
    }

    /// <summary>
    /// A null value returns 13 without touching the registry. Otherwise the size passed is in bytes
    /// and includes the terminator: for "abc", lstrlenW gives 3, so (3 + 1) * 2 = 8 bytes. dwType
    /// lets the caller choose which string type is stored.
    /// </summary>
    internal static unsafe int SetRegKeyStringValue(ATL.CRegKey* a, char* pszValueName, char* pszValue, uint dwType)
    {
        int num2;
        if (pszValue == null)
        {
            num2 = 13;
        }
        else
        {
            num2 = RegSetValueExW(*(HKEY__**) a, pszValueName, 0, dwType, (byte*) pszValue, (uint) ((lstrlenW(pszValue) + 1) * 2));
        }
        return num2;
    }

    internal static unsafe void DestructAbstractRegistry(CAbstractRegistry* a)
    {
    }

    /// <summary>
    /// Two-step teardown of the member at offset 8.
    /// </summary>
    internal static unsafe void DestructAbstractRegistryMember(CAbstractRegistry* a)
    {
        DestructAbstractRegistry((CAbstractRegistry*) ((byte*) a + 8));
        DestructObjectBase((CObject*) ((byte*) a + 8));
    }

    /// <summary>
    /// Returns a pointer into the object, not a copy, so changes made through it alter the object's
    /// key-name list.
    /// </summary>
    internal static unsafe CStringListPlus* GetRegistryKeyNames(CRegistry* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (CStringListPlus*) ((byte*) a + 12);
    }

    /// <summary>
    /// Passes the object, the key, the access mask and lac's result for the key-name list at offset
    /// 12 to pbd and returns pbd's result; a null object throws before either call runs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OpenRegistryKey(CRegistry* a, ATL.CRegKey* RegKey, uint DesiredSAM)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return pbd(a, RegKey, DesiredSAM, lac((CStringList*) ((byte*) a + 12)));
    }

    /// <summary>
    /// Same as OpenRegistryKey, with pbe in place of pbd.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateRegistryKey(CRegistry* a, ATL.CRegKey* RegKey, uint DesiredSAM)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return pbe(a, RegKey, DesiredSAM, lac((CStringList*) ((byte*) a + 12)));
    }

    /// <summary>
    /// Two-step teardown of the member at offset 0x30.
    /// </summary>
    internal static unsafe void DestructApplicationRegistryMember(CApplicationRegistry* a)
    {
        DestructApplicationRegistryPart((CApplicationRegistry*) ((byte*) a + 0x30));
        DestructObjectBase((CObject*) ((byte*) a + 0x30));
    }

    /// <summary>
    /// Stores the name in the string at offset 0x2c, then calls pbo so that it runs with the new
    /// value already in place.
    /// </summary>
    internal static unsafe void SetApplicationName(CApplicationRegistry* a, char* ApplicationName)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        AssignNativeString((NativeMovable*) ((byte*) a + 0x2c), ApplicationName);
        pbo(a);
    }

    /// <summary>
    /// Same as SetApplicationName, using the string at offset 0x28; pbo runs after each change.
    /// </summary>
    internal static unsafe void SetCompanyName(CApplicationRegistry* a, char* CompanyName)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        AssignNativeString((NativeMovable*) ((byte*) a + 0x28), CompanyName);
        pbo(a);
    }

    /// <summary>
    /// Two-step teardown of the member at offset 0x10.
    /// </summary>
    internal static unsafe void DestructRegistryLoggerMember(CRegistryLogger* a)
    {
        DestructRegistryLoggerPart((CRegistryLogger*) ((byte*) a + 0x10));
        DestructObjectBase((CObject*) ((byte*) a + 0x10));
    }

    /// <summary>
    /// A position is a node pointer: the next position is read from the node's first field, and the
    /// string at node offset 8 is returned. A null position throws, so callers must stop once the
    /// position comes back null.
    /// </summary>
    internal static unsafe NativeMovable* GetNextStringListEntry(CStringList* a, __POSITION** rPosition)
    {
        CStringList.CNode* node = (CStringList.CNode*) *rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = *(__POSITION**) node;
        return (NativeMovable*) ((byte*) node + 8);
    }

    /// <summary>
    /// Starts empty, with a null array pointer and the ownership flag set, so an array later
    /// created into this wrapper is destroyed with it.
    /// </summary>
    internal static unsafe CSafeArray* ConstructSafeArray(CSafeArray* a)
    {
        *(int*) a = 0;
        *(sbyte*) ((byte*) a + 4) = 1;
        return a;
    }

    /// <summary>
    /// Wraps an existing array, and Own decides whether DestructSafeArray destroys it; a null array
    /// throws.
    /// </summary>
    internal static unsafe CSafeArray* ConstructSafeArray(CSafeArray* a, tagSAFEARRAY* psa, [MarshalAs(UnmanagedType.U1)] bool Own)
    {
        if (psa == null)
        {
            AfxThrowInvalidArgException();
        }
        *(tagSAFEARRAY**) a = psa;
        *(bool*) ((byte*) a + 4) = Own;
        return a;
    }

    /// <summary>
    /// Destroys the array only when the wrapper both owns it and holds a non-null pointer; a
    /// detached or borrowed array is left alone.
    /// </summary>
    internal static unsafe void DestructSafeArray(CSafeArray* a)
    {
        if ((*((byte*) a + 4) != 0) && (*(int*) a != 0))
        {
            DestroyOwnedSafeArray(a);
        }
    }

    /// <summary>
    /// This and the accessors below throw when no array is attached and otherwise return the
    /// SafeArray API's HRESULT. A successful access locks the array, so it must be balanced by
    /// UnaccessSafeArrayData.
    /// </summary>
    internal static unsafe int AccessSafeArrayData(CSafeArray* a, void** pvData)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayAccessData(*(tagSAFEARRAY**) a, pvData);
    }

    internal static unsafe int AllocSafeArrayData(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayAllocData(*(tagSAFEARRAY**) a);
    }

    /// <summary>
    /// Needs an empty wrapper; the new descriptor pointer is written straight into offset 0.
    /// </summary>
    internal static unsafe int AllocSafeArrayDescriptor(CSafeArray* a, uint cDims)
    {
        if (*(int*) a != 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayAllocDescriptor(cDims, (tagSAFEARRAY**) a);
    }

    /// <summary>
    /// Attaching over an existing array throws instead of replacing it, and the null check on psa
    /// follows, so an empty wrapper and a non-null array are both preconditions.
    /// </summary>
    internal static unsafe void AttachSafeArray(CSafeArray* a, tagSAFEARRAY* psa, [MarshalAs(UnmanagedType.U1)] bool Own)
    {
        if (*(int*) a != 0)
        {
            AfxThrowInvalidArgException();
        }
        if (psa == null)
        {
            AfxThrowInvalidArgException();
        }
        *(tagSAFEARRAY**) a = psa;
        *(bool*) ((byte*) a + 4) = Own;
    }

    /// <summary>
    /// Creates a separate copy in *psaOut; the wrapper keeps its own array and its ownership.
    /// </summary>
    internal static unsafe int CopySafeArray(CSafeArray* a, tagSAFEARRAY** psaOut)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayCopy(*(tagSAFEARRAY**) a, psaOut);
    }

    internal static unsafe int CopySafeArrayData(CSafeArray* a, tagSAFEARRAY* saTarget)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayCopyData(*(tagSAFEARRAY**) a, saTarget);
    }

    /// <summary>
    /// Needs an empty wrapper. Returns 1 when SafeArrayCreate produced an array and 0 when it
    /// returned null, not an HRESULT. The ownership flag is not touched, so it keeps whatever the
    /// constructor set.
    /// </summary>
    internal static unsafe int CreateSafeArray(CSafeArray* a, ushort vt, uint cDims, tagSAFEARRAYBOUND* sabound)
    {
        int num;
        if (*(int*) a != 0)
        {
            AfxThrowInvalidArgException();
        }
        *(tagSAFEARRAY**) a = SafeArrayCreate(vt, cDims, sabound);
        if (*(int*) a != 0)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Same as CreateSafeArray for a one-dimensional vector; for example, lLbound 0 with cElements
    /// 5 gives indices 0 through 4.
    /// </summary>
    internal static unsafe int CreateSafeArrayVector(CSafeArray* a, ushort vt, int lLbound, uint cElements)
    {
        int num;
        if (*(int*) a != 0)
        {
            AfxThrowInvalidArgException();
        }
        *(tagSAFEARRAY**) a = SafeArrayCreateVector(vt, lLbound, cElements);
        if (*(int*) a != 0)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    internal static unsafe int DestroySafeArrayData(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayDestroyData(*(tagSAFEARRAY**) a);
    }

    /// <summary>
    /// Hands the array to the caller. It requires an attached, owned array, clears the ownership
    /// flag and returns the pointer. The pointer stays in the wrapper, so queries still work but
    /// destruction skips it, and a second detach throws because the flag is already clear.
    /// </summary>
    internal static unsafe tagSAFEARRAY* DetachSafeArray(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        if (*((byte*) a + 4) == 0)
        {
            AfxThrowInvalidArgException();
        }
        *(sbyte*) ((byte*) a + 4) = 0;
        return *(tagSAFEARRAY**) a;
    }

    internal static unsafe uint GetSafeArrayDim(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetDim(*(tagSAFEARRAY**) a);
    }

    internal static unsafe int GetSafeArrayElement(CSafeArray* a, int* rgIndices, void* pv)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetElement(*(tagSAFEARRAY**) a, rgIndices, pv);
    }

    internal static unsafe uint GetSafeArrayElemsize(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetElemsize(*(tagSAFEARRAY**) a);
    }

    internal static unsafe int GetSafeArrayLBound(CSafeArray* a, uint nDim, int* Lbound)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetLBound(*(tagSAFEARRAY**) a, nDim, Lbound);
    }

    /// <summary>
    /// Total byte size as element count times element size; for example, 10 elements of 4 bytes
    /// give 40.
    /// </summary>
    internal static unsafe uint GetSafeArrayDataSize(CSafeArray* a)
    {
        return GetSafeArrayElementCount(a) * GetSafeArrayElemsize(a);
    }

    internal static unsafe int GetSafeArrayUBound(CSafeArray* a, uint nDim, int* Ubound)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetUBound(*(tagSAFEARRAY**) a, nDim, Ubound);
    }

    internal static unsafe int GetSafeArrayVartype(CSafeArray* a, ushort* vt)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayGetVartype(*(tagSAFEARRAY**) a, vt);
    }

    /// <summary>
    /// One-dimension shortcut: throws unless the array has exactly one dimension, then reads the
    /// bound of dimension 1, since SafeArray dimensions are numbered from 1.
    /// </summary>
    internal static unsafe int GetSafeArrayLBound(CSafeArray* a, int* Lbound)
    {
        if (IsSafeArrayOneDim(a) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return GetSafeArrayLBound(a, 1, Lbound);
    }

    internal static unsafe int GetSafeArrayUBound(CSafeArray* a, int* Ubound)
    {
        if (IsSafeArrayOneDim(a) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return GetSafeArrayUBound(a, 1, Ubound);
    }

    /// <summary>
    /// Returns 1 or 0 rather than a bool, and throws through GetSafeArrayDim when nothing is
    /// attached.
    /// </summary>
    internal static unsafe int IsSafeArrayOneDim(CSafeArray* a)
    {
        int num;
        if (GetSafeArrayDim(a) == 1)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Each successful lock must be matched by UnlockSafeArray; a locked array can't be destroyed.
    /// </summary>
    internal static unsafe int LockSafeArray(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayLock(*(tagSAFEARRAY**) a);
    }

    internal static unsafe int GetSafeArrayPtrOfIndex(CSafeArray* a, int* rgIndices, void** pvData)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayPtrOfIndex(*(tagSAFEARRAY**) a, rgIndices, pvData);
    }

    internal static unsafe int PutSafeArrayElement(CSafeArray* a, int* rgIndices, void* pv)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayPutElement(*(tagSAFEARRAY**) a, rgIndices, pv);
    }

    internal static unsafe int RedimSafeArray(CSafeArray* a, tagSAFEARRAYBOUND* saboundNew)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayRedim(*(tagSAFEARRAY**) a, saboundNew);
    }

    internal static unsafe int UnaccessSafeArrayData(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayUnaccessData(*(tagSAFEARRAY**) a);
    }

    internal static unsafe int UnlockSafeArray(CSafeArray* a)
    {
        if (*(int*) a == 0)
        {
            AfxThrowInvalidArgException();
        }
        return SafeArrayUnlock(*(tagSAFEARRAY**) a);
    }

    /// <summary>
    /// Returns 1 whenever a pointer is held, whether or not the wrapper owns it.
    /// </summary>
    internal static unsafe int IsSafeArrayAttached(CSafeArray* a)
    {
        int num;
        if (*(int*) a != 0)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Gets a writable buffer of at least 260 characters, appends More with PathAppendW, then
    /// releases the buffer with -1 so the length is recomputed from the terminator. The release has
    /// to come before the path is read again. Returns PathAppendW's BOOL.
    /// </summary>
    internal static unsafe int AppendPath(NativeMovable* Path, char* More)
    {
        int num;
        num = PathAppendW(GetWritableNameBuffer((NameBuffer*) Path, 260), More);
        ReleaseNameBuffer((NameBuffer*) Path, -1);
        return num;
    }

    /// <summary>
    /// Same buffer pattern; PathRemoveFileSpecW cuts off the trailing file-name component in place.
    /// </summary>
    internal static unsafe int RemovePathFileSpec(NativeMovable* Path)
    {
        int num;
        num = PathRemoveFileSpecW(GetWritableNameBuffer((NameBuffer*) Path, 260));
        ReleaseNameBuffer((NameBuffer*) Path, -1);
        return num;
    }

    /// <summary>
    /// Same buffer pattern; only the file-name part of the path is kept.
    /// </summary>
    internal static unsafe void StripPath(NativeMovable* Path)
    {
        PathStripPathW(GetWritableNameBuffer((NameBuffer*) Path, 260));
        ReleaseNameBuffer((NameBuffer*) Path, -1);
    }
}
