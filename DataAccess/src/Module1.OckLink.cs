/*
 * Implements link-level operations against OPC server interfaces, working on native object layouts
 * through fixed byte offsets and throwing through AfxThrowInvalidArgException whenever a pointer
 * is null or a precondition fails. ActivateLink opens five batching windows, which are the flag
 * bytes at offsets 84 to 88. While a window is open, topics or items are queued into its batch.
 * ConnectServer, ConnectGroupServer and RequestItemsA/B/C each hand their batch on, clear it and
 * close their window. The link state at offset 68 drives four derived flags through
 * OnLinkStateChanged, and InitializeLink, StartLink and RefreshLink move that state among
 * Starting, Active, Failed, Stopping and Idle. Transactions are looked up under a table lock that
 * TryBeginTransaction takes and EndTransaction releases.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// Tears down the descriptor's embedded part at 32 bytes in: the descriptor-specific destructor
    /// runs first and the CObject destructor second, both on the same address.
    /// </summary>
    internal static unsafe void ReleaseItemDescriptor(COCKItemDescriptor* a) {
        DestructItemDescriptorBase((COCKItemDescriptor*)((nint)a + 32));
        DestructObject((CObject*)((nint)a + 32));
    }

    /// <summary>
    /// Returns how many characters come before the file-name part of a path, using CharNextW so
    /// that multi-unit characters are stepped over whole. After the loop, c points just past the
    /// last '\', '/' or ':' seen, or still at the start if there was none. Example: for
    /// "C:\dir\file.txt" the last separator is at index 6, so c ends at index 7 and 7 is returned.
    /// "file.txt" returns 0, a path ending in a separator returns its full length, and null returns
    /// 0.
    /// </summary>
    internal static unsafe uint GetFileNameOffset3(char* lpszPathName) {
        char* a, b, c;
        uint e;
        if (lpszPathName == null)
            e = 0;
        else {
            c = lpszPathName;
            a = lpszPathName;
            while (*(ushort*)a != 0) {
                b = CharNextW(a);
                if (*(ushort*)a == '\\' || *(ushort*)a == '/' || *(ushort*)a == ':') {
                    c = b;
                }
                a = b;
            }
            // Subtracting char pointers gives a count of chars, not of bytes.
            e = (uint)(c - lpszPathName);
        }
        return e;
    }

    /// <summary>
    /// Reads the 16-bit field at offset 256 of the topic; the next accessor reads the adjacent one
    /// at 258. A null topic throws instead of yielding a default.
    /// </summary>
    internal static unsafe ushort GetTopicQuality(COCKTopic* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(ushort*)((nint)a + 256);
    }

    internal static unsafe ushort GetTopicTimestamp(COCKTopic* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(ushort*)((nint)a + 258);
    }

    /// <summary>
    /// The transaction type sits at offset 8 and the id at offset 12; both readers throw on a null
    /// transaction.
    /// </summary>
    internal static unsafe tagOCKTRANSACTIONTYPE GetTransactionType(COCKTransaction* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(tagOCKTRANSACTIONTYPE*)((nint)a + 8);
    }

    internal static unsafe uint GetTransactionId(COCKTransaction* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((nint)a + 12);
    }

    /// <summary>
    /// Passes the pointer through ReturnUnknown and hands back the same pointer, so the call can be
    /// used inline as an argument or in an assignment.
    /// </summary>
    internal static unsafe IOPCDataCallback* AddRefDataCallback(IOPCDataCallback* a) {
        ReturnUnknown((IUnknown*)a);
        return a;
    }

    internal static unsafe IAdviseSink* AddRefAdviseSink(IAdviseSink* a) {
        ReturnUnknown((IUnknown*)a);
        return a;
    }

    /// <summary>
    /// Each Destroy* helper below only casts its wrapper to the matching base type and forwards it
    /// to that base's release routine.
    /// </summary>
    internal static unsafe void DestroyItemMgtPtr(ATL.ItemMgtPtr* a) {
        ReleaseItemMgtPtrBase((ATL.ItemMgtPtrBase*)a);
    }

    internal static unsafe void DestroyComPtrB(ATL.ComPtrB* a) {
        ReleaseComPtrBaseB((ATL.ComPtrBaseB*)a);
    }

    internal static unsafe void DestroyComPtrC(ATL.ComPtrC* a) {
        ReleaseComPtrBaseC((ATL.ComPtrBaseC*)a);
    }

    internal static unsafe void DestroyComPtrD(ATL.ComPtrD* a) {
        ReleaseComPtrBaseD((ATL.ComPtrBaseD*)a);
    }

    internal static unsafe void DestroyComPtrE(ATL.ComPtrE* a) {
        ReleaseComPtrBaseE((ATL.ComPtrBaseE*)a);
    }

    internal static unsafe void DestroyComPtrF(ATL.ComPtrF* a) {
        ReleaseComPtrBaseF((ATL.ComPtrBaseF*)a);
    }

    internal static unsafe void DestroyComPtrG(ATL.ComPtrG* a) {
        ReleaseComPtrBaseG((ATL.ComPtrBaseG*)a);
    }

    internal static unsafe void DestroyComPtrH(ATL.ComPtrH* a) {
        ReleaseComPtrBaseH((ATL.ComPtrBaseH*)a);
    }

    internal static unsafe void DestroyComPtrI(ATL.ComPtrI* a) {
        ReleaseComPtrBaseI((ATL.ComPtrBaseI*)a);
    }

    internal static unsafe void DestroyComPtrJ(ATL.ComPtrJ* a) {
        ReleaseComPtrBaseJ((ATL.ComPtrBaseJ*)a);
    }

    internal static unsafe void DestroyComPtrK(ATL.ComPtrK* a) {
        ReleaseComPtrBaseK((ATL.ComPtrBaseK*)a);
    }

    internal static unsafe void DestroyComPtrL(ATL.ComPtrL* a) {
        ReleaseComPtrBaseL((ATL.ComPtrBaseL*)a);
    }

    /// <summary>
    /// Destroys the link's embedded parts in a fixed order: the link-specific part at 408, then the
    /// parameters at 460, the group parameters at 444 and the resettable part at 424, and last the
    /// CObject part, which shares offset 408 with the first.
    /// </summary>
    internal static unsafe void ReleaseLinkResources(COCKLink* a) {
        DestructLinkBase((COCKLink*)((nint)a + 408));
        ClearOckLinkParameters((COCKLinkParameters*)((nint)a + 460));
        DestructGroupParameters((COPCGroupParameters*)((nint)a + 444));
        DestructResetable((CResetable*)((nint)a + 424));
        DestructObject((CObject*)((nint)a + 408));
    }

    /// <summary>
    /// Opens all five batching windows at once. Each flag from 84 to 88 must still be clear. The
    /// two topic tables at 120 and 92 are emptied before their flags go up, while the element lists
    /// at 148, 176 and 204 must already be empty. Each flag is set right after its own checks, so a
    /// throw part way through leaves the earlier windows open.
    /// </summary>
    internal static unsafe void ActivateLink(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        int c;
        if (*(byte*)((nint)a + 84) != 0) {
            AfxThrowInvalidArgException();
        }
        ClearTable((KeyedTable*)((nint)a + 120));
        *(byte*)((nint)a + 84) = 1;
        if (*(byte*)((nint)a + 85) != 0) {
            AfxThrowInvalidArgException();
        }
        ClearTable((KeyedTable*)((nint)a + 92));
        *(byte*)((nint)a + 85) = 1;
        if (*(byte*)((nint)a + 86) != 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 148)) == 0) {
            AfxThrowInvalidArgException();
        }
        *(byte*)((nint)a + 86) = 1;
        if (*(byte*)((nint)a + 87) != 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 176)) == 0) {
            AfxThrowInvalidArgException();
        }
        *(byte*)((nint)a + 87) = 1;
        // @as is 1 only when the flag at 88 is clear, so this is the same closed-window check as
        // the four above.
        int @as;
        if (*(byte*)((nint)a + 88) == 0)
            @as = 1;
        else
            @as = 0;
        c = @as;
        if (c == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 204)) == 0) {
            AfxThrowInvalidArgException();
        }
        *(byte*)((nint)a + 88) = 1;
    }

    /// <summary>
    /// Checks that no batching window is open, throwing on the first set flag among 84 to 88; it
    /// changes nothing.
    /// </summary>
    internal static unsafe void ValidateLinkFlags(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 84) != 0) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 85) != 0) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 86) != 0) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 87) != 0) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 88) != 0) {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Closes the window at flag 84. Topics queued in the table at 120 go to ProcessReadTopics with
    /// the server and are then cleared; when IsTxEmpty reports the table empty, both calls are
    /// skipped. Calling this while the window is closed throws, and ActivateLink throws while the
    /// flag is still set, so this must run before the next activation.
    /// </summary>
    internal static unsafe void ConnectServer(COCKLink* a, IOPCServer* pServer) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pServer == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 84) == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsTxEmpty((TopicSet*)((nint)a + 120)) == 0) {
            ProcessReadTopics(a, pServer, (TopicSet*)((nint)a + 120));
            ClearTable((KeyedTable*)((nint)a + 120));
        }
        *(byte*)((nint)a + 84) = 0;
    }

    /// <summary>
    /// Same pattern for flag 85 and the table at 92, except the batch goes to ProcessTopicSet;
    /// pServer is checked but not passed on.
    /// </summary>
    internal static unsafe void ConnectGroupServer(COCKLink* a, IOPCServer* pServer) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pServer == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 85) == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsTxEmpty((TopicSet*)((nint)a + 92)) == 0) {
            ProcessTopicSet(a, (TopicSet*)((nint)a + 92));
            ClearTable((KeyedTable*)((nint)a + 92));
        }
        *(byte*)((nint)a + 85) = 0;
    }

    /// <summary>
    /// Flushes the element list at 148 as an ItemsA request through SubmitRequest, clears it and
    /// closes window 86. RequestItemsB and RequestItemsC do the same for 176 with flag 87 and 204
    /// with flag 88, using their own request types. Each throws if its window is not open.
    /// </summary>
    internal static unsafe void RequestItemsA(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 86) == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 148)) == 0) {
            SubmitRequest(a, tagOCKREQUESTTYPE.ItemsA, (ElementRef*)((nint)a + 148));
            ClearElementRef((ElementRef*)((nint)a + 148));
        }
        *(byte*)((nint)a + 86) = 0;
    }

    internal static unsafe void RequestItemsB(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 87) == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 176)) == 0) {
            SubmitRequest(a, tagOCKREQUESTTYPE.ItemsB, (ElementRef*)((nint)a + 176));
            ClearElementRef((ElementRef*)((nint)a + 176));
        }
        *(byte*)((nint)a + 87) = 0;
    }

    internal static unsafe void RequestItemsC(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 88) == 0) {
            AfxThrowInvalidArgException();
        }
        if (IsElementRefEmpty((ElementRef*)((nint)a + 204)) == 0) {
            SubmitRequest(a, tagOCKREQUESTTYPE.ItemsC, (ElementRef*)((nint)a + 204));
            ClearElementRef((ElementRef*)((nint)a + 204));
        }
        *(byte*)((nint)a + 88) = 0;
    }

    /// <summary>
    /// Same two-step teardown as ReleaseItemDescriptor, applied to the embedded part at offset 192.
    /// </summary>
    internal static unsafe void ReleaseTopicDynamics(COCKTopicDynamics* a) {
        DestructTopicDynamicsBase((COCKTopicDynamics*)((nint)a + 192));
        DestructObject((CObject*)((nint)a + 192));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanApplyMode(COCKLink* a, int Function, COCKMode* Mode) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        bool b;
        // Maps a function code to the mode permission it needs. c is Function minus one, so codes
        // 1, 2 and 7 to 10 consult GetAllowSynchronousMethod, codes 3 to 6 and 11 to 14 consult
        // GetAllowAsynchronousMethod, and any other code, zero and negatives included, throws.
        // Example: Function 7 gives c = 6, which takes the synchronous branch.
        int c = Function;
        c = c - 1;
        switch (c) {
        case 0:
        case 1:
        case 6:
        case 7:
        case 8:
        case 9:
            b = GetAllowSynchronousMethod((COCKModeParameters*)Mode);
            break;
        case 2:
        case 3:
        case 4:
        case 5:
        case 10:
        case 11:
        case 12:
        case 13:
            b = GetAllowAsynchronousMethod((COCKModeParameters*)Mode);
            break;
        default:
            // e is zero here, so this branch always throws before b is returned.
            int e = 0;
            if (e == 0) {
                AfxThrowInvalidArgException();
            }
            b = false;
            break;
        }
        return b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetFunctionState(COCKLink* a, int Function) {
        bool b;
        // Uses the same code numbering as CanApplyMode. Codes 1–2 test the smart pointer at 352
        // and codes 7–10 the one at 356 against 0. Codes 3–4, 5–6 and 11–14 read the bytes at 332,
        // 333 and 334. Codes outside 1 to 14 throw. There is no null check on a here, so callers
        // must pass a valid link.
        int c = Function;
        c = c - 1;
        switch (c) {
        case 0:
        case 1:
            b = CompareComPtrBaseE((ATL.ComPtrBaseE*)((nint)a + 352), 0);
            break;
        case 2:
        case 3:
            b = *(byte*)((nint)a + 332) != 0;
            break;
        case 4:
        case 5:
            b = *(byte*)((nint)a + 333) != 0;
            break;
        case 6:
        case 7:
        case 8:
        case 9:
            b = CompareComPtrBaseF((ATL.ComPtrBaseF*)((nint)a + 356), 0);
            break;
        case 10:
        case 11:
        case 12:
        case 13:
            b = *(byte*)((nint)a + 334) != 0;
            break;
        default:
            int e = 0;
            if (e == 0) {
                AfxThrowInvalidArgException();
            }
            b = false;
            break;
        }
        return b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeMaxAge(COCKLink* a, int Function, COCKMode* Mode, COCKTopicDynamics* TopicDynamics, long LongTickCount, uint* MaxAge) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        *MaxAge = 0;
        bool b;
        // Decides the value age to request for one function and whether the call may go ahead.
        // *MaxAge is zeroed first, so any path that returns true without setting it reports 0.
        // Only codes 1, 3, 5, 7 and 11 look at the mode; codes 2, 4, 6, 8, 9, 10, 12, 13 and 14
        // return true with 0, and codes outside 1 to 14 throw.
        int c = Function;
        c = c - 1;
        int e;
        switch (c) {
        case 0:
        case 2:
        case 4:
        case 6:
        case 10:
            int i;
            uint l;
            // For a data source of 0, the age comes from timing: l is the smaller of the desired
            // and maximum value ages, so 500 and 1000 give 500. When the topic has a last poll
            // tick and IsLongIntervalOver returns zero for that tick, l and the current tick,
            // MaxAge becomes uint.MaxValue (0xFFFFFFFF), except for codes 5 and 11, which keep 0.
            // OPC_DS_CACHE always gives uint.MaxValue and OPC_DS_DEVICE gives 0.
            tagOPCDATASOURCE p = GetDataSource((COCKModeParameters*)Mode);
            if (p == 0) {
                uint r;
                if (GetDesiredValueAge((COCKModeParameters*)Mode) < GetMaximumValueAge((COCKModeParameters*)Mode))
                    r = GetDesiredValueAge((COCKModeParameters*)Mode);
                else
                    r = GetMaximumValueAge((COCKModeParameters*)Mode);
                l = r;
                if (HasLastPollTick(TopicDynamics) && IsLongIntervalOver(GetLastPollTick(TopicDynamics), l, LongTickCount) == 0 && Function != 5 && Function != 11)
                    *MaxAge = unchecked((uint)-1);
            }
            else if (p == tagOPCDATASOURCE.OPC_DS_CACHE)
                *MaxAge = unchecked((uint)-1);
            else if (p == tagOPCDATASOURCE.OPC_DS_DEVICE)
                *MaxAge = 0;
            else {
                // Any data source other than 0, OPC_DS_CACHE and OPC_DS_DEVICE ends here and
                // throws, because i is zero.
                i = 0;
                if (i == 0) {
                    AfxThrowInvalidArgException();
                }
            }
            // Codes 5 and 11 cannot go ahead with an age of uint.MaxValue: they return false, and
            // that age stays in *MaxAge. For these codes the value can only come from
            // OPC_DS_CACHE, since the source-0 branch skips it; the inner check throws if the
            // source is 0.
            if (Function == 5 || Function == 11) {
                if (*MaxAge == unchecked((uint)-1)) {
                    if (GetDataSource((COCKModeParameters*)Mode) == 0) {
                        AfxThrowInvalidArgException();
                    }
                    b = false;
                    break;
                }
            }
            b = true;
            break;
        case 1:
        case 3:
        case 5:
        case 7:
        case 9:
        case 11:
        case 13:
            b = true;
            break;
        case 8:
        case 12:
            b = true;
            break;
        default:
            e = 0;
            if (e == 0) {
                AfxThrowInvalidArgException();
            }
            b = false;
            break;
        }
        return b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPendingWork(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Throws if any batching window is still open, so every batch must be flushed first. The
        // result is true only when flag B at 72 is set and IsTxEmpty reports nonzero for the topic
        // set at 232.
        int b;
        if (HasAnyFlagSet(a)) {
            AfxThrowInvalidArgException();
        }
        int i;
        if (IsFlagBSet(a)) {
            if (IsTxEmpty((TopicSet*)((nint)a + 232)) != 0)
                i = 1;
            else
                i = 0;
        }
        else
            i = 0;
        b = i;
        return b != 0;
    }

    /// <summary>
    /// Queues a topic into the batch at 120 while window 84 is open, but skips it when
    /// ContainsTopic finds it in the batch at 92. Together with AddTopicToQueueB, this keeps these
    /// two methods from placing one topic in both batches.
    /// </summary>
    internal static unsafe void AddTopicToQueueA(COCKLink* a, COCKTopic* pTopic) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 84) == 0) {
            AfxThrowInvalidArgException();
        }
        if (ContainsTopic((TopicSet*)((nint)a + 92), pTopic) == 0)
            SetTxTopic((TopicSet*)((nint)a + 120), pTopic);
    }

    /// <summary>
    /// Mirrors AddTopicToQueueA for window 85 and the batch at 92, checking the batch at 120
    /// instead. RegisterTopicAdvise and UpdateTopicAdvise run for every topic passed in, even one
    /// skipped because it is already in the batch at 120.
    /// </summary>
    internal static unsafe void AddTopicToQueueB(COCKLink* a, COCKTopic* pTopic) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        if (*(byte*)((nint)a + 85) == 0) {
            AfxThrowInvalidArgException();
        }
        if (ContainsTopic((TopicSet*)((nint)a + 120), pTopic) == 0) {
            SetTxTopic((TopicSet*)((nint)a + 92), pTopic);
        }
        RegisterTopicAdvise(a, pTopic);
        UpdateTopicAdvise(a, pTopic);
    }

    /// <summary>
    /// This handler, OnServerStatusCodeChanged and the four On*FlagChanged handlers only reject a
    /// null link; the old value is not used.
    /// </summary>
    internal static unsafe void OnClientStateChanged(COCKLink* a, tagCLIENTSTATE OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void OnErrorCodeChanged(COCKLink* a, int ErrorCode) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // InitializeLink, StartLink and RefreshLink all report their result code through this
        // path.
        ApplyErrorCode(a, ErrorCode);
    }

    internal static unsafe void OnServerStatusCodeChanged(COCKLink* a, int OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void OnLinkStateChanged(COCKLink* a, tagOCKLINKSTATE OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // The four derived flags are recomputed from the state at 68 before NotifyLinkState runs,
        // so they already match the new state at that point.
        UpdateConnectedFlag(a);
        UpdateActiveFlag(a);
        UpdateDisconnectedFlag(a);
        UpdateSuspendedFlag(a);
        NotifyLinkState(a, *(tagOCKLINKSTATE*)((nint)a + 68));
    }

    internal static unsafe void UpdateConnectedFlag(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Connected holds for every state except Idle.
        SetConnectedFlag(a, *(tagOCKLINKSTATE*)((nint)a + 68) != tagOCKLINKSTATE.Idle);
    }

    internal static unsafe void UpdateActiveFlag(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        tagOCKLINKSTATE state = *(tagOCKLINKSTATE*)((nint)a + 68);
        // The double negative reduces to: active while the state is Starting, Failed or Active.
        SetActiveFlag(a, !(state != tagOCKLINKSTATE.Starting && state != tagOCKLINKSTATE.Failed && state != tagOCKLINKSTATE.Active));
    }

    internal static unsafe void UpdateSuspendedFlag(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Suspended follows the Active state, and the next method ties Disconnected to the Failed
        // state.
        SetSuspendedFlag(a, *(tagOCKLINKSTATE*)((nint)a + 68) == tagOCKLINKSTATE.Active);
    }

    internal static unsafe void UpdateDisconnectedFlag(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        SetDisconnectedFlag(a, *(tagOCKLINKSTATE*)((nint)a + 68) == tagOCKLINKSTATE.Failed);
    }

    internal static unsafe void OnConnectedFlagChanged(COCKLink* a, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void OnActiveFlagChanged(COCKLink* a, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void OnSuspendedFlagChanged(COCKLink* a, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    internal static unsafe void OnDisconnectedFlagChanged(COCKLink* a, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Binds the link to a server and tries to connect. The server slot at 60 must still compare
    /// equal to 0, so a second call throws until that slot is cleared. The state goes to Starting
    /// before ConnectToServer runs, and its code passes through OnErrorCodeChanged. The result
    /// stored at 320 is read afterwards: a non-negative HRESULT gives Active and a negative one
    /// gives Failed.
    /// </summary>
    internal static unsafe void InitializeLink(COCKLink* a, IOPCServer* pServer) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pServer == null) {
            AfxThrowInvalidArgException();
        }
        if (!CompareServerPtrBase((ATL.ServerPtrBase*)((nint)a + 60), 0)) {
            AfxThrowInvalidArgException();
        }
        AttachServer((ATL.ServerPtr*)((nint)a + 60), pServer);
        SetLinkState(a, tagOCKLINKSTATE.Starting);
        OnErrorCodeChanged(a, ConnectToServer(a));
        if (GetHResultValue((CHResult*)((nint)a + 320)) >= 0)
            SetLinkState(a, tagOCKLINKSTATE.Active);
        else
            SetLinkState(a, tagOCKLINKSTATE.Failed);
    }

    internal static unsafe void ReleaseBuffer(ATL.BufferHolder* a) {
        ResetMultiQIPtrHolder((ATL.MultiQIPtrHolder*)a);
    }

    /// <summary>
    /// Brings the link down through Stopping to Idle and reports code 1. It requires flag D to be
    /// set and the topic set at 232 to be reported empty by IsTxEmpty.
    /// </summary>
    internal static unsafe void StartLink(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (!IsFlagDSet(a)) {
            AfxThrowInvalidArgException();
        }
        if (IsTxEmpty((TopicSet*)((nint)a + 232)) == 0) {
            AfxThrowInvalidArgException();
        }
        // Flag A is read before the first SetLinkState call, so whether ShutdownLink runs depends
        // on its value before the state changes.
        bool shutdown = IsFlagASet(a);
        SetLinkState(a, tagOCKLINKSTATE.Stopping);
        if (shutdown)
            ShutdownLink(a);
        SetLinkState(a, tagOCKLINKSTATE.Idle);
        OnErrorCodeChanged(a, 1);
    }

    internal static unsafe void RefreshLink(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Does nothing unless flag D is set. With no item-management pointer at 336, the link
        // drops to Idle with code 1. Otherwise, a topic set reported empty needs flag B, and a
        // non-empty one goes to ProcessTopicSet, which must leave it empty. Every branch then
        // requires flag B, so a clear flag B throws even after the move to Idle.
        if (IsFlagDSet(a)) {
            TopicSet* topics = (TopicSet*)((nint)a + 232);
            if (CompareItemMgtPtrBase((ATL.ItemMgtPtrBase*)((nint)a + 336), 0)) {
                SetLinkState(a, tagOCKLINKSTATE.Idle);
                OnErrorCodeChanged(a, 1);
            }
            else if (IsTxEmpty(topics) != 0) {
                if (!IsFlagBSet(a)) {
                    AfxThrowInvalidArgException();
                }
            }
            else {
                ProcessTopicSet(a, topics);
                if (IsTxEmpty(topics) == 0) {
                    AfxThrowInvalidArgException();
                }
            }
            if (!IsFlagBSet(a)) {
                AfxThrowInvalidArgException();
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetTopic(COCKLink* a, uint Handle, COCKTopic** pTopic) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Looks up the handle through the owning client and succeeds only if the topic found
        // belongs to this link. A topic owned by another link goes to ReleaseTopicPointer and
        // false is returned. *pTopic holds whatever LookupTopic wrote, so use it only when the
        // result is true.
        COCKClient* client = *(COCKClient**)((nint)a + 56);
        if (client == null) {
            AfxThrowInvalidArgException();
        }
        bool b = false;
        if (LookupTopic(client, Handle, pTopic)) {
            if (GetLink(*pTopic) == a)
                b = true;
            else
                ReleaseTopicPointer(client, pTopic);
        }
        return b;
    }

    /// <summary>
    /// Ties a topic that has no link to this one: it sets the topic's link, gets a handle from the
    /// client, stores it as the topic's client handle, and adds the topic to the set at 232. The
    /// link and handle are written before the membership check, so a topic already in the set
    /// throws after they have changed.
    /// </summary>
    internal static unsafe void AttachTopic(COCKLink* a, COCKTopic* pTopic) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        if (GetLink(pTopic) != null) {
            AfxThrowInvalidArgException();
        }
        SetLink(pTopic, a);
        COCKClient* client = *(COCKClient**)((nint)a + 56);
        if (client == null) {
            AfxThrowInvalidArgException();
        }
        SetClientHandle(pTopic, GetTopicHandle(client, pTopic));
        if (ContainsTopic((TopicSet*)((nint)a + 232), pTopic) != 0) {
            AfxThrowInvalidArgException();
        }
        SetTxTopicChecked((TopicSet*)((nint)a + 232), pTopic);
    }

    /// <summary>
    /// Undoes AttachTopic in reverse order. The topic must belong to this link, RequireTxTopic is
    /// applied to the set at 232, the client drops the topic's handle, and finally the topic's
    /// handle is zeroed and its link cleared.
    /// </summary>
    internal static unsafe void DetachTopic(COCKLink* a, COCKTopic* pTopic) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        if (GetLink(pTopic) != a) {
            AfxThrowInvalidArgException();
        }
        RequireTxTopic((TopicSet*)((nint)a + 232), pTopic);
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        COCKClient* client = *(COCKClient**)((nint)a + 56);
        if (client == null) {
            AfxThrowInvalidArgException();
        }
        RemoveTopicHandle(client, GetClientHandle(pTopic));
        if (pTopic == null) {
            AfxThrowInvalidArgException();
        }
        SetClientHandle(pTopic, 0u);
        SetLink(pTopic, null);
    }

    /// <summary>
    /// These accessors read fixed fields of the link: the client at 56, client state at 64, link
    /// state at 68, client handle at 76, server handle at 80 and server flags at 328, plus the
    /// result object at 320 through GetHResultValue. Each throws on a null link.
    /// </summary>
    internal static unsafe COCKClient* GetClient(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(COCKClient**)((nint)a + 56);
    }

    internal static unsafe tagCLIENTSTATE GetClientState(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(tagCLIENTSTATE*)((nint)a + 64);
    }

    internal static unsafe uint GetClientHandle(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((nint)a + 76);
    }

    internal static unsafe int GetLinkResult(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return GetHResultValue((CHResult*)((nint)a + 320));
    }

    internal static unsafe tagOCKLINKSTATE GetLinkState2(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(tagOCKLINKSTATE*)((nint)a + 68);
    }

    internal static unsafe uint GetServerFlags(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((nint)a + 328);
    }

    internal static unsafe uint GetServerHandle(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(uint*)((nint)a + 80);
    }

    /// <summary>
    /// Flags A to D are single bytes at 75, 72, 74 and 73; any nonzero byte counts as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFlagASet(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 75) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFlagBSet(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 72) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFlagCSet(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 74) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFlagDSet(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 73) != 0;
    }

    /// <summary>
    /// The setters store raw values without validation. SetClient accepts null, after which
    /// TryGetTopic, AttachTopic and DetachTopic throw.
    /// </summary>
    internal static unsafe void SetClient(COCKLink* a, COCKClient* pClient) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        *(COCKClient**)((nint)a + 56) = pClient;
    }

    internal static unsafe void SetClientHandle(COCKLink* a, uint ClientHandle) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        *(uint*)((nint)a + 76) = ClientHandle;
    }

    internal static unsafe void SetServerHandle(COCKLink* a, uint ServerHandle) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        *(uint*)((nint)a + 80) = ServerHandle;
    }

    /// <summary>
    /// True while any window opened by ActivateLink is still open; HasPendingWork requires this to
    /// be false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAnyFlagSet(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        return *(byte*)((nint)a + 84) != 0 || *(byte*)((nint)a + 85) != 0 || *(byte*)((nint)a + 86) != 0
            || *(byte*)((nint)a + 87) != 0 || *(byte*)((nint)a + 88) != 0;
    }

    internal static unsafe char* GetLinkName(COCKLink* a) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Returns GetNameChars for the name buffer embedded at offset 404.
        return GetNameChars((NameBuffer*)((nint)a + 404));
    }

    /// <summary>
    /// The wrapper's first field is the interface pointer. GetStream reads it, GetStreamAddress
    /// returns its address so a callee can write a new pointer straight into the wrapper, and
    /// GetStreamAccess reinterprets the same field.
    /// </summary>
    internal static unsafe IStream* GetStream(ATL.StreamPtr* a) {
        return *(IStream**)a;
    }

    internal static unsafe IStream** GetStreamAddress(ATL.StreamPtr* a) {
        return (IStream**)a;
    }

    internal static unsafe ATL.StreamPtrAccess* GetStreamAccess(ATL.StreamPtr* a) {
        return *(ATL.StreamPtrAccess**)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDifferentStream(ATL.StreamPtr* a, IStream* pT) {
        // Negates IsSameStream, with the wrapper viewed as a StreamRef.
        return !IsSameStream((StreamRef*)a, pT);
    }

    /// <summary>
    /// Initializes the base part with nNull and returns the same pointer so the call can be
    /// chained.
    /// </summary>
    internal static unsafe ATL.ServerPtr* InitTzBase(ATL.ServerPtr* a, int nNull) {
        InitServerPtrBase((ATL.ServerPtrBase*)a, nNull);
        return a;
    }

    internal static unsafe IConnectionPointContainer** GetContainerAddress(ATL.ContainerPtr* a) {
        return (IConnectionPointContainer**)a;
    }

    internal static unsafe void ValidateHandle(TransactionTable* a, uint Handle) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Throws unless the table knows the handle; there is no return value to check.
        if (!IsKnownHandle(a, Handle)) {
            AfxThrowInvalidArgException();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryBeginTransaction(TransactionTable* a, uint Handle, COCKTransaction** Object) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Handle 0 is rejected before the lock is taken.
        if (Handle == 0)
            return false;
        // On success the table stays locked and the caller must later call EndTransaction, which
        // is the only unlock. On failure the lock is released here, so EndTransaction must not
        // follow.
        LockTable(a);
        bool found = TryGetValue((IntKeyMap*)a, Handle, Object) != 0;
        if (!found)
            UnlockTable(a);
        return found;
    }

    internal static unsafe void EndTransaction(TransactionTable* a, COCKTransaction* Object) {
        if (a == null) {
            AfxThrowInvalidArgException();
        }
        // Releases the lock held since a successful TryBeginTransaction; Object is not used.
        UnlockTable(a);
    }

    internal static unsafe ATL.ItemMgtPtr* InitItemMgtPtr(ATL.ItemMgtPtr* a) {
        InitItemMgtPtrBase((ATL.ItemMgtPtrBase*)a);
        return a;
    }

    internal static unsafe IOPCItemMgt* AssignItemMgtPtr(ATL.ItemMgtPtr* a, IOPCItemMgt* lp) {
        // Assigns only when lp differs from the held pointer, through ATL's AtlComPtrAssign, which
        // references lp, releases the old pointer and returns lp. Assigning the pointer already
        // held skips that and returns it through GetItemMgtPointer.
        if (DiffersFromItemMgtPtrBase((ATL.ItemMgtPtrBase*)a, lp))
            return (IOPCItemMgt*)AtlComPtrAssign((IUnknown**)a, (IUnknown*)lp);
        return GetItemMgtPointer((ATL.ItemMgtPtrBase*)a);
    }
}
