/*
 * Unsafe helpers read and write native topic, map, parameter and write-algorithm objects through
 * fixed byte offsets. Topic setters reject zero or out-of-range input, clamp the request into
 * minimum and maximum fields stored on the topic, and then store it. An item map over a hash map
 * base keeps its entry count at offset 12, and the start-position, free-list and emptiness helpers
 * all use that count. Item pointer arrays are written to or read from an archive as raw 4-byte
 * values in bounded chunks. Topic parameters get fixed defaults or are copied field by field. Thin
 * native copy and move wrapper structs and a public bit-flag access-rights struct follow.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

unsafe internal partial class Module1
{
    /// <summary>
    /// Does nothing when GetTopicFlag on the embedded topic at +32 is zero. When the byte at 581 is
    /// set, it builds an interval b as the larger of the uint at 556 times the double at 496,
    /// truncated to uint, and the floor at 488. For example, 1000 × 5.0 gives 5000, and with a
    /// floor of 50000 b is 50000. qfb runs only once that interval has passed since the tick stored
    /// at 592.
    /// </summary>
    internal static void PollTopic(CEDATopic* a)
    {
        uint b;
        uint num2;
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        // This early return also skips the lnx call at the end.
        if (!GetTopicFlag((COCKTopic*)((byte*)a + 32)))
        {
            return;
        }
        if (*(sbyte*)((byte*)a + 581) != 0)
        {
            long longTickCount;
            longTickCount = GetLongTickCount();
            // The product is truncated toward zero when converted to uint, so 333 × 1.5 gives 499,
            // not 499.5.
            uint num3 = (uint)(*(uint*)((byte*)a + 556) * *(double*)((byte*)a + 496));
            if (num3 > *(uint*)((byte*)a + 488))
            {
                num2 = num3;
            }
            else
            {
                num2 = *(uint*)((byte*)a + 488);
            }
            b = num2;
            if ((IsLongIntervalOver(*(long*)((byte*)a + 592), b, longTickCount) != 0))
            {
                // The tick is stored after qfb, so the next interval is measured from this poll
                // and not from when the previous interval would have ended.
                qfb(a, b);
                *(long*)((byte*)a + 592) = longTickCount;
            }
        }
        // Runs on every poll that passes the flag check, whether or not the interval elapsed.
        lnx((CFlushable*)((byte*)a + 224));
    }

    /// <summary>
    /// Rejects zero, then clamps into [uint at 520, uint at 524]; with bounds 50 and 1800000, a
    /// request of 10 becomes 50 and one of 2000000 becomes 1800000. Unlike SetManualUpdateRate,
    /// there is no early return when the value is unchanged.
    /// </summary>
    internal static void SetAutomaticUpdateRate(CEDATopic* a, uint AutomaticUpdateRate)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        // The nested conditionals reduce to a plain zero test.
        if (((sbyte)(AutomaticUpdateRate != 0u ? 1 : 0) != 0 ? 1 : 0) == 0)
        {
            AfxThrowInvalidArgException();
        }
        if (AutomaticUpdateRate < *(uint*)((byte*)a + 520))
        {
            AutomaticUpdateRate = *(uint*)((byte*)a + 520);
        }
        else if (*(uint*)((byte*)a + 524) < AutomaticUpdateRate)
        {
            AutomaticUpdateRate = *(uint*)((byte*)a + 524);
        }
        // These checks can fail only when the minimum exceeds the maximum: with bounds 100 and 80,
        // any request clamps to one bound and then violates the other.
        if (*(uint*)((byte*)a + 520) > AutomaticUpdateRate)
        {
            AfxThrowInvalidArgException();
        }
        if (AutomaticUpdateRate > *(uint*)((byte*)a + 524))
        {
            AfxThrowInvalidArgException();
        }
        SetAutomaticRateField(a, AutomaticUpdateRate);
    }

    /// <summary>
    /// A zero OldValue throws; any nonzero value leads to ApplyMinimumRate, and the value itself is
    /// not stored here.
    /// </summary>
    internal static void SetAutoSyncFlag(CEDATopic* a, uint OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (((sbyte)(OldValue == 0u ? 0 : 1) == 0 ? 0 : 1) == 0)
        {
            AfxThrowInvalidArgException();
        }
        ApplyMinimumRate(a);
    }

    /// <summary>
    /// Accepts 0 to 100 inclusive; a NaN makes both comparisons false and so is not rejected.
    /// </summary>
    internal static void SetDeadbandPercent(CEDATopic* a, float OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0.0 > (double)OldValue || (double)OldValue > 100.0)
        {
            AfxThrowInvalidArgException();
        }
        qft(a);
    }

    /// <summary>
    /// Same shape as SetAutomaticUpdateRate but with bounds at 528 and 532.
    /// </summary>
    internal static void SetManualUpdateRate(CEDATopic* a, uint ManualUpdateRate)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (((sbyte)(ManualUpdateRate != 0u ? 1 : 0) != 0 ? 1 : 0) == 0)
        {
            AfxThrowInvalidArgException();
        }
        // A request equal to the current manual rate at offset 560 returns before clamping, so SetManualRateField
        // is not called again for an unchanged value.
        if (ManualUpdateRate == *(uint*)((byte*)a + 560))
        {
            return;
        }
        // The equality test above uses the raw request, so a request that clamps to the current
        // value still reaches SetManualRateField.
        if (ManualUpdateRate < *(uint*)((byte*)a + 528))
        {
            ManualUpdateRate = *(uint*)((byte*)a + 528);
        }
        else if (*(uint*)((byte*)a + 532) < ManualUpdateRate)
        {
            ManualUpdateRate = *(uint*)((byte*)a + 532);
        }
        if (*(uint*)((byte*)a + 528) > ManualUpdateRate)
        {
            AfxThrowInvalidArgException();
        }
        if (ManualUpdateRate > *(uint*)((byte*)a + 532))
        {
            AfxThrowInvalidArgException();
        }
        SetManualRateField(a, ManualUpdateRate);
    }

    /// <summary>
    /// No zero test here, since 0 is a valid percentage. The request returns early when equal to
    /// the float at 568, and is otherwise clamped into [float at 544, float at 548].
    /// </summary>
    internal static void SetManualPercentDeadband(CEDATopic* a, float ManualPercentDeadband)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (ManualPercentDeadband == *(float*)((byte*)a + 568))
        {
            return;
        }
        // A NaN request fails every comparison, so it passes clamping and both checks unchanged.
        if (ManualPercentDeadband < *(float*)((byte*)a + 544))
        {
            ManualPercentDeadband = *(float*)((byte*)a + 544);
        }
        else if (*(float*)((byte*)a + 548) < (double)ManualPercentDeadband)
        {
            ManualPercentDeadband = *(float*)((byte*)a + 548);
        }
        if (*(float*)((byte*)a + 544) > (double)ManualPercentDeadband)
        {
            AfxThrowInvalidArgException();
        }
        if ((double)ManualPercentDeadband > *(float*)((byte*)a + 548))
        {
            AfxThrowInvalidArgException();
        }
        SetManualDeadbandField(a, ManualPercentDeadband);
    }

    /// <summary>
    /// Same validation and effect as SetAutoSyncFlag.
    /// </summary>
    internal static void SetManualAutoFlag(CEDATopic* a, uint OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (((sbyte)(OldValue == 0u ? 0 : 1) == 0 ? 0 : 1) == 0)
        {
            AfxThrowInvalidArgException();
        }
        ApplyMinimumRate(a);
    }

    /// <summary>
    /// Same validation and effect as SetDeadbandPercent.
    /// </summary>
    internal static void SetDeadbandPercentRange(CEDATopic* a, float OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0.0 > (double)OldValue || (double)OldValue > 100.0)
        {
            AfxThrowInvalidArgException();
        }
        qft(a);
    }

    /// <summary>
    /// Passes the smaller of the uints at 556 and 560 to owk on the parameters part at +256; for
    /// example, 1000 and 250 give 250. On a tie the value at 560 is taken, which is the same
    /// number.
    /// </summary>
    internal static void ApplyMinimumRate(CEDATopic* a)
    {
        uint num;
        uint num2;
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(uint*)((byte*)a + 556) < *(uint*)((byte*)a + 560))
        {
            num2 = *(uint*)((byte*)a + 556);
        }
        else
        {
            num2 = *(uint*)((byte*)a + 560);
        }
        num = num2;
        owk((COCKTopicParameters*)((byte*)a + 256), num);
    }

    /// <summary>
    /// Reads the stored automatic rate and hands it to qeq unchanged, with no clamping.
    /// </summary>
    internal static void RefreshAutomaticRate(CEDATopic* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        qeq(a, GetAutomaticRateField(a));
    }

    /// <summary>
    /// Reads the stored manual rate and hands it to qep unchanged, with no clamping.
    /// </summary>
    internal static void RefreshManualRate(CEDATopic* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        qep(a, GetManualRateField(a));
    }

    /// <summary>
    /// OldValue is only range-checked; the value actually applied is the float at 576. That value
    /// then goes through the equality early return and clamping in SetManualPercentDeadband.
    /// </summary>
    internal static void ReapplyManualDeadband(CEDATopic* a, float OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0.0 > (double)OldValue || (double)OldValue > 100.0)
        {
            AfxThrowInvalidArgException();
        }
        SetManualPercentDeadband(a, *(float*)((byte*)a + 576));
    }

    /// <summary>
    /// OldValue is only tested for zero; the uint at 572 is what goes through SetManualUpdateRate,
    /// which throws if that stored value is zero.
    /// </summary>
    internal static void ReapplyManualRate(CEDATopic* a, uint OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (((sbyte)(OldValue == 0u ? 0 : 1) == 0 ? 0 : 1) == 0)
        {
            AfxThrowInvalidArgException();
        }
        SetManualUpdateRate(a, *(uint*)((byte*)a + 572));
    }

    /// <summary>
    /// Only lowers the rate: with 1000 at 556, a request of 500 is stored, while 1000 or 1500 is
    /// ignored. There is no zero check, so 0 is stored whenever 556 holds anything above 0.
    /// </summary>
    internal static void SetRateIfBelowLimit(CEDATopic* a, uint AutomaticUpdateRate)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (AutomaticUpdateRate >= *(uint*)((byte*)a + 556))
        {
            return;
        }
        SetAutomaticRateField(a, AutomaticUpdateRate);
    }

    /// <summary>
    /// The byte at 580 picks the target. When it is set, the id at 552 must be nonzero and
    /// NotifyTopicReferenced is called. Otherwise the id at 300 must be nonzero and
    /// ReturnTopicToClient is called. Both calls get the embedded topic at +32.
    /// </summary>
    internal static void RequestTopicUpdate(CEDATopic* a, [MarshalAs(UnmanagedType.U1)] bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(sbyte*)((byte*)a + 580) != 0)
        {
            if (0u == *(uint*)((byte*)a + 552))
            {
                AfxThrowInvalidArgException();
            }
            NotifyTopicReferenced(*(int*)((byte*)a + 552), (COCKTopic*)((byte*)a + 32));
        }
        else
        {
            if (0u == *(uint*)((byte*)a + 300))
            {
                AfxThrowInvalidArgException();
            }
            ReturnTopicToClient(*(int*)((byte*)a + 300), (COCKTopic*)((byte*)a + 32));
        }
    }

    /// <summary>
    /// Goes through InsertItem, which stores the pointer as both key and value, so the map behaves
    /// as a set of item pointers.
    /// </summary>
    internal static void SetItemValue(ItemMap* a, CEDAAbstractItem* rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        InsertItem(a, rValue);
    }

    /// <summary>
    /// Returns 1 for an empty map and 0 otherwise, based on the count at offset 12.
    /// </summary>
    internal static int IsItemMapEmpty(ItemMap* a)
    {
        byte b2;
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (GetCount((HashMapBase*)a) == 0)
        {
            b2 = 1;
        }
        else
        {
            b2 = 0;
        }
        return b2;
    }

    /// <summary>
    /// Returns silently when the item is in the map and throws when it is not.
    /// </summary>
    internal static void EnsureItemPresent(ItemMap* a, CEDAAbstractItem* rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (ContainsItem(a, rValue) == 0)
        {
            if (0u == 0u)
            {
                AfxThrowInvalidArgException();
            }
        }
    }

    internal static void InsertItem(ItemMap* a, CEDAAbstractItem* rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        // Inserting an item that is already present overwrites its slot with the same pointer, so
        // the map holds no duplicates.
        SetMapValue((HashMapBase*)a, rValue, rValue);
    }

    internal static int ContainsItem(ItemMap* a, CEDAAbstractItem* rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return ContainsAbstractItem((HashMapBase*)a, rValue);
    }

    /// <summary>
    /// Offset 12 holds the entry count that FreeAssoc decrements and GetStartPosition tests.
    /// </summary>
    internal static int GetCount(HashMapBase* a)
    {
        return *(int*)((byte*)a + 12);
    }

    internal static int GetCountValue(HashMapBase* a)
    {
        return *(int*)((byte*)a + 12);
    }

    /// <summary>
    /// The value is written through the slot returned by GetAbstractItemSlot as a 32-bit int, so this code assumes
    /// 4-byte pointers.
    /// </summary>
    internal static void SetMapValue(HashMapBase* a, CEDAAbstractItem* key, CEDAAbstractItem* newValue)
    {
        *(int*)GetAbstractItemSlot(a, key) = (int)newValue;
    }

    /// <summary>
    /// An empty map yields null; a non-empty one yields the pointer value -1. Callers can only tell
    /// these two cases apart; the result points at no particular entry.
    /// </summary>
    internal static __POSITION* GetStartPosition(HashMapBase* a)
    {
        __POSITION* i;
        if (*(int*)((byte*)a + 12) == 0)
        {
            i = null;
        }
        else
        {
            i = (__POSITION*)(-1);
        }
        return i;
    }

    /// <summary>
    /// Pushes the freed association onto the free list headed at +16: its link at +8 takes the old
    /// head before the head is replaced, so the rest of the list stays reachable. The count is then
    /// decremented.
    /// </summary>
    internal static void FreeAssoc(HashMapBase* a, HashMapBase.CAssoc* b)
    {
        *(int*)((byte*)b + 8) = *(int*)((byte*)a + 16);
        *(int*)((byte*)a + 16) = (int)b;
        *(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) - 1;
        // When the last entry is freed, RemoveAllAbstractItems is called on the map.
        if (*(int*)((byte*)a + 12) == 0)
        {
            RemoveAllAbstractItems(a);
        }
    }

    /// <summary>
    /// Compares the two pointers as 32-bit values and returns 1 when they refer to the same item.
    /// It does not compare item contents.
    /// </summary>
    internal static int CompareElements(CEDAAbstractItem** pElement1, CEDAAbstractItem** pElement2)
    {
        byte b2;
        if (pElement1 == null || pElement2 == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(int*)pElement1 == *(int*)pElement2)
        {
            b2 = 1;
        }
        else
        {
            b2 = 0;
        }
        return b2;
    }

    /// <summary>
    /// Copies the pointer values themselves, 4 bytes each, to or from the archive, not the items
    /// they point to. Work is split into chunks of at most 536870911 elements, whose byte size of
    /// 2147483644 still fits a signed int. For example, nCount 3 gives one 12-byte chunk.
    /// </summary>
    internal static void SerializeElements(CArchive* ar, CEDAAbstractItem** pElements, int nCount)
    {
        uint num;
        uint num2;
        uint num3;
        // A null array is allowed only when nCount is 0; in that case both loops run zero times.
        if (nCount == 0 || pElements != null)
        {
            ;
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        uint b;
        // A nonzero IsArchiveStoring result selects the write path; otherwise the same chunking
        // reads into the array with ReadBytesExact.
        if (IsArchiveStoring(ar) != 0)
        {
            num2 = (uint)nCount;
            CEDAAbstractItem** ptr = pElements;
            while (num2 > 0u)
            {
                uint num4;
                if (num2 < 536870911u)
                {
                    num4 = num2;
                }
                else
                {
                    num4 = 536870911u;
                }
                b = num4;
                WriteToArchive(ar, ptr, b * 4u);
                num2 -= b;
                ptr = (CEDAAbstractItem**)((byte*)ptr + (int)(b * 4u));
            }
            return;
        }
        else
        {
            num = (uint)nCount;
            CEDAAbstractItem** ptr2 = pElements;
            while (num > 0u)
            {
                uint num5;
                if (num < 536870911u)
                {
                    num5 = num;
                }
                else
                {
                    num5 = 536870911u;
                }
                num3 = num5;
                ReadBytesExact(ar, ptr2, num3 * 4u);
                num -= num3;
                ptr2 = (CEDAAbstractItem**)((byte*)ptr2 + (int)(num3 * 4u));
            }
            return;
        }
    }

    /// <summary>
    /// Any existing bucket array at +4 is freed and the field zeroed first, so a failed allocation
    /// leaves null there rather than a freed pointer.
    /// </summary>
    internal static void InitHashTable(HashMapBase* a, uint hashSize, int bAllocNow)
    {
        if (*(int*)((byte*)a + 4) != 0)
        {
            FreeBlock((void*)(*(int*)((byte*)a + 4)));
            *(int*)((byte*)a + 4) = 0;
        }
        if (bAllocNow != 0)
        {
            uint num = hashSize;
            uint num2;
            // The byte size is hashSize × 4, saturated to uint.MaxValue above 1073741823 instead
            // of wrapping around; for example, 17 buckets need 68 bytes.
            if (num <= 1073741823u)
            {
                num2 = num * 4u;
            }
            else
            {
                num2 = uint.MaxValue;
            }
            HashMapBase.CAssoc** ptr = (HashMapBase.CAssoc**)AllocateHashBuckets(num2);
            *(int*)((byte*)a + 4) = (int)ptr;
            if (*(int*)((byte*)a + 4) == 0)
            {
                AfxThrowInvalidArgException();
            }
            // New buckets start as null chains.
            memset((void*)(*(int*)((byte*)a + 4)), 0, hashSize * 4u);
        }
        *(int*)((byte*)a + 8) = (int)hashSize;
    }

    /// <summary>
    /// The key goes into the first 4 bytes of the association through SetPairKey, and the same
    /// association pointer is returned.
    /// </summary>
    internal static HashMapBase.CAssoc* SetAssocKey(HashMapBase.CAssoc* a, CEDAAbstractItem* key)
    {
        SetPairKey((HashMapBase.CPair*)a, key);
        return a;
    }

    internal static HashMapBase.CPair* SetPairKey(HashMapBase.CPair* a, CEDAAbstractItem* keyval)
    {
        *(int*)a = (int)keyval;
        return a;
    }

    /// <summary>
    /// Scans the UTF-16 string with CharNextW and remembers the position just after the last '\\',
    /// '/' or ':'. The result is that position's index, where the file name starts. For example,
    /// "C:\dir\a.txt" gives 7. A null pointer or a path with no separator gives 0.
    /// </summary>
    internal static uint GetFileNameLength(char* lpszPathName)
    {
        char* ptr;
        char* ptr2;
        char* ptr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0u;
        }
        else
        {
            ptr2 = lpszPathName;
            ptr = lpszPathName;
            while (*(short*)ptr != 0)
            {
                ptr3 = CharNextW(ptr);
                if (*(short*)ptr == 92 || *(short*)ptr == 47 || *(short*)ptr == 58)
                {
                    ptr2 = ptr3;
                }
                ptr = ptr3;
            }
            // The byte difference is halved to turn it into a count of UTF-16 units.
            num = (uint)((int)((byte*)ptr2 - (byte*)lpszPathName) >> 1);
        }
        return num;
    }

    /// <summary>
    /// Same scan and result as GetFileNameLength.
    /// </summary>
    internal static uint GetBaseNameLength(char* lpszPathName)
    {
        char* ptr;
        char* ptr2;
        char* ptr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0u;
        }
        else
        {
            ptr2 = lpszPathName;
            ptr = lpszPathName;
            while (*(short*)ptr != 0)
            {
                ptr3 = CharNextW(ptr);
                if (*(short*)ptr == 92 || *(short*)ptr == 47 || *(short*)ptr == 58)
                {
                    ptr2 = ptr3;
                }
                ptr = ptr3;
            }
            num = (uint)((int)((byte*)ptr2 - (byte*)lpszPathName) >> 1);
        }
        return num;
    }

    /// <summary>
    /// InitializeDefaults writes 20 at this offset, relative to its adjusted base.
    /// </summary>
    internal static uint GetFastestManualUpdateRate(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((byte*)a + 48);
    }

    /// <summary>
    /// InitializeDefaults writes 86400000 at this offset, relative to its adjusted base.
    /// </summary>
    internal static uint GetSlowestManualUpdateRate(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((byte*)a + 52);
    }

    /// <summary>
    /// Offsets 56 to 68 hold two min/max pairs, each defaulted to 0 and 100.
    /// </summary>
    internal static float GetPercentMin(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(float*)((byte*)a + 56);
    }

    internal static float GetPercentMax(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(float*)((byte*)a + 60);
    }

    internal static float GetAltPercentMin(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(float*)((byte*)a + 64);
    }

    internal static float GetAltPercentMax(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(float*)((byte*)a + 68);
    }

    /// <summary>
    /// Runs the part destructors in a fixed order: the part at +72, then the resettable base at
    /// +88, then the object base at +72.
    /// </summary>
    internal static void DestructTopicParameters(CEDATopicParameters* a)
    {
        DestructEdaTopicParametersPart((CEDATopicParameters*)((byte*)a + 72));
        DestructResetableBase((CResetable*)((byte*)a + 88));
        DestructObjectBase((CObject*)((byte*)a + 72));
    }

    /// <summary>
    /// The pointer is moved back 80 bytes before each write, so the fields land at offsets 8 to 68
    /// of the object starting 80 bytes earlier. These are the same offsets CopyTopicParameters
    /// fills relative to its own pointer. Automatic rates default to 50 and 1800000, manual rates
    /// to 20 and 86400000.
    /// </summary>
    internal static void InitializeDefaults(CEDATopicParameters* a)
    {
        *(uint*)((byte*)a - 80 + 8) = 50000u;
        *(double*)((byte*)a - 80 + 16) = 5.0;
        *(double*)((byte*)a - 80 + 24) = 2.0;
        *(double*)((byte*)a - 80 + 32) = 1.0;
        *(uint*)((byte*)a - 80 + 40) = 50u;
        *(uint*)((byte*)a - 80 + 44) = 1800000u;
        *(uint*)((byte*)a - 80 + 48) = 20u;
        *(uint*)((byte*)a - 80 + 52) = 86400000u;
        *(float*)((byte*)a - 80 + 56) = 0.0f;
        *(float*)((byte*)a - 80 + 60) = 100.0f;
        *(float*)((byte*)a - 80 + 64) = 0.0f;
        *(float*)((byte*)a - 80 + 68) = 100.0f;
    }

    /// <summary>
    /// Copies all twelve fields through rhs's getters. Returns the destination so assignments can
    /// be chained.
    /// </summary>
    internal static CEDATopicParameters* CopyTopicParameters(CEDATopicParameters* a, CEDATopicParameters* rhs)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(uint*)((byte*)a + 8) = CEDATopicParameters_GetAbandonIntervalMinimum(rhs);
        *(double*)((byte*)a + 16) = CEDATopicParameters_GetAbandonRateMultiplier(rhs);
        *(double*)((byte*)a + 24) = CEDATopicParameters_GetSpeedupWeight(rhs);
        *(double*)((byte*)a + 32) = GetSlowDownWeight(rhs);
        *(uint*)((byte*)a + 40) = GetFastestAutomaticUpdateRate(rhs);
        *(uint*)((byte*)a + 44) = GetSlowestAutomaticUpdateRate(rhs);
        *(uint*)((byte*)a + 48) = GetFastestManualUpdateRate(rhs);
        *(uint*)((byte*)a + 52) = GetSlowestManualUpdateRate(rhs);
        *(float*)((byte*)a + 56) = GetPercentMin(rhs);
        *(float*)((byte*)a + 60) = GetPercentMax(rhs);
        *(float*)((byte*)a + 64) = GetAltPercentMin(rhs);
        *(float*)((byte*)a + 68) = GetAltPercentMax(rhs);
        return a;
    }

    /// <summary>
    /// Same scan and result as GetFileNameLength.
    /// </summary>
    internal static uint GetFileNameOffset4(char* lpszPathName)
    {
        char* ptr;
        char* ptr2;
        char* ptr3;
        uint num;
        if (lpszPathName == null)
        {
            num = 0u;
        }
        else
        {
            ptr2 = lpszPathName;
            ptr = lpszPathName;
            while (*(short*)ptr != 0)
            {
                ptr3 = CharNextW(ptr);
                if (*(short*)ptr == 92 || *(short*)ptr == 47 || *(short*)ptr == 58)
                {
                    ptr2 = ptr3;
                }
                ptr = ptr3;
            }
            num = (uint)((int)((byte*)ptr2 - (byte*)lpszPathName) >> 1);
        }
        return num;
    }

    /// <summary>
    /// Destroys the part at +144 before its object base at the same offset.
    /// </summary>
    internal static void DestructWriteAlgorithm(CEDAWriteItemAlgorithm* a)
    {
        DestructEdaWriteItemAlgorithmPart((CEDAWriteItemAlgorithm*)((byte*)a + 144));
        DestructObjectBase((CObject*)((byte*)a + 144));
    }

    /// <summary>
    /// After pee runs, the completion reference at +132 is swapped for null.
    /// </summary>
    internal static void ResetWriteAlgorithm(CEDAWriteItemAlgorithm* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        pee((CSynchronizedAlgorithm*)a);
        ExchangeCompletionRef((CompletionHolder*)((byte*)a + 132), null);
    }

    /// <summary>
    /// A value of 3 at offset 60 counts as complete without calling pxq; any other value defers to
    /// pxq's result.
    /// </summary>
    internal static uint IsWriteComplete(CEDAWriteItemAlgorithm* a)
    {
        uint i;
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(uint*)((byte*)a + 60) == 3u)
        {
            i = 1u;
            return i;
        }
        i = pxq((CEDAItemAlgorithmBase*)a);
        return i;
    }

    /// <summary>
    /// The pointer at 44 must be set; the rate is read from the settings object 32 bytes past that
    /// address.
    /// </summary>
    internal static uint GetAutomaticWriteRate(CEDAWriteItemAlgorithm* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0u == *(uint*)((byte*)a + 44))
        {
            AfxThrowInvalidArgException();
        }
        return CEDAModeSettings_GetAutomaticWriteRate(*(int*)((byte*)a + 44) + 32);
    }

    /// <summary>
    /// Needs the same nonzero pointer at 44 and reads through the same +32 part as
    /// GetAutomaticWriteRate.
    /// </summary>
    internal static float GetWriteProgress(CEDAWriteItemAlgorithm* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0u == *(uint*)((byte*)a + 44))
        {
            AfxThrowInvalidArgException();
        }
        return pyt(*(int*)((byte*)a + 44) + 32);
    }

    /// <summary>
    /// Needs the same nonzero pointer at 44 and reads through the same +32 part as
    /// GetAutomaticWriteRate.
    /// </summary>
    internal static uint GetWriteTimeout(CEDAWriteItemAlgorithm* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (0u == *(uint*)((byte*)a + 44))
        {
            AfxThrowInvalidArgException();
        }
        return CEDAModeSettings_GetTopicWriteHold(*(int*)((byte*)a + 44) + 32);
    }
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeCopyable
{
    [SpecialName]
    public unsafe static void CopyAssign(NativeCopyable* a, NativeCopyable* b)
    {
        Module1.jol(a, b);
    }
}

/// <summary>
/// Four bytes in size; copying goes through InitNativeString and destruction through
/// FreeNativeString.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeMovable
{
    [SpecialName]
    public unsafe static void CopyAssign(NativeMovable* a, NativeMovable* b)
    {
        Module1.InitNativeString(a, b);
    }

    [SpecialName]
    public unsafe static void Destruct(NativeMovable* a)
    {
        Module1.FreeNativeString(a);
    }
}

[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
internal struct NativeRelocatable
{
    [SpecialName]
    public unsafe static void MoveAssign(NativeRelocatable* a, NativeRelocatable* b)
    {
        Module1.qjj(a, b);
    }
}

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Packs read and write permission as bits in one int: Readable is 1, Writable is 2, and Both
    /// is their union, 3. Equality, hashing and the int conversions all use that raw int.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct DAAccessRights
    {
        public const int None = 0;
        public const int Readable = 1;
        public const int Writable = 2;
        public const int Both = 3;

        private int AccessRightsValue;

        /// <summary>
        /// Starts from None so that each setter only adds its own bit; for example, (true, true)
        /// gives 3.
        /// </summary>
        public DAAccessRights([MarshalAs(UnmanagedType.U1)] bool allowRead, [MarshalAs(UnmanagedType.U1)] bool allowWrite)
        {
            AccessRightsValue = None;
            AllowRead = allowRead;
            AllowWrite = allowWrite;
        }

        /// <summary>
        /// Stores any int unchecked; values outside 0 to 3 survive round trips but print as
        /// "invalid".
        /// </summary>
        public DAAccessRights(int value)
        {
            AccessRightsValue = value;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(DAAccessRights ar1, DAAccessRights ar2)
        {
            return (ar1.AccessRightsValue == ar2.AccessRightsValue);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(DAAccessRights ar1, DAAccessRights ar2)
        {
            return !(ar1 == ar2);
        }

        public static implicit operator int(DAAccessRights ar)
        {
            return DAAccessRights.ToLong(ar);
        }

        public static implicit operator DAAccessRights(int value)
        {
            return DAAccessRights.FromLong(value);
        }

        public static DAAccessRights FromLong(int value)
        {
            return new DAAccessRights(value);
        }

        public static int ToLong(DAAccessRights ar)
        {
            return ar.AccessRightsValue;
        }

        public bool AllowRead
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (AccessRightsValue & Readable) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Changes only its own bit and keeps the others; for example, clearing AllowRead
                // on 3 leaves 2.
                if (value)
                    AccessRightsValue |= Readable;
                else
                    AccessRightsValue &= ~Readable;
            }
        }

        public bool AllowWrite
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (AccessRightsValue & Writable) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Changes only its own bit and keeps the others; for example, clearing AllowWrite
                // on 3 leaves 1.
                if (value)
                    AccessRightsValue |= Writable;
                else
                    AccessRightsValue &= ~Writable;
            }
        }

        public override int GetHashCode()
        {
            int num = AccessRightsValue;
            return num.GetHashCode();
        }

        public override string ToString()
        {
            string name = null;
            switch (AccessRightsValue)
            {
                case None:
                    name = "None";
                    break;
                case Readable:
                    name = "Readable";
                    break;
                case Writable:
                    name = "Writeable";
                    break;
                case Both:
                    name = "Both";
                    break;
                default:
                    name = "invalid";
                    break;
            }
            // The name comes first, then the number: 3 prints as "Both (3)" and 5 as "invalid
            // (5)".
            return string.Format(CultureInfo.CurrentCulture, "{1} ({0})", AccessRightsValue, name);
        }

        /// <summary>
        /// A null argument throws ArgumentNullException. The cast is an unboxing, so a boxed int or
        /// any other type throws InvalidCastException; only a boxed DAAccessRights succeeds.
        /// </summary>
        public DAAccessRights(ValueType ar)
        {
            if (object.Equals(ar, null))
            {
                throw new ArgumentNullException("ar");
            }
            AccessRightsValue = (int)((DAAccessRights)ar);
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DAConsumerParameters
    {
        /// <summary>
        /// The constructor is internal, so only this assembly can create instances.
        /// </summary>
        internal DAConsumerParameters()
        {
        }
    }
}
