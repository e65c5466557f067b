/*
 * Provides accessors and helpers for machines, machine clients, parameters, algorithm sequencers
 * and COM objects, mostly reading and writing fields at fixed byte offsets from raw pointers. The
 * machine state int at offset 52 drives the idle, busy, stopped and paused flags, and
 * OnMachineStateChanged recomputes all four together before passing the state on. Clients live in
 * a pointer-keyed hash table where each pointer is both key and value. A singly linked node list
 * holds a sequencer's algorithms and is walked with a First/Next position pair. The file also
 * holds a wildcard matcher, path title index helpers and stream-based COM interface marshalling,
 * and most entry points throw AfxThrowInvalidArgException on a null object pointer.
 */
using System;
using ATL;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns true when the client map at offset 20 has a count of zero, because IsEmpty yields 1
    /// in that case and the result is tested against 0.
    /// </summary>
    internal static bool HasClientAttached(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return IsEmpty((ClientMap*)((byte*)machine + 20)) != 0;
    }

    internal static int GetClassIdFromProgId(CMachine* machine, char* ProgID, _GUID* clsid)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return -2147467263;
    }

    /// <summary>
    /// Recomputes the four derived flags from the state int at offset 52, then passes that same
    /// current state to miz once the flag setters have run.
    /// </summary>
    internal static void OnMachineStateChanged(CMachine* machine, tagMACHINESTATE OldValue)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // For state 3, busy and stopped become true while idle and paused become false; for state
        // 1 only idle is true.
        UpdateIdleFlag(machine);
        UpdateBusyFlag(machine);
        UpdateStoppedFlag(machine);
        UpdatePausedFlag(machine);
        miz(machine, (tagMACHINESTATE)(*(int*)((byte*)machine + 52)));
    }

    internal static void UpdateIdleFlag(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // Idle holds only for state value 1.
        SetMachineIdleFlag(machine, *(int*)((byte*)machine + 52) == 1);
    }

    internal static void UpdateBusyFlag(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // The double negation reduces to a plain test: busy is true when the state is 2, 3 or 4,
        // and false for any other value such as 0 or 1.
        SetMachineBusyFlag(machine, !(*(int*)((byte*)machine + 52) != 2 && *(int*)((byte*)machine + 52) != 3 && *(int*)((byte*)machine + 52) != 4));
    }

    internal static void UpdateStoppedFlag(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // Stopped is state 3 alone, which the busy test also covers, so a stopped machine reports
        // both flags.
        SetMachineStoppedFlag(machine, *(int*)((byte*)machine + 52) == 3);
    }

    internal static void UpdatePausedFlag(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // Paused is state 4, which likewise also sets busy.
        SetMachinePausedFlag(machine, *(int*)((byte*)machine + 52) == 4);
    }

    internal static void NotifyDirtyFlag(CMachine* machine, bool OldValue)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyReadyFlag(CMachine* machine, bool OldValue)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyVisibleFlag(CMachine* machine, bool OldValue)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyConsumerStateChanged(CMachine* machine, tagCONSUMERSTATE OldValue)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static int GetPendingCount(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return 0;
    }

    internal static void ResetPending(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static tagCONSUMERSTATE GetConsumerState(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // Consumer state is the int at offset 48, just before the machine state at 52 that
        // GetMachineState and the flag updaters share.
        return (tagCONSUMERSTATE)(*(int*)((byte*)machine + 48));
    }

    internal static tagMACHINESTATE GetMachineState(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return (tagMACHINESTATE)(*(int*)((byte*)machine + 52));
    }

    internal static bool IsShutdownRequested(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // The single-byte flags at offsets 56 to 59 are read as booleans, and any non-zero byte
        // counts as set; 56, 57 and 58 back IsInitialized, IsReady and IsPaused.
        return *((byte*)machine + 59) != 0;
    }

    internal static bool IsInitialized(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return *((byte*)machine + 56) != 0;
    }

    internal static bool IsPaused(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return *((byte*)machine + 58) != 0;
    }

    internal static bool IsReady(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        return *((byte*)machine + 57) != 0;
    }

    internal static int GetResultCode(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        // The result object is embedded in the machine at offset 108 and is read through
        // GetHResultValue rather than as a raw int.
        return GetHResultValue((CHResult*)((byte*)machine + 108));
    }

    /// <summary>
    /// Grants ownership at most once: it returns false whenever HasClientAttached is false, and
    /// otherwise only the caller that flips the int at offset 116 from 0 to 1 gets true.
    /// </summary>
    internal static bool TryAcquireOwnership(CMachine* machine)
    {
        if (machine == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result;
        if (!HasClientAttached(machine))
        {
            result = false;
        }
        else
        {
            // InterlockedExchange stores 1 and returns the prior value atomically, so when two
            // threads race, the first sees 0 and gets true, and the second sees 1 and gets false.
            result = InterlockedExchange((int*)((byte*)machine + 116), 1) == 0;
        }
        return result;
    }

    /// <summary>
    /// Calls the helpers in a fixed order: DestructMachineClientPart and ClearConsumer run before the named reference is
    /// released, and DestructObjectBase on the base part at offset 24 runs last.
    /// </summary>
    internal static void DisposeClient(CMachineClient* client)
    {
        DestructMachineClientPart((CMachineClient*)((byte*)client + 24));
        ClearConsumer((ClientTopicSet*)((byte*)client + 52));
        ReleaseNamedReference((CNamed*)((byte*)client + 40));
        DestructObjectBase((CObject*)((byte*)client + 24));
    }

    internal static void NotifyClientStateChanged(CMachineClient* client, tagMACHINESTATE OldValue)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// GetMachine and SetMachine share the pointer slot at offset 12, while GetClientState reads
    /// the int at offset 20.
    /// </summary>
    internal static CMachine* GetMachine(CMachineClient* client)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(CMachine**)((byte*)client + 12);
    }

    internal static tagMACHINESTATE GetClientState(CMachineClient* client)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
        return (tagMACHINESTATE)(*(int*)((byte*)client + 20));
    }

    internal static void SetMachine(CMachineClient* client, CMachine* pMachine)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
        *(CMachine**)((byte*)client + 12) = pMachine;
    }

    internal static void SetMachineName(CMachineClient* client, char* MachineName)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
        // The name goes into the string holder at offset 16; SetMachineIsolator uses the holder at
        // offset 8 of the same client.
        AssignNativeString((NativeMovable*)((byte*)client + 16), MachineName);
    }

    internal static void SetMachineIsolator(CMachineClient* client, char* MachineIsolator)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
        AssignNativeString((NativeMovable*)((byte*)client + 8), MachineIsolator);
    }

    /// <summary>
    /// Forwards to SetClientEntry, so the call writes the client pointer into the map under itself
    /// as key rather than only reading.
    /// </summary>
    internal static void LookupClient(ClientMap* map, CMachineClient** rValue)
    {
        if (map == null)
        {
            AfxThrowInvalidArgException();
        }
        SetClientEntry(map, rValue);
    }

    /// <summary>
    /// Returns 1 for a table whose count at offset 12 is zero and 0 otherwise; callers compare the
    /// int with 0 rather than treating it as a bool.
    /// </summary>
    internal static int IsEmpty(ClientMap* map)
    {
        if (map == null)
        {
            AfxThrowInvalidArgException();
        }
        int flag;
        if (GetCount((ClientHashTable*)map) == 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag;
    }

    internal static void RemoveClientOrThrow(ClientMap* map, CMachineClient** rValue)
    {
        if (map == null)
        {
            AfxThrowInvalidArgException();
        }
        // RemoveClient yields 0 when the pointer was not in the map, and that path ends in
        // AfxThrowInvalidArgException, so callers should only remove clients known to be present.
        if (RemoveClient(map, rValue) == 0)
        {
            int found = 0;
            if (found == 0)
            {
                AfxThrowInvalidArgException();
            }
        }
    }

    internal static void SetClientEntry(ClientMap* map, CMachineClient** rValue)
    {
        if (map == null)
        {
            AfxThrowInvalidArgException();
        }
        SetAssocValue((ClientHashTable*)map, rValue, rValue);
    }

    /// <summary>
    /// Removes the entry through RemoveAssoc and returns 1 only when it was there.
    /// </summary>
    internal static int RemoveClient(ClientMap* map, CMachineClient** rValue)
    {
        if (map == null)
        {
            AfxThrowInvalidArgException();
        }
        return RemoveAssoc((ClientHashTable*)map, rValue);
    }

    /// <summary>
    /// The entry count is the int at offset 12, the same field FreeAssoc decrements and
    /// GetStartPosition tests.
    /// </summary>
    internal static int GetCount(ClientHashTable* table)
    {
        return *(int*)((byte*)table + 12);
    }

    /// <summary>
    /// GetMachineClientSlot yields the value slot for the key; the client pointer is written into it, so the key and
    /// the value are the same pointer.
    /// </summary>
    internal static void SetAssocValue(ClientHashTable* table, CMachineClient** key, CMachineClient** newValue)
    {
        *(CMachineClient**)GetMachineClientSlot(table, key) = *newValue;
    }

    /// <summary>
    /// Walks one bucket chain and unlinks the first entry whose stored hash at offset 12 equals h
    /// and whose key compares equal; a null bucket array at offset 4 means an empty table and
    /// yields 0.
    /// </summary>
    internal static int RemoveAssoc(ClientHashTable* table, CMachineClient** key)
    {
        int r = 0;
        ClientHashTable.CAssoc** hashTable = *(ClientHashTable.CAssoc***)((byte*)table + 4);
        if (hashTable != null)
        {
            uint h;
            h = HashKey(key);
            uint hashTableSize = (uint)(*(int*)((byte*)table + 8));
            ClientHashTable.CAssoc** ppAssocPrev;
            // The bucket index is h modulo the size stored at offset 8; for h = 0x123 (291) and 17
            // buckets the index is 291 % 17 = 2.
            ppAssocPrev = &hashTable[h % hashTableSize];
            ClientHashTable.CAssoc* pAssoc;
            pAssoc = *ppAssocPrev;
            while (pAssoc != null)
            {
                // The cheap hash comparison runs first so CompareKeys is only reached for entries
                // that already share the hash.
                if (*(int*)((byte*)pAssoc + 12) == (int)h && CompareKeys((CMachineClient**)pAssoc, key) != 0)
                {
                    *ppAssocPrev = *(ClientHashTable.CAssoc**)((byte*)pAssoc + 8);
                    FreeAssoc(table, pAssoc);
                    r = 1;
                    break;
                }
                // ppAssocPrev now points at this entry's next field at offset 8, so a later match
                // is unlinked by one store whether it is the bucket head or deeper in the chain.
                ppAssocPrev = (ClientHashTable.CAssoc**)((byte*)pAssoc + 8);
                pAssoc = *ppAssocPrev;
            }
        }
        return r;
    }

    /// <summary>
    /// Returns null for an empty table and the non-null marker -1 otherwise, so a caller can tell
    /// from a null test alone whether there is anything to walk.
    /// </summary>
    internal static __POSITION* GetStartPosition(ClientHashTable* table)
    {
        int v;
        if (*(int*)((byte*)table + 12) == 0)
        {
            v = 0;
        }
        else
        {
            v = -1;
        }
        return (__POSITION*)v;
    }

    /// <summary>
    /// Pushes the entry onto the free list at offset 16 and drops the count at offset 12. When the
    /// count reaches zero, RemoveAllMachineClients is called on the whole table.
    /// </summary>
    internal static void FreeAssoc(ClientHashTable* table, ClientHashTable.CAssoc* assoc)
    {
        *(ClientHashTable.CAssoc**)((byte*)assoc + 8) = *(ClientHashTable.CAssoc**)((byte*)table + 16);
        *(ClientHashTable.CAssoc**)((byte*)table + 16) = assoc;
        *(int*)((byte*)table + 12) = *(int*)((byte*)table + 12) - 1;
        if (*(int*)((byte*)table + 12) == 0)
        {
            RemoveAllMachineClients(table);
        }
    }

    /// <summary>
    /// Shifts the pointer value right by four; a client at 0x1230 hashes to 0x123, the h that
    /// RemoveAssoc then reduces modulo the bucket count.
    /// </summary>
    internal static uint HashKey(CMachineClient** key)
    {
        return (uint)*key >> 4;
    }

    /// <summary>
    /// Compares the two stored pointers, not the objects they point to, and returns 1 only for the
    /// same address; a null argument throws before any read.
    /// </summary>
    internal static int CompareKeys(CMachineClient** pElement1, CMachineClient** pElement2)
    {
        if (!(pElement1 != null && pElement2 != null))
        {
            AfxThrowInvalidArgException();
        }
        int v1;
        if (*pElement1 == *pElement2)
        {
            v1 = 1;
        }
        else
        {
            v1 = 0;
        }
        return v1;
    }

    /// <summary>
    /// Each element moves as four raw bytes of pointer value, so nCount elements transfer 4 *
    /// nCount bytes in total; a zero count with a null array passes the check and moves nothing.
    /// </summary>
    internal static void SerializeElements(CArchive* ar, CMachineClient** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        // When the archive is storing, the chunks go to WriteToArchive; otherwise they go to ReadBytesExact. Each
        // chunk advances j or f by the number of elements just handled.
        if (IsArchiveStoring(ar) != 0)
        {
            CMachineClient** j;
            uint e;
            uint n;
            j = pElements;
            e = (uint)nCount;
            while (e > 0)
            {
                uint v1;
                // The 536870911 cap keeps n * 4 at 2147483644 or less, within both uint and int
                // range; for nCount = 3 a single 12-byte chunk is written.
                if (e < 536870911u)
                {
                    v1 = e;
                }
                else
                {
                    v1 = 536870911u;
                }
                n = v1;
                WriteToArchive(ar, (void*)j, n * 4u);
                e = e - n;
                j += n;
            }
        }
        else
        {
            uint remaining;
            uint d;
            CMachineClient** f;
            remaining = (uint)nCount;
            f = pElements;
            while (remaining > 0)
            {
                uint u;
                // The read side uses the same cap and chunking, so a store and a load of the same
                // count split the data identically.
                if (remaining < 536870911u)
                {
                    u = remaining;
                }
                else
                {
                    u = 536870911u;
                }
                d = u;
                ReadBytesExact(ar, (void*)f, d * 4u);
                remaining = remaining - d;
                f += d;
            }
        }
    }

    internal static void InitHashTable(ClientHashTable* table, uint hashSize, int bAllocNow)
    {
        // Any existing bucket array is freed and its slot cleared first, so calling this again
        // discards the previous buckets and their chains.
        if (*(void**)((byte*)table + 4) != null)
        {
            FreeBlock(*(void**)((byte*)table + 4));
            *(void**)((byte*)table + 4) = null;
        }
        // With bAllocNow 0 no buckets are made, but the size at offset 8 is still recorded, and
        // RemoveAssoc treats the null array as an empty table.
        if (bAllocNow != 0)
        {
            uint o;
            uint k;
            ClientHashTable.CAssoc** p;
            o = hashSize;
            // hashSize above 1073741823 would overflow hashSize * 4, so the request is clamped to
            // 4294967295, which AllocateHashBuckets is then asked for.
            if (o <= 1073741823u)
            {
                k = o * 4u;
            }
            else
            {
                k = 4294967295u;
            }
            p = (ClientHashTable.CAssoc**)AllocateHashBuckets(k);
            *(ClientHashTable.CAssoc***)((byte*)table + 4) = p;
            // A null allocation throws, so the table is never left with a size but a silently
            // missing bucket array.
            if (*(void**)((byte*)table + 4) == null)
            {
                AfxThrowInvalidArgException();
            }
            // Zeroing every bucket makes each chain start empty, which RemoveAssoc reads as no
            // entries.
            memset(*(void**)((byte*)table + 4), 0, hashSize * 4u);
        }
        *(int*)((byte*)table + 8) = (int)hashSize;
    }

    /// <summary>
    /// Only the key pointer is copied, into the first field of the entry through InitPair; the
    /// other fields are left to the caller.
    /// </summary>
    internal static ClientHashTable.CAssoc* InitAssoc(ClientHashTable.CAssoc* assoc, CMachineClient** key)
    {
        InitPair((ClientHashTable.CPair*)assoc, key);
        return assoc;
    }

    internal static ClientHashTable.CPair* InitPair(ClientHashTable.CPair* pair, CMachineClient** keyval)
    {
        *(CMachineClient**)pair = *keyval;
        return pair;
    }

    /// <summary>
    /// Returns the character index just after the last '\\', '/' or ':' in the path, or 0 for a
    /// null path or one with no separator. For "C:\dir/file.txt" the last separator is '/' at index
    /// 6, so the result is 7.
    /// </summary>
    internal static uint GetFileTitleOffset(char* lpszPathName)
    {
        char* lp;
        char* lpszFileName;
        char* lpsz;
        uint v;
        if (lpszPathName == null)
        {
            v = 0u;
        }
        else
        {
            lpszFileName = lpszPathName;
            lp = lpszPathName;
            while (*lp != 0)
            {
                // Advancing with CharNextW instead of lp + 1 lets the platform decide where the
                // next character starts.
                lpsz = CharNextW(lp);
                if (*lp == '\\' || * lp == '/' || * lp == ':')
                {
                    lpszFileName = lpsz;
                }
                lp = lpsz;
            }
            // The pointer difference is in bytes, and the shift by one turns it into a count of
            // two-byte chars, so a 14-byte gap gives 7.
            v = (uint)(int)((nint)lpszFileName - (nint)lpszPathName >> 1);
        }
        return v;
    }

    /// <summary>
    /// Teardown runs in a fixed order: the parameters part at offset 8 is cleared, then the
    /// resettable base at 24 is destroyed, and the object base at 8 goes last.
    /// </summary>
    internal static void DisposeParameters(CMachineParameters* parameters)
    {
        ClearMachineParameters((CMachineParameters*)((byte*)parameters + 8));
        DestructResetableBase((CResetable*)((byte*)parameters + 24));
        DestructObjectBase((CObject*)((byte*)parameters + 8));
    }

    /// <summary>
    /// Stores 30000 in the int twelve bytes before the given address, so the pointer passed must
    /// sit 12 bytes past that field.
    /// </summary>
    internal static void SetDefaultTimeout(CMachineParameters* parameters)
    {
        *(int*)((byte*)parameters - 12) = 30000;
    }

    /// <summary>
    /// Only the int at offset 4, the machine reconnect delay, is taken from rhs; the rest of the
    /// object is left as is.
    /// </summary>
    internal static CMachineParameters* AssignParameters(CMachineParameters* parameters, CMachineParameters* rhs)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((byte*)parameters + 4) = (int)CMachineParameters_GetMachineReconnectDelay(rhs);
        return parameters;
    }

    /// <summary>
    /// With bCaseSensitive 0, a character iswlower accepts is shifted down by 32, so 'q' (113)
    /// becomes 'Q' (81); any other character, or any character in case-sensitive mode, comes back
    /// unchanged.
    /// </summary>
    internal static char ConvertCase(char c, int bCaseSensitive)
    {
        char v;
        char r;
        if (bCaseSensitive != 0)
        {
            r = c;
        }
        else
        {
            if (iswlower(c) != 0)
            {
                v = (char)(c - 97 /*'a'*/ + 65 /*'A'*/);
            }
            else
            {
                v = c;
            }
            r = v;
        }
        return r;
    }

    /// <summary>
    /// Matches text against a pattern where '#' is one digit, '?' is any one character, '*' is any
    /// run, '[...]' is a set with ranges and optional '!' negation, and any other character is a
    /// literal; it returns 1 or 0. For "AB12" against "A?##", 'A' matches, '?' takes 'B', each '#'
    /// takes a digit, and the terminators meet, giving 1.
    /// </summary>
    internal static int MatchPattern(char* String, char* Pattern, int bCaseSensitive)
    {
        while (true)
        {
            // Pattern characters are folded the same way as text characters, so with
            // bCaseSensitive 0 the pattern "ab" matches "AB".
            char chPattern = ConvertCase(*Pattern, bCaseSensitive);
            Pattern++;
            switch (chPattern)
            {
                case '\0':
                    // End of pattern succeeds only at end of text; "ab" against "abc" fails here
                    // with 'c' left over.
                    if (*String == 0)
                    {
                        return 1;
                    }
                    return 0;
                case '#':
                    {
                        // The terminator fails iswdigit, so a text that is too short ends the
                        // match here instead of being read past.
                        char chDigit = *String;
                        String++;
                        if (iswdigit(chDigit) == 0)
                        {
                            return 0;
                        }
                        continue;
                    }
                case '*':
                    // Tries the rest of the pattern at each suffix of the text, then once at the
                    // empty end; for "abc" against "*c" the attempts are "abc", "bc", then "c",
                    // which succeeds.
                    while (*String != 0)
                    {
                        int v = MatchPattern(String, Pattern, bCaseSensitive);
                        String++;
                        if (v != 0)
                        {
                            return 1;
                        }
                    }
                    return MatchPattern(String, Pattern, bCaseSensitive);
                case '?':
                    {
                        char chNext = *String;
                        String++;
                        // Any character is accepted, but the terminator fails, so '?' cannot match
                        // past the end.
                        if (chNext == 0)
                        {
                            return 0;
                        }
                        continue;
                    }
                case '[':
                    {
                        // The text character is read and folded once, then compared against every
                        // set member and range.
                        char chFirst = ConvertCase(*String, bCaseSensitive);
                        String++;
                        if (chFirst == 0)
                        {
                            return 0;
                        }

                        char chLast = '\0';
                        char ch = '\0';
                        // A leading '!' inverts the set: any member or range hit fails the match,
                        // and reaching ']' or the end with no hit continues matching.
                        if (*Pattern == '!')
                        {
                            Pattern++;
                            while (true)
                            {
                                ch = ConvertCase(*Pattern, bCaseSensitive);
                                Pattern++;
                                if (ch == 0)
                                {
                                    break;
                                }
                                if (ch == ']')
                                {
                                    break;
                                }
                                if (ch == '-')
                                {
                                    ch = ConvertCase(*Pattern, bCaseSensitive);
                                    // A '-' followed by the end of the pattern or ']' has no upper
                                    // bound, and the whole match fails.
                                    if (ch == 0 || ch == ']')
                                    {
                                        return 0;
                                    }
                                    // chLast holds the character before '-', so "a-c" tests chLast
                                    // <= chFirst <= ch; at the start of a set chLast is 0, leaving
                                    // the lower bound open.
                                    if (chFirst >= chLast && chFirst <= ch)
                                    {
                                        return 0;
                                    }
                                }
                                chLast = ch;
                                if (chFirst == ch)
                                {
                                    return 0;
                                }
                            }
                        }
                        else
                        {
                            while (true)
                            {
                                ch = ConvertCase(*Pattern, bCaseSensitive);
                                Pattern++;
                                if (ch == 0)
                                {
                                    break;
                                }
                                // In a normal set, reaching ']' before any member matched means
                                // the character is outside the set.
                                if (ch == ']')
                                {
                                    return 0;
                                }
                                if (ch == '-')
                                {
                                    ch = ConvertCase(*Pattern, bCaseSensitive);
                                    if (ch == 0 || ch == ']')
                                    {
                                        return 0;
                                    }
                                    // Pattern is not advanced past the upper bound here, so the
                                    // next pass reads it again as a single member; matching "b" in
                                    // "[a-c]" breaks out at this test.
                                    if (chFirst >= chLast && chFirst <= ch)
                                    {
                                        break;
                                    }
                                }
                                chLast = ch;
                                if (chFirst == ch)
                                {
                                    break;
                                }
                            }
                            // After a hit, the rest of the set up to and including ']' is skipped
                            // without folding; for "[a-c]x" and text "bx", matching resumes at
                            // 'x'.
                            while (ch != '\0' && ch != ']')
                            {
                                ch = *Pattern;
                                Pattern++;
                            }
                        }
                        continue;
                    }
                default:
                    {
                        // A text terminator folds to 0 and cannot equal the non-zero pattern
                        // character here, so a short text fails rather than overrunning.
                        char chTest = ConvertCase(*String, bCaseSensitive);
                        String++;
                        if (chPattern != chTest)
                        {
                            return 0;
                        }
                        continue;
                    }
            }
        }
    }

    /// <summary>
    /// Same scan as GetFileTitleOffset; for "a:b" the result is 2, and for "name" with no separator
    /// it is 0.
    /// </summary>
    internal static uint GetFileTitleIndex(char* lpszPathName)
    {
        char* lp;
        char* lpszFileName;
        char* lpsz;
        uint r;
        if (lpszPathName == null)
        {
            r = 0u;
        }
        else
        {
            lpszFileName = lpszPathName;
            lp = lpszPathName;
            while (*lp != 0)
            {
                lpsz = CharNextW(lp);
                if (*lp == '\\' || * lp == '/' || * lp == ':')
                {
                    lpszFileName = lpsz;
                }
                lp = lpsz;
            }
            r = (uint)(int)((nint)lpszFileName - (nint)lpszPathName >> 1);
        }
        return r;
    }

    internal static bool IsFinished(CFinishable* finishable)
    {
        if (finishable == null)
        {
            AfxThrowInvalidArgException();
        }
        // The finished flag is the byte at offset 8, and any non-zero value counts as finished.
        return *((byte*)finishable + 8) != 0;
    }

    /// <summary>
    /// Throws when the sequencer itself is synchronized. pdv is reached only when HasAlgorithms is
    /// true, that is, when the list has nodes.
    /// </summary>
    internal static void CompleteSequence(CMultiAlgorithmSequencer* sequencer)
    {
        if (sequencer == null)
        {
            AfxThrowInvalidArgException();
        }
        if (IsSynchronized((CSynchronizedAlgorithm*)sequencer))
        {
            AfxThrowInvalidArgException();
        }
        if (!HasAlgorithms(sequencer))
        {
            return;
        }
        pdv((CSynchronizedAlgorithm*)sequencer);
    }

    /// <summary>
    /// Starts a walk from the list head, the position kept at offset 4 of the list at offset 40,
    /// then delegates to GetNextAlgorithm. Callers call this once and then GetNextAlgorithm until
    /// it returns false.
    /// </summary>
    internal static bool GetFirstAlgorithm(CMultiAlgorithmSequencer* sequencer, __POSITION** Position, CSynchronizedAlgorithm** pAlgorithm)
    {
        if (sequencer == null)
        {
            AfxThrowInvalidArgException();
        }
        *Position = GetHeadPosition((ClientList*)((byte*)sequencer + 40));
        return GetNextAlgorithm(sequencer, Position, pAlgorithm);
    }

    /// <summary>
    /// For a list of A then B, the first call yields A and leaves Position at B's node, the next
    /// yields B and leaves null, and the one after returns false without touching pAlgorithm.
    /// </summary>
    internal static bool GetNextAlgorithm(CMultiAlgorithmSequencer* sequencer, __POSITION** Position, CSynchronizedAlgorithm** pAlgorithm)
    {
        if (sequencer == null)
        {
            AfxThrowInvalidArgException();
        }
        bool result;
        if (*Position == null)
        {
            result = false;
        }
        else
        {
            *pAlgorithm = *GetNodeAlgorithm((ClientList*)((byte*)sequencer + 40), Position);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Throws when the slot holds null or the algorithm is not synchronized, so callers can rely on
    /// a non-null synchronized algorithm afterwards.
    /// </summary>
    internal static void ValidateAlgorithm(CMultiAlgorithmSequencer* sequencer, CSynchronizedAlgorithm** pAlgorithm)
    {
        if (sequencer == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*pAlgorithm == null)
        {
            AfxThrowInvalidArgException();
        }
        if (!IsSynchronized(*pAlgorithm))
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static bool HasAlgorithms(CMultiAlgorithmSequencer* sequencer)
    {
        if (sequencer == null)
        {
            AfxThrowInvalidArgException();
        }
        // HasNoNodes returns 1 for a count of zero, so comparing with 0 yields true only for a
        // non-empty list.
        return HasNoNodes((ClientList*)((byte*)sequencer + 40)) == 0;
    }

    internal static int GetNodeCount(ClientList* list)
    {
        return *(int*)((byte*)list + 12);
    }

    /// <summary>
    /// The node count lives at offset 12, the same field FreeNode decrements.
    /// </summary>
    internal static int HasNoNodes(ClientList* list)
    {
        int v;
        if (*(int*)((byte*)list + 12) == 0)
        {
            v = 1;
        }
        else
        {
            v = 0;
        }
        return v;
    }

    internal static __POSITION* GetHeadPosition(ClientList* list)
    {
        return *(__POSITION**)((byte*)list + 4);
    }

    /// <summary>
    /// Reads the node at *rPosition, moves rPosition to the next-node pointer kept at the node's
    /// start, and returns the address of the algorithm slot at offset 8. A null position must not
    /// be passed in, which is why GetNextAlgorithm checks it first.
    /// </summary>
    internal static CSynchronizedAlgorithm** GetNodeAlgorithm(ClientList* list, __POSITION** rPosition)
    {
        ClientList.CNode* pNode;
        pNode = (ClientList.CNode*)*rPosition;
        *rPosition = *(__POSITION**)pNode;
        return (CSynchronizedAlgorithm**)((byte*)pNode + 8);
    }

    /// <summary>
    /// Resets head at 4, tail at 8, count at 12 and the free list at 16, then releases the block
    /// chain at 20 and clears that pointer so it is not released twice.
    /// </summary>
    internal static void RemoveAllNodes(ClientList* list)
    {
        *(ClientList.CNode**)((byte*)list + 4) = null;
        *(ClientList.CNode**)((byte*)list + 8) = null;
        *(int*)((byte*)list + 12) = 0;
        *(ClientList.CNode**)((byte*)list + 16) = null;
        FreeBlockChain(*(void**)((byte*)list + 20));
        *(void**)((byte*)list + 20) = null;
    }

    /// <summary>
    /// Pushes the node onto the free list at offset 16. When the count falls to zero,
    /// RemoveAllNodes clears head, tail and the free list and hands the block at offset 20 to FreeBlockChain.
    /// </summary>
    internal static void FreeNode(ClientList* list, ClientList.CNode* pNode)
    {
        *(ClientList.CNode**)pNode = *(ClientList.CNode**)((byte*)list + 16);
        *(ClientList.CNode**)((byte*)list + 16) = pNode;
        *(int*)((byte*)list + 12) = *(int*)((byte*)list + 12) - 1;
        if (*(int*)((byte*)list + 12) == 0)
        {
            RemoveAllNodes(list);
        }
    }

    /// <summary>
    /// Same scan again; a trailing separator as in "dir\" gives 4, which points at the terminator.
    /// </summary>
    internal static uint GetFileTitleStart(char* lpszPathName)
    {
        char* lp;
        char* lpszFileName;
        char* lpsz;
        uint v;
        if (lpszPathName == null)
        {
            v = 0u;
        }
        else
        {
            lpszFileName = lpszPathName;
            lp = lpszPathName;
            while (*lp != 0)
            {
                lpsz = CharNextW(lp);
                if (*lp == '\\' || * lp == '/' || * lp == ':')
                {
                    lpszFileName = lpsz;
                }
                lp = lpsz;
            }
            v = (uint)(int)((nint)lpszFileName - (nint)lpszPathName >> 1);
        }
        return v;
    }

    /// <summary>
    /// The string list is treated as empty when the int at offset 12 is zero; the result is 1 or 0,
    /// not a bool.
    /// </summary>
    internal static int IsStringListEmpty(CStringList* stringList)
    {
        int flag;
        if (*(int*)((byte*)stringList + 12) == 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag;
    }

    /// <summary>
    /// log10f widens the value to double for the log10 call and narrows the result back to float;
    /// log10(float) forwards to it.
    /// </summary>
    internal static float log10f(float _X)
    {
        return (float)(log10((double)_X));
    }

    internal static float log10(float _X)
    {
        return log10f(_X);
    }

    /// <summary>
    /// Same scan; for "x/y/z" the last '/' is at index 3, so the result is 4.
    /// </summary>
    internal static uint GetFileTitleBase(char* lpszPathName)
    {
        char* lp;
        char* lpszFileName;
        char* lpsz;
        uint v;
        if (lpszPathName == null)
        {
            v = 0u;
        }
        else
        {
            lpszFileName = lpszPathName;
            lp = lpszPathName;
            while (*lp != 0)
            {
                lpsz = CharNextW(lp);
                if (*lp == '\\' || * lp == '/' || * lp == ':')
                {
                    lpszFileName = lpsz;
                }
                lp = lpsz;
            }
            v = (uint)(int)((nint)lpszFileName - (nint)lpszPathName >> 1);
        }
        return v;
    }

    /// <summary>
    /// Precondition: the stream slot must be null, or this throws. On success
    /// CoMarshalInterThreadInterfaceInStream writes the new stream into the slot.
    /// </summary>
    internal static int MarshalInterfaceToStream(CComMarshalStreamPtr* streamPtr, _GUID* riid, IUnknown* pUnk)
    {
        int hr;
        if (*(IStream**)streamPtr != null)
        {
            AfxThrowInvalidArgException();
        }
        hr = CoMarshalInterThreadInterfaceInStream(riid, pUnk, (IStream**)streamPtr);
        // A failing HRESULT is negative; the slot is cleared so it never holds anything from a
        // failed call, and the null precondition holds for the next attempt.
        if (hr < 0)
        {
            *(IStream**)streamPtr = null;
        }
        return hr;
    }

    /// <summary>
    /// CoGetInterfaceAndReleaseStream releases the stream whether or not it succeeds, so the stored
    /// stream pointer is cleared afterwards.
    /// </summary>
    internal static int UnmarshalInterfaceFromStream(CComMarshalStreamPtr* streamPtr, _GUID* riid, IUnknown** ppUnk)
    {
        int hr = CoGetInterfaceAndReleaseStream(*(IStream**)streamPtr, riid, (void**)ppUnk);
        *(IStream**)streamPtr = null;
        return hr;
    }

    internal static void ReleaseComObjectRoot(ho* objectRoot)
    {
        mxq((ht*)objectRoot);
    }

    /// <summary>
    /// Returns true only when the stored value is exactly 1; 0 and every other value give false.
    /// </summary>
    internal static bool IsResultTrue(CHResult* HResult)
    {
        return GetHResultValue(HResult) == 1;
    }

    /// <summary>
    /// Sets the first int of the object to 0 and returns the same pointer so it can be chained.
    /// </summary>
    internal static CComObjectRootBase* ResetRefCount(CComObjectRootBase* objectRoot)
    {
        *(int*)objectRoot = 0;
        return objectRoot;
    }

    internal static void ReleaseFinalHook(CComObjectRootBase* objectRoot)
    {
    }

    internal static void PrepareFinalHook(CComObjectRootBase* objectRoot)
    {
    }

    /// <summary>
    /// Forwards to ATL's interface-map lookup, which searches the entry table for iid and stores
    /// the interface in ppvObject on a match.
    /// </summary>
    internal static int QueryInterfaceEntries(void* pThis, _ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void* *ppvObject)
    {
        return AtlInternalQueryInterface(pThis, pEntries, iid, ppvObject);
    }

    /// <summary>
    /// The timeout is the int at offset 48, reinterpreted as unsigned.
    /// </summary>
    internal static uint GetClientTimeout(COCKClientParameters* parameters)
    {
        if (parameters == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((byte*)parameters + 48));
    }

    /// <summary>
    /// GetPropertyId and SetPropertyId share the int at offset 40, stored signed but seen as uint,
    /// while GetTopicFlags reads the neighbouring int at 44.
    /// </summary>
    internal static uint GetPropertyId(COCKTopicRequest* request)
    {
        if (request == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((byte*)request + 40));
    }

    internal static void SetPropertyId(COCKTopicRequest* request, uint PropertyID)
    {
        if (request == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((byte*)request + 40) = (int)PropertyID;
    }

    internal static uint GetTopicFlags(COCKTopicRequest* request)
    {
        if (request == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((byte*)request + 44));
    }

    internal static void NotifyTopicFlagsChanged(COCKTopicRequest* request, uint OldValue)
    {
        if (request == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyTopicNameChanged(COCKTopicRequest* request, char* OldValue)
    {
        if (request == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyResponseCodeChanged(COCKTopicResponse* response, int OldValue)
    {
        if (response == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// The code is stored as an int at offset 24 and returned as uint, so a stored -1 comes back as
    /// 4294967295.
    /// </summary>
    internal static uint GetResponseCode(COCKTopicResponse* response)
    {
        if (response == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((byte*)response + 24));
    }

    internal static void NotifyResponseValueChanged(COCKTopicResponse* response, uint OldValue)
    {
        if (response == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// The count is a 16-bit field at offset 12, so it can hold at most 65535.
    /// </summary>
    internal static ushort GetFindTopicCount(COCKFindTopicData* findData)
    {
        if (findData == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(ushort*)((byte*)findData + 12);
    }

    internal static void NotifyClientFlagsChanged(COCKClient* client, uint OldValue)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyClientSinkChanged(COCKClient* client, ClientSink* pOldValue)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyClientCallbackChanged(COCKClient* client, ClientCallback* pOldValue)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyClientIdChanged(COCKClient* client, uint OldValue)
    {
        if (client == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static void NotifyLinkNameChanged(COCKLink* link, char* OldValue)
    {
        if (link == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// The link state is the raw int at offset 48, returned without conversion.
    /// </summary>
    internal static int GetLinkState(COCKLink* link)
    {
        if (link == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(int*)((byte*)link + 48);
    }
}
