internal partial class Module1
{
    /// <summary>
    /// Reads the weight as an 8-byte double at offset 32. The two update-rate fields follow it at
    /// offsets 40 and 44. A null pointer is rejected through AfxThrowInvalidArgException before any
    /// read.
    /// </summary>
    internal static unsafe double GetSlowDownWeight(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(double*)((nint)a + 32L);
    }

    /// <summary>
    /// Writes the double at offset 32 that GetSlowDownWeight reads. The value is stored as given,
    /// with no range check.
    /// </summary>
    internal static unsafe void SetSlowDownWeight(CEDATopicParameters* a, double SlowDownWeight)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(double*)((nint)a + 32L) = SlowDownWeight;
    }

    /// <summary>
    /// The rate is stored as a 4-byte int and read back as a uint, so the bit pattern round-trips.
    /// For example, SetFastestAutomaticUpdateRate(4294967295) stores -1, and this getter returns
    /// 4294967295 again.
    /// </summary>
    internal static unsafe uint GetFastestAutomaticUpdateRate(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((nint)a + 40L));
    }

    /// <summary>
    /// Writes offset 40 with no check against the slowest rate at offset 44. The two rate setters
    /// work independently of each other.
    /// </summary>
    internal static unsafe void SetFastestAutomaticUpdateRate(CEDATopicParameters* a, uint FastestAutomaticUpdateRate)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((nint)a + 40L) = (int)FastestAutomaticUpdateRate;
    }

    /// <summary>
    /// Uses the same int-to-uint reinterpretation as the fastest rate, but at offset 44.
    /// </summary>
    internal static unsafe uint GetSlowestAutomaticUpdateRate(CEDATopicParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((nint)a + 44L));
    }

    internal static unsafe void SetSlowestAutomaticUpdateRate(CEDATopicParameters* a, uint SlowestAutomaticUpdateRate)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((nint)a + 44L) = (int)SlowestAutomaticUpdateRate;
    }

    /// <summary>
    /// Only the first 4 bytes of lp are read and passed to koh. The method returns a so calls can
    /// chain like an assignment operator.
    /// </summary>
    internal static unsafe ATL.mx* AssignFromValue(ATL.mx* a, ATL.mx* lp)
    {
        koh((ATL.nb*)a, *(int*)lp);
        return a;
    }

    /// <summary>
    /// Treats the first 4 bytes of lp as an IUnknown pointer and hands it to AttachInterface. It
    /// returns a for chaining.
    /// </summary>
    internal static unsafe ATL.my* AssignFromHandle(ATL.my* a, ATL.my* lp)
    {
        AttachInterface((ATL.FreeThreadHolder*)a, (IUnknown*)(*(int*)lp));
        return a;
    }

    internal static unsafe void ReleaseHandle(ATL.FreeThreadHolder* a)
    {
        kok((MachineFieldHolder*)a);
    }

    /// <summary>
    /// Stores the copy made by CopyBstr into the first 4 bytes of a before checking it. If jpt is
    /// false for src but true for the new a, the copy counts as failed and ThrowComError is raised
    /// with that HRESULT. If jpt is true for the source, a becomes null and no error is raised.
    /// </summary>
    internal static unsafe BstrHolder* AssignBstr(BstrHolder* a, BstrHolder* src)
    {
        *(int*)a = (int)CopyBstr(src);
        if (!jpt(src) && jpt(a))
        {
            ThrowComError(-2147024882);
        }
        return a;
    }

    /// <summary>
    /// Produces a new BSTR for the string held in the first 4 bytes of a. It returns null when
    /// jpt(a) holds, a duplicate sized by SysStringByteLen when the pointer is nonzero, and an
    /// allocated empty BSTR when the pointer is zero. The caller owns the result.
    /// </summary>
    internal static unsafe char* CopyBstr(BstrHolder* a)
    {
        char* _;
        if (jpt(a))
        {
            _ = null;
        }
        else if (*(int*)a != 0)
        {
            // Copying by byte length keeps embedded null characters and any odd trailing byte
            // along with the text.
            _ = SysAllocStringByteLen(*(int*)a, SysStringByteLen(*(int*)a));
        }
        else
        {
            // A zero pointer still yields an allocated empty string, so only the jpt branch
            // returns null.
            _ = SysAllocStringByteLen(0, 0u);
        }
        return _;
    }

    /// <summary>
    /// Copies the 8-byte span value as a single long.
    /// </summary>
    internal static unsafe ATL.CFileTimeSpan* AssignTimeSpan(ATL.CFileTimeSpan* a, ATL.CFileTimeSpan* span)
    {
        *(long*)a = *(long*)span;
        return a;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// arSrc is not read. The method only initialises the string member at offset 20 of a, through
    /// InitNativeString.
    /// </summary>
    internal static unsafe CArchive* CopyArchiveState(CArchive* a, CArchive* arSrc)
    {
        InitNativeString((NativeMovable*)((nint)a + 20L));
        return a;
    }

    /// <summary>
    /// Returns a unchanged; dcSrc is not read.
    /// </summary>
    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* a, CDumpContext* dcSrc)
    {
        return a;
    }

    /// <summary>
    /// Forwards to kol with the interface pointer and returns a for chaining.
    /// </summary>
    internal static unsafe ATL.FreeThreadHolder* AttachInterface(ATL.FreeThreadHolder* a, IUnknown* lp)
    {
        kol((MachineFieldHolder*)a, lp);
        return a;
    }

    /// <summary>
    /// The active flag is the byte at offset 8, and any nonzero value counts as true.
    /// </summary>
    internal static unsafe bool IsAsyncActive(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 8L) != 0;
    }

    /// <summary>
    /// Only the null check runs; OldValue is not read.
    /// </summary>
    internal static unsafe void ValidateAsyncFlagChange(CAbstractAsyncActivity* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateAsyncStateChange(CAbstractAsyncActivity* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Returns the index, in chars, where the last path component starts. Each '\', '/' or ':'
    /// moves the candidate start to the character after it, so the last separator wins. For
    /// example, "C:\dir\file.txt" moves the start to 2, then 3, then 7, and returns 7. A null or
    /// empty string returns 0, and a path ending in a separator returns its full length.
    /// </summary>
    internal static unsafe uint GetFileNameOffset(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            // Steps with CharNextW instead of advancing one char at a time. Because of this,
            // fileName only ever holds the start pointer or a pointer that CharNextW returned.
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                fileName = next;
            }
            current = next;
        }
        // Subtracting two char pointers gives a count of chars, not bytes.
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// The object-specific teardown and the base teardown both use the address 16 bytes past a. The
    /// base is destroyed second.
    /// </summary>
    internal static unsafe void DisposeAsyncActivity(CAbstractAsyncActivity* a)
    {
        DestructAbstractAsyncActivityPart((CAbstractAsyncActivity*)((nint)a + 16L));
        DestructObjectBase((CObject*)((nint)a + 16L));
    }

    /// <summary>
    /// Reads a 4-byte pointer slot at offset 12. A zero slot gives a null algorithm pointer, which
    /// CheckAsyncStateAllowsStart and BeginAsyncActivity reject.
    /// </summary>
    internal static unsafe CSynchronizedAlgorithm* GetSyncAlgorithm(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (CSynchronizedAlgorithm*)(*(int*)((nint)a + 12L));
    }

    /// <summary>
    /// Checks the preconditions that BeginAsyncActivity needs without starting anything. The
    /// pointer must be non-null, the active flag must be set and the slot at offset 12 must be
    /// nonzero. Each failure throws rather than returning false.
    /// </summary>
    internal static unsafe void CheckAsyncStateAllowsStart(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (!IsAsyncActive(a))
        {
            AfxThrowInvalidArgException();
        }
        if (*(int*)((nint)a + 12L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Repeats the three checks of CheckAsyncStateAllowsStart and only then calls kop with true. As
    /// a result, kop is never reached for an inactive activity or one without an algorithm.
    /// </summary>
    internal static unsafe void BeginAsyncActivity(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (!IsAsyncActive(a))
        {
            AfxThrowInvalidArgException();
        }
        if (*(int*)((nint)a + 12L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        kop(a, true);
    }

    /// <summary>
    /// Enable and Disable act as strict toggles. Enabling an activity that is already active
    /// throws, as does disabling one that is inactive, so a second identical call in a row fails
    /// instead of being ignored.
    /// </summary>
    internal static unsafe void EnableAsyncActivity(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (IsAsyncActive(a))
        {
            AfxThrowInvalidArgException();
        }
        SetAsyncActive(a, true);
    }

    internal static unsafe void DisableAsyncActivity(CAbstractAsyncActivity* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (!IsAsyncActive(a))
        {
            AfxThrowInvalidArgException();
        }
        SetAsyncActive(a, false);
    }

    /// <summary>
    /// Runs the same separator scan as GetFileNameOffset and gives the same result for every input.
    /// </summary>
    internal static unsafe uint GetBaseNameOffset(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// Only the null check runs; OldValue is not read.
    /// </summary>
    internal static unsafe void ValidateClientFlagChange(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateClientStateChange(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void DisposeClient(CAbstractClient* a)
    {
        // Members are torn down before the base at offset 168 is finalised by DestructObjectBase, which always
        // comes last.
        DestructAbstractClientPart((CAbstractClient*)((nint)a + 168L));
        // The remaining members are released from the highest offset down: 224, then 212, 196 and
        // finally the resetable part at 184.
        ClearConsumer((ClientTopicSet*)((nint)a + 224L));
        ReleaseNamedReference((CNamed*)((nint)a + 212L));
        ClearAbstractClientParameters((CAbstractClientParameters*)((nint)a + 196L));
        DestructResetableBase((CResetable*)((nint)a + 184L));
        DestructObjectBase((CObject*)((nint)a + 168L));
    }

    /// <summary>
    /// Recomputes all seven derived flags from the raw state at offset 32. OldValue is not read, so
    /// the outcome depends only on the current state. The byte at offset 24 must be nonzero here
    /// and in each Update method; otherwise an invalid-argument exception is raised before any flag
    /// is set.
    /// </summary>
    internal static unsafe void OnClientStateChanged(CAbstractClient* a, tagCLIENTSTATE OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        // Worked example for state 5: connecting is false, active is true, suspended is false,
        // negotiating is false, retrying is true and idle is true. The transitional flag comes
        // from IsTransitionalState instead of a raw number.
        UpdateConnectingFlag(a);
        UpdateActiveFlag(a);
        UpdateTransitionalFlag(a);
        UpdateSuspendedFlag(a);
        UpdateNegotiatingFlag(a);
        UpdateRetryingFlag(a);
        UpdateIdleFlag(a);
    }

    /// <summary>
    /// Connecting is true only for raw state 1.
    /// </summary>
    internal static unsafe void UpdateConnectingFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientConnectingFlag(a, state == 1);
    }

    /// <summary>
    /// Active is set for states 2, 4, 5, 6, 7 and 9. States 0, 1, 3, 8 and any other value clear
    /// it.
    /// </summary>
    internal static unsafe void UpdateActiveFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientActiveFlag(a, state == 2 || state == 4 || state == 5 || state == 6 || state == 7 || state == 9);
    }

    /// <summary>
    /// Suspended is set only for state 7. That state is also active, and GetIndicatorColor shows it
    /// as Green.
    /// </summary>
    internal static unsafe void UpdateSuspendedFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientSuspendedFlag(a, state == 7);
    }

    /// <summary>
    /// Negotiating is set for states 2 and 4, which are both active states.
    /// </summary>
    internal static unsafe void UpdateNegotiatingFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientNegotiatingFlag(a, state == 2 || state == 4);
    }

    /// <summary>
    /// Retrying is set for states 5 and 8. State 8 is retrying without being active.
    /// </summary>
    internal static unsafe void UpdateRetryingFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientRetryingFlag(a, state == 8 || state == 5);
    }

    /// <summary>
    /// Idle is true for every state except 1 and 6. This includes active states such as 2 or 7.
    /// </summary>
    internal static unsafe void UpdateIdleFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        int state = *(int*)((nint)a + 32L);
        SetClientIdleFlag(a, state != 1 && state != 6);
    }

    /// <summary>
    /// Classifies the state by enum member rather than by raw number. Any member other than these
    /// three returns false.
    /// </summary>
    internal static bool IsTransitionalState(tagCLIENTSTATE ClientState)
    {
        switch (ClientState)
        {
            case tagCLIENTSTATE.Connecting:
            case tagCLIENTSTATE.Reconnecting:
            case tagCLIENTSTATE.Disconnecting:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Unlike the other Update methods, this one converts the raw value to tagCLIENTSTATE and asks
    /// IsTransitionalState.
    /// </summary>
    internal static unsafe void UpdateTransitionalFlag(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        SetClientTransitionalFlag(a, IsTransitionalState((tagCLIENTSTATE)(*(int*)((nint)a + 32L))));
    }

    /// <summary>
    /// Runs the null check and the offset-24 check, either of which can throw. OldValue is not read
    /// and nothing is changed.
    /// </summary>
    internal static unsafe void ValidateConnectionFlag(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateHeartbeatFlag(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateSyncFlag(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// After the null and offset-24 checks, passes two values to kyb: the event in the slot at
    /// offset 144 (the one GetWriteEvent returns) and the byte at offset 38. It throws when kyb
    /// returns 0. OldValue is not read.
    /// </summary>
    internal static unsafe void ValidateSecurityToken(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        if (kyb(GetSynEventValue((ATL.EventSlot*)((nint)a + 144L)), *(byte*)((nint)a + 38L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateBufferFlag(CAbstractClient* a, bool OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Passes the 4-byte value at offset 148 to pim. CloseResourceHandle passes the same value to
    /// pil after the same checks.
    /// </summary>
    internal static unsafe void ReleaseResourceHandle(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        pim(*(int*)((nint)a + 148L));
    }

    internal static unsafe void CloseResourceHandle(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        pil(*(int*)((nint)a + 148L));
    }

    /// <summary>
    /// Returns true whenever both checks pass. The failing cases throw instead of returning false.
    /// </summary>
    internal static unsafe bool CanClientProceed(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return true;
    }

    /// <summary>
    /// Only the null check runs here. Unlike the client flag validators, this one does not require
    /// the byte at offset 24.
    /// </summary>
    internal static unsafe void ValidateConsumerState(CAbstractClient* a, tagCONSUMERSTATE OldValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateClientFlagSet2(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void ValidateClientFlagSet3(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Reads the raw state at offset 32 with only a null check. It therefore still works while the
    /// byte at offset 24 is zero, a case in which the Update methods throw.
    /// </summary>
    internal static unsafe tagCLIENTSTATE GetClientState(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (tagCLIENTSTATE)(*(int*)((nint)a + 32L));
    }

    /// <summary>
    /// The consumer state sits at offset 28, just before the client state at offset 32.
    /// </summary>
    internal static unsafe tagCONSUMERSTATE GetConsumerState(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (tagCONSUMERSTATE)(*(int*)((nint)a + 28L));
    }

    /// <summary>
    /// The byte getters for offsets 36 to 42 share one pattern: a null check, then any nonzero byte
    /// means true. None of them require the byte at offset 24.
    /// </summary>
    internal static unsafe bool IsFlagAt39Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 39L) != 0;
    }

    internal static unsafe bool IsFlagAt40Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 40L) != 0;
    }

    internal static unsafe bool IsFlagAt41Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 41L) != 0;
    }

    internal static unsafe bool IsFlagAt42Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 42L) != 0;
    }

    internal static unsafe bool IsFlagAt36Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 36L) != 0;
    }

    internal static unsafe bool IsFlagAt38Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 38L) != 0;
    }

    internal static unsafe bool IsFlagAt37Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 37L) != 0;
    }

    /// <summary>
    /// Maps the raw state to a colour. State 1 gives Gray, 5 and 6 give Red, 7 gives Green, and
    /// every other value gives Yellow, including 0, 2, 3, 4, 8, 9 and out-of-range values. For
    /// example, state 6 is Red and also clears the idle flag.
    /// </summary>
    internal static unsafe tagINDICATORCOLOR GetIndicatorColor(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        switch (*(int*)((nint)a + 32L))
        {
            case 1:
                return tagINDICATORCOLOR.Gray;
            case 5:
            case 6:
                return tagINDICATORCOLOR.Red;
            case 7:
                return tagINDICATORCOLOR.Green;
            default:
                return tagINDICATORCOLOR.Yellow;
        }
    }

    /// <summary>
    /// The read event is in the 4-byte slot at offset 128 and the write event in the slot at offset
    /// 144. Both are read through GetSynEvent without further checks, so an empty slot yields null.
    /// </summary>
    internal static unsafe CAbstractSynEvent* GetReadEvent(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((ATL.EventSlot*)((nint)a + 128L));
    }

    internal static unsafe CAbstractSynEvent* GetWriteEvent(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((ATL.EventSlot*)((nint)a + 144L));
    }

    /// <summary>
    /// Reads an 8-byte value at offset 136.
    /// </summary>
    internal static unsafe long GetStartTicks(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(long*)((nint)a + 136L);
    }

    /// <summary>
    /// Keeps only the low 32 bits. For example, a stored 4294967301 (which is 2^32 + 5) yields 5.
    /// </summary>
    internal static unsafe uint GetStartTicksLow(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)GetStartTicks(a);
    }

    /// <summary>
    /// After the usual null and offset-24 checks, passes uint.MaxValue to kpr.
    /// </summary>
    internal static unsafe void ResetTimeout(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 24L) == 0)
        {
            AfxThrowInvalidArgException();
        }
        kpr(a, uint.MaxValue);
    }

    /// <summary>
    /// ShutdownBasicWorker receives a+56 and steps back 4 bytes itself. So the basic worker part is
    /// destroyed at a+52 and the base at a+56; for example, with a at 1000, teardown touches 1052
    /// and then 1056.
    /// </summary>
    internal static unsafe void DisposeWorkerThread(CAbstractClientWorkerThread* a)
    {
        ShutdownBasicWorker((CAbstractClientWorkerThread*)((nint)a + 56L));
        DestructObjectBase((CObject*)((nint)a + 56L));
    }

    /// <summary>
    /// The incoming pointer is already 56 bytes into the object. Subtracting 56 and adding 52 lands
    /// 4 bytes before it.
    /// </summary>
    internal static unsafe void ShutdownBasicWorker(CAbstractClientWorkerThread* a)
    {
        DestructBasicWorkerThreadPart((CBasicWorkerThread*)((nint)a - 56L + 52L));
    }

    /// <summary>
    /// Zeroes the 4-byte slot and makes no release call. ReleaseSynHandle is the separate method
    /// that hands the slot to ksr.
    /// </summary>
    internal static unsafe ATL.EventSlot* ClearSynHandle(ATL.EventSlot* a)
    {
        *(int*)a = 0;
        return a;
    }

    internal static unsafe void ReleaseSynHandle(ATL.EventSlot* a)
    {
        ksr(a);
    }

    /// <summary>
    /// Reads the 4-byte slot as an event pointer. GetSynEventValue returns the same value.
    /// </summary>
    internal static unsafe CAbstractSynEvent* GetSynEvent(ATL.EventSlot* a)
    {
        return (CAbstractSynEvent*)(*(int*)a);
    }

    internal static unsafe CAbstractSynEvent* GetSynEventValue(ATL.EventSlot* a)
    {
        return (CAbstractSynEvent*)(*(int*)a);
    }

    /// <summary>
    /// Runs the same separator scan as GetFileNameOffset. For example, "a/b:c" returns 4: the '/'
    /// moves the start to 2 and the ':' moves it to 4.
    /// </summary>
    internal static unsafe uint GetFileNameIndex(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// The parameters part and the base both sit at offset 12. The resetable part at offset 28 is
    /// destroyed between them.
    /// </summary>
    internal static unsafe void DisposeClientParameters(CAbstractClientParameters* a)
    {
        ClearAbstractClientParameters((CAbstractClientParameters*)((nint)a + 12L));
        DestructResetableBase((CResetable*)((nint)a + 28L));
        DestructObjectBase((CObject*)((nint)a + 12L));
    }

    /// <summary>
    /// Treats a as pointing 20 bytes into a parameters object. It writes 15000 into that object's
    /// slot at +8 (the slot SetStatusCheckPeriod writes), then calls SetConnectTimeout with 0,
    /// which stores 60000 at +4. For example, with a at 120 the object starts at 100, so 15000 goes
    /// to 108 and 60000 to 104.
    /// </summary>
    internal static unsafe void ResetDefaultTimeouts(CAbstractClientParameters* a)
    {
        *(int*)((nint)a - 20L + 8L) = 15000;
        SetConnectTimeout((CAbstractClientParameters*)((nint)a - 20L), 0u);
    }

    /// <summary>
    /// Copies the slots at offsets 4 and 8 through the getters, so a null rhs throws from
    /// GetSendTimeout. Assigning an object to itself rewrites the same values, and a is returned
    /// for chaining.
    /// </summary>
    internal static unsafe CAbstractClientParameters* AssignTimeouts(CAbstractClientParameters* a, CAbstractClientParameters* rhs)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((nint)a + 4L) = (int)GetSendTimeout(rhs);
        *(int*)((nint)a + 8L) = (int)GetReceiveTimeout(rhs);
        return a;
    }

    internal static unsafe uint GetSendTimeout(CAbstractClientParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((nint)a + 4L));
    }

    internal static unsafe uint GetReceiveTimeout(CAbstractClientParameters* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)((nint)a + 8L));
    }

    /// <summary>
    /// Writes the slot at offset 4 that GetSendTimeout reads. Zero is replaced by 60000, so the
    /// getter does not return 0 after this call; any nonzero value, including 4294967295, is kept
    /// as given.
    /// </summary>
    internal static unsafe void SetConnectTimeout(CAbstractClientParameters* a, uint ClientReconnectDelay)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((nint)a + 4L) = (int)(ClientReconnectDelay != 0u ? ClientReconnectDelay : 60000u);
    }

    /// <summary>
    /// Writes the slot at offset 8 that GetReceiveTimeout reads. Unlike SetConnectTimeout, this
    /// setter stores zero as given.
    /// </summary>
    internal static unsafe void SetStatusCheckPeriod(CAbstractClientParameters* a, uint ServerStatusCheckPeriod)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        *(int*)((nint)a + 8L) = (int)ServerStatusCheckPeriod;
    }

    /// <summary>
    /// Runs the same separator scan as GetFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathLeafOffset(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// The completion-object part and the base share offset 24, and the base is destroyed second.
    /// </summary>
    internal static unsafe void DisposeCompletionObject(CAbstractCompletionObject* a)
    {
        DestructAbstractCompletionObjectPart((CAbstractCompletionObject*)((nint)a + 24L));
        DestructObjectBase((CObject*)((nint)a + 24L));
    }

    /// <summary>
    /// The completion event is the 4-byte slot at offset 20.
    /// </summary>
    internal static unsafe CAbstractSynEvent* GetCompletionEvent(CAbstractCompletionObject* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((ATL.EventSlot*)((nint)a + 20L));
    }

    internal static unsafe void ValidateSlotState(lv* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Stores the pointer as a 4-byte int, overwriting the previous value without a release call.
    /// It returns the slot for chaining.
    /// </summary>
    internal static unsafe ATL.EventSlot* SetSynHandle(ATL.EventSlot* a, CAbstractSynEvent* p)
    {
        *(int*)a = (int)p;
        return a;
    }

    /// <summary>
    /// Teardown runs on the address 12 bytes past a, first through ktp and then through
    /// DestructObjectBase.
    /// </summary>
    internal static unsafe void DisposeSlot(lv* a)
    {
        ktp((lv*)((nint)a + 12L));
        DestructObjectBase((CObject*)((nint)a + 12L));
    }

    /// <summary>
    /// Runs the same separator scan as GetFileNameOffset.
    /// </summary>
    internal static unsafe uint GetPathTailOffset(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// The byte at offset 16 sits before the byte at offset 24 and is read with only a null check.
    /// </summary>
    internal static unsafe bool IsFlagAt16Set(CAbstractClient* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 16L) != 0;
    }

    /// <summary>
    /// Red on either side wins. Green needs both sides to be Green. Every other pair, such as Gray
    /// with Gray or Gray with Green, yields Yellow.
    /// </summary>
    internal static tagINDICATORCOLOR CombineIndicatorColors(tagINDICATORCOLOR a, tagINDICATORCOLOR b)
    {
        if (a == tagINDICATORCOLOR.Red || b == tagINDICATORCOLOR.Red)
        {
            return tagINDICATORCOLOR.Red;
        }
        if (a == tagINDICATORCOLOR.Green && b == tagINDICATORCOLOR.Green)
        {
            return tagINDICATORCOLOR.Green;
        }
        return tagINDICATORCOLOR.Yellow;
    }

    /// <summary>
    /// Unlike CombineIndicatorColors, equal inputs keep their colour: Gray with Gray stays Gray and
    /// Red with Red stays Red. Any mismatch, even Red with Green, yields Yellow.
    /// </summary>
    internal static tagINDICATORCOLOR Mix(tagINDICATORCOLOR a, tagINDICATORCOLOR b)
    {
        return a == b ? a : tagINDICATORCOLOR.Yellow;
    }

    /// <summary>
    /// Passes the set straight to RemoveAllAbstractClients as a map, so the set and the map share
    /// an address.
    /// </summary>
    internal static unsafe void ReleaseQueueHandle(AbstractClientSet* a)
    {
        RemoveAllAbstractClients((AbstractClientMap*)a);
    }

    internal static unsafe void DisposeConsumer(CAbstractConsumer* a)
    {
        // Members are torn down first and DestructObjectBase on the base at offset 200 runs last. The same order
        // is kept in the other Dispose helpers.
        DestructAbstractConsumerPart((CAbstractConsumer*)((nint)a + 200L));
        // Parameters at 244, the resetable part at 232 and the initializable part at 220 are
        // released from the highest offset down.
        ClearAbstractClientParameters((CAbstractClientParameters*)((nint)a + 244L));
        DestructResetableBase((CResetable*)((nint)a + 232L));
        DestructInitializableBase((CInitializable*)((nint)a + 220L));
        DestructObjectBase((CObject*)((nint)a + 200L));
    }

    /// <summary>
    /// Reads the provider pointer from the 4-byte slot at offset 12; a zero slot gives null.
    /// </summary>
    internal static unsafe CAbstractSynProvider* GetConsumerProvider(CAbstractConsumer* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (CAbstractSynProvider*)(*(int*)((nint)a + 12L));
    }

    /// <summary>
    /// Adds the client through SetClientMapping, which passes the same client-pointer cell as both
    /// key and value. Each client therefore maps to itself.
    /// </summary>
    internal static unsafe void AddClientMapping(AbstractClientSet* a, CAbstractClient** rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        SetClientMapping(a, rValue);
    }

    /// <summary>
    /// Returns an int rather than a bool: 1 when empty and 0 otherwise. The count is read from
    /// offset 12 of the map.
    /// </summary>
    internal static unsafe int IsClientMapEmpty(AbstractClientSet* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return GetMapCount((AbstractClientMap*)a) == 0 ? 1 : 0;
    }

    /// <summary>
    /// Throws when the client is not found; nothing is added in that case.
    /// </summary>
    internal static unsafe void EnsureClientLookup(AbstractClientSet* a, CAbstractClient** rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        if (TryGetClientMapping(a, rValue) == 0)
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// The consumer pointer sits in the 4-byte slot at offset 8.
    /// </summary>
    internal static unsafe CAbstractConsumer* GetAttachedConsumer(ClientTopicSet* a)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return (CAbstractConsumer*)(*(int*)((nint)a + 8L));
    }

    internal static unsafe void SetClientMapping(AbstractClientSet* a, CAbstractClient** rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        // Key and value are both rValue, so storing the same client again writes the same pointer
        // into its slot.
        StoreClientMapping((AbstractClientMap*)a, rValue, rValue);
    }

    /// <summary>
    /// Returns the int from ContainsAbstractClient, and EnsureClientLookup treats 0 as absent.
    /// </summary>
    internal static unsafe int TryGetClientMapping(AbstractClientSet* a, CAbstractClient** rValue)
    {
        if (a == null)
        {
            AfxThrowInvalidArgException();
        }
        return ContainsAbstractClient((AbstractClientMap*)a, rValue);
    }

    /// <summary>
    /// GetMapCount and GetMapSize both read the same int at offset 12, so they return the same
    /// value.
    /// </summary>
    internal static unsafe int GetMapCount(AbstractClientMap* a)
    {
        return *(int*)((nint)a + 12L);
    }

    internal static unsafe int GetMapSize(AbstractClientMap* a)
    {
        return *(int*)((nint)a + 12L);
    }

    /// <summary>
    /// Writes only the first 4 bytes of newValue into the slot that GetAbstractClientSlot returns
    /// for key.
    /// </summary>
    internal static unsafe void StoreClientMapping(AbstractClientMap* a, CAbstractClient** key, CAbstractClient** newValue)
    {
        *(int*)GetAbstractClientSlot(a, key) = *(int*)newValue;
    }
}
