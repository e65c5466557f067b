/*
 * Reads and writes fields of native topic, transaction and group-parameter structures by fixed
 * byte offsets from a raw pointer. It also initialises and releases OPC structures and result
 * arrays whose memory comes from the COM task allocator. Most topic accessors first throw through
 * AfxThrowInvalidArgException on a null pointer and then read or write one slot, so a getter and
 * its setter must agree on the offset: client 268, link 272, client handle 276, dynamic client
 * 404, reference count 408. AddReference and ReleaseReference keep the count at 408 and call into
 * the dynamic client when the count moves between 0 and 1. The Init/Done pairs leave pointers null
 * and variants initialised so that the later Done or Free calls can release them. The Free*Vector
 * helpers run Done on each element before freeing the array itself.
 */
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1 {
    /// <summary>
    /// Tears down the embedded parts in a fixed order: the part at 448, the dirty-flag part at 500,
    /// the group parameters at 488 and the resetable base at 464. The object base, which shares
    /// offset 448 with the first part, is destroyed last.
    /// </summary>
    internal unsafe static void ResetTopicMembers(COCKTopic* topic) {
        DestructOckTopicPart((COCKTopic*)&((byte*)topic)[448]);
        DestructDirtyFlagPart((CDirtyFlag*)&((byte*)topic)[500]);
        DestructGroupParameters((COPCGroupParameters*)&((byte*)topic)[488]);
        DestructResetableBase((CResetable*)&((byte*)topic)[464]);
        DestructObjectBase((CObject*)&((byte*)topic)[448]);
    }
    internal unsafe static void OnLinkStateChanging(COCKTopic* topic, tagOCKLINKSTATE OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void OnVtqChanging(COCKTopic* topic, ItemValue* OldVTQ, int OldErrorCode) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void OnTopicStateChanged(COCKTopic* topic, tagOCKTOPICSTATE OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        // Runs the four helpers on the topic in this order. The old state argument is not passed
        // to any of them.
        osr(topic);
        oss(topic);
        osu(topic);
        ost(topic);
    }
    /// <summary>
    /// Delegates to osz after the null check. GetBaseHandle and GetRevision follow the same pattern
    /// with otb and otd.
    /// </summary>
    internal unsafe static uint GetSequenceNumber(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return osz(topic);
    }
    internal unsafe static uint GetBaseHandle(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return otb(topic);
    }
    internal unsafe static uint GetRevision(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return otd(topic);
    }
    internal unsafe static void OnTimestampChanging(COCKTopic* topic, long OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void OnActiveChanging(COCKTopic* topic, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void ValidateActiveState(COCKTopic* topic, [MarshalAs(UnmanagedType.U1)] bool OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        // Passes the value of the event slot at 328 and the current active-flag byte at 296 to
        // kyb, and throws the invalid-argument exception when kyb returns 0. OldValue plays no
        // part in the check.
        if (kyb(GetSynEventValue((EventSlot*)&((byte*)topic)[328]), ((byte*)topic)[296]) == 0) {
            if (0 == 0) {
                AfxThrowInvalidArgException();
            }
        }
    }
    /// <summary>
    /// The client pointer sits at 268, next to the link at 272 and the client handle at 276.
    /// SetClient, SetLink and SetClientHandle write these same slots as 4-byte integers.
    /// </summary>
    internal unsafe static COCKClient* GetClient(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return *(COCKClient**)&((byte*)topic)[268];
    }
    internal unsafe static uint GetClientHandle(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (uint)(*(int*)&((byte*)topic)[276]);
    }
    internal unsafe static tagCLIENTSTATE GetClientState(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        // The client, link and topic states are stored as 4-byte integers at 284, 288 and 292 and
        // cast straight to the enum. Any stored integer comes back unchanged, even one that is not
        // a named member.
        return (tagCLIENTSTATE)(*(int*)&((byte*)topic)[284]);
    }
    internal unsafe static int GetResultCode(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetHResultValue((CHResult*)&((byte*)topic)[352]);
    }
    internal unsafe static COCKLink* GetLink(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return *(COCKLink**)&((byte*)topic)[272];
    }
    internal unsafe static tagOCKLINKSTATE GetLinkState(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (tagOCKLINKSTATE)(*(int*)&((byte*)topic)[288]);
    }
    internal unsafe static tagOCKTOPICSTATE GetTopicState(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (tagOCKTOPICSTATE)(*(int*)&((byte*)topic)[292]);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsActive(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return ((byte*)topic)[296] != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsPersistent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return ((byte*)topic)[298] != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasFirstEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (*(long*)&((byte*)topic)[136]) != 0L;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasSecondEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (*(long*)&((byte*)topic)[152]) != 0L;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasThirdEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return (*(long*)&((byte*)topic)[144]) != 0L;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsSuspended(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return ((byte*)topic)[297] != 0;
    }
    /// <summary>
    /// The changing hook and the changed hook both call UpdateDefaultQuality, so the value at 364
    /// is recomputed on both sides of the change.
    /// </summary>
    internal unsafe static void OnRequestedQualityChanging(COCKTopic* topic, ushort OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        UpdateDefaultQuality(topic);
    }
    internal unsafe static void SetClient(COCKTopic* topic, COCKClient* pClient) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[268] = unchecked((int)pClient);
    }
    internal unsafe static void SetClientHandle(COCKTopic* topic, uint ClientHandle) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[276] = unchecked((int)ClientHandle);
    }
    internal unsafe static void SetLink(COCKTopic* topic, COCKLink* pLink) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[272] = unchecked((int)pLink);
    }
    internal unsafe static void OnRequestedQualityChanged(COCKTopic* topic, ushort OldValue) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        UpdateDefaultQuality(topic);
    }
    /// <summary>
    /// Writes the 4-byte slot at 360, which lies between the result object at 352 and the default
    /// quality at 364.
    /// </summary>
    internal unsafe static void SetServerHandle(COCKTopic* topic, uint ServerHandle) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[360] = unchecked((int)ServerHandle);
    }
    /// <summary>
    /// Throws if the count at 408 is already below 1, so a release never drives it negative. After
    /// the decrement, a count that reaches 0 hands the topic back to the dynamic client at 404
    /// through ReturnTopicToClient; with no dynamic client set, the count simply stays at 0.
    /// Example: a count of 1 with a dynamic client set becomes 0 and the topic is returned.
    /// </summary>
    internal unsafe static void ReleaseReference(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)&((byte*)topic)[408]) < 1) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[408] = *(int*)&((byte*)topic)[408] - 1;
        if ((*(int*)&((byte*)topic)[408]) == 0 && (*(COCKClient**)&((byte*)topic)[404]) != null) {
            ReturnTopicToClient(*(COCKClient**)&((byte*)topic)[404], topic);
        }
    }
    /// <summary>
    /// Notifies the dynamic client only on the 0-to-1 step, and does so before incrementing, so
    /// NotifyTopicReferenced sees a count of 0. A count of 2 just becomes 3 with no call. A
    /// negative count throws first.
    /// </summary>
    internal unsafe static void AddReference(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)&((byte*)topic)[408]) < 0) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)&((byte*)topic)[408]) == 0 && (*(COCKClient**)&((byte*)topic)[404]) != null) {
            NotifyTopicReferenced(*(COCKClient**)&((byte*)topic)[404], topic);
        }
        *(int*)&((byte*)topic)[408] = *(int*)&((byte*)topic)[408] + 1;
    }
    /// <summary>
    /// The dynamic client at 404 is a separate slot from the client at 268, and the
    /// reference-counting methods call back into this one.
    /// </summary>
    internal unsafe static COCKClient* GetDynamicClient(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return *(COCKClient**)&((byte*)topic)[404];
    }
    internal unsafe static void SetDynamicClient(COCKTopic* topic, COCKClient* pDynamicClient) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(int*)&((byte*)topic)[404] = unchecked((int)pDynamicClient);
    }
    /// <summary>
    /// Uses the 16-bit value at 256 unless it is zero, in which case it falls back to the value at
    /// 258, and stores the choice at 364. Example: 0 at 256 and 192 at 258 store 192, while 64 at
    /// 256 stores 64 whatever 258 holds.
    /// </summary>
    internal unsafe static void UpdateDefaultQuality(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        ushort quality;
        if (*(ushort*)&((byte*)topic)[256] == 0) {
            quality = *(ushort*)&((byte*)topic)[258];
        } else {
            quality = *(ushort*)&((byte*)topic)[256];
        }
        *(ushort*)&((byte*)topic)[364] = quality;
    }
    /// <summary>
    /// Each event getter resolves a different EventSlot through GetSynEvent: data change at 332,
    /// shutdown at 312, read complete at 336, write complete at 392, cancel at 400 and timeout at
    /// 396.
    /// </summary>
    internal unsafe static CAbstractSynEvent* GetDataChangeEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[332]);
    }
    internal unsafe static CAbstractSynEvent* GetShutdownEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[312]);
    }
    internal unsafe static CAbstractSynEvent* GetReadCompleteEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[336]);
    }
    internal unsafe static CAbstractSynEvent* GetWriteCompleteEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[392]);
    }
    internal unsafe static CAbstractSynEvent* GetCancelEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[400]);
    }
    internal unsafe static CAbstractSynEvent* GetTimeoutEvent(COCKTopic* topic) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return GetSynEvent((EventSlot*)&((byte*)topic)[396]);
    }
    /// <summary>
    /// Keeps three pairs, each a flag byte plus an 8-byte value: 80/88, 104/112 and 120/128. Before
    /// ApplyTopicValue runs, the pair at 104/112 is copied down to 120/128 so that the older copy
    /// survives. Afterwards the pair at 80/88 is copied to 104/112. A value is copied only when its
    /// flag is set; with a clear flag, the old value stays in place but is marked absent.
    /// </summary>
    internal unsafe static void CommitValueUpdate(COCKTopic* topic, ItemValue* VTQ, int ErrorCode, IErrorInfo* pErrorInfo) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        ((byte*)topic)[120] = ((byte*)topic)[104];
        if (((byte*)topic)[104] != 0) {
            *(long*)&((byte*)topic)[128] = *(long*)&((byte*)topic)[112];
        }
        ApplyTopicValue(topic, VTQ, ErrorCode, pErrorInfo);
        ((byte*)topic)[104] = ((byte*)topic)[80];
        if (((byte*)topic)[80] != 0) {
            *(long*)&((byte*)topic)[112] = *(long*)&((byte*)topic)[88];
        }
    }
    /// <summary>
    /// Unlike CommitValueUpdate, this does not first copy 104/112 to 120/128. Instead, 128 is
    /// derived after the apply step as the newly copied value at 112 minus MaxAge. A MaxAge of
    /// uint.MaxValue returns early and leaves 120/128 untouched. Otherwise the flag at 104 must be
    /// set, or the invalid-argument exception is thrown.
    /// </summary>
    internal unsafe static void CommitValueUpdateWithAge(COCKTopic* topic, ItemValue* VTQ, uint MaxAge, int ErrorCode, IErrorInfo* pErrorInfo) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        ApplyTopicValue(topic, VTQ, ErrorCode, pErrorInfo);
        ((byte*)topic)[104] = ((byte*)topic)[80];
        if (((byte*)topic)[80] != 0) {
            *(long*)&((byte*)topic)[112] = *(long*)&((byte*)topic)[88];
        }
        if (MaxAge == uint.MaxValue) {
            return;
        }
        if (((byte*)topic)[104] == 0) {
            AfxThrowInvalidArgException();
        }
        ((byte*)topic)[120] = ((byte*)topic)[104];
        if (((byte*)topic)[104] != 0) {
            *(long*)&((byte*)topic)[128] = *(long*)&((byte*)topic)[112] - (long)MaxAge;
        }
    }
    internal unsafe static void ValidateUpdate(COCKTopic* topic, uint MaxAge, int ErrorCode, IErrorInfo* pErrorInfo) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void ValidateAgedUpdate(COCKTopic* topic, uint MaxAge, int ErrorCode, IErrorInfo* pErrorInfo) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void SetIsolatorName(COCKTopic* topic, char* LinkIsolator) {
        if (topic == (void*)null) {
            AfxThrowInvalidArgException();
        }
        AssignNativeString((NativeMovable*)&((byte*)topic)[280], LinkIsolator);
    }
    /// <summary>
    /// UnfixTopic on the fixable part at 200 runs before the client check, so it has already taken
    /// effect when a missing client at 268 raises the exception. The topic is removed from the
    /// client at 268, not from the dynamic client at 404.
    /// </summary>
    internal unsafe static void DisconnectFromClient(COCKTopic* topic) {
        UnfixTopic((CFixable*)&((byte*)topic)[200]);
        if ((*(COCKClient**)&((byte*)topic)[268]) == null) {
            AfxThrowInvalidArgException();
        }
        RemoveTopicFromClient((*(COCKClient**)&((byte*)topic)[268]), topic);
    }
    internal unsafe static void ValidateItemHandle(ItemBinding* binding) {
        if (binding == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void ValidateItemState(ItemBinding* binding) {
        if (binding == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    /// <summary>
    /// Destroys the item-binding part at 12 and then the object base at the same offset.
    /// ResetTopicParameters and ResetTransaction use the same part-then-base order at their own
    /// offsets.
    /// </summary>
    internal unsafe static void ReleaseItemBase(ItemBinding* binding) {
        DestructItemBindingPart((ItemBinding*)&((byte*)binding)[12]);
        DestructObjectBase((CObject*)&((byte*)binding)[12]);
    }
    internal unsafe static COCKConsumer* Identity(COCKConsumer* p) {
        return unchecked(p);
    }
    /// <summary>
    /// Two variants of type 1 (VT_NULL) count as equal without calling VarCmp, and differing type
    /// codes count as unequal. Only values of the same type reach VarCmp, which gets 1024 as its
    /// locale and 0 as its flags. Equality needs its result to be 1 (VARCMP_EQ); any other return,
    /// including an error code, yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AreVariantsEqual(CComVariant* variant, tagVARIANT* varSrc) {
        bool result;
        if ((*(ushort*)&((byte*)variant)[0]) == 1 && (*(ushort*)&((byte*)varSrc)[0]) == 1) {
            result = 1 != 0;
        } else if ((*(ushort*)&((byte*)variant)[0]) != (*(ushort*)&((byte*)varSrc)[0])) {
            result = 0 != 0;
        } else {
            result = VarCmp((tagVARIANT*)variant, varSrc, 1024, 0) == 1;
        }
        return result;
    }
    /// <summary>
    /// Walks the string with CharNextW and remembers the position just after the last backslash
    /// (92), slash (47) or colon (58). A null pointer or a string with no separator gives 0, and a
    /// string that ends in a separator gives its full length.
    /// </summary>
    internal unsafe static uint GetPathFileNameStart(char* lpszPathName) {
        uint result;
        if (lpszPathName == (void*)null) {
            result = 0;
        } else {
            char* current;
            char* next;
            char* nameStart = lpszPathName;
            current = lpszPathName;
            while ((*(ushort*)&((byte*)current)[0]) != 0) {
                next = CharNextW(current);
                if ((*(ushort*)&((byte*)current)[0]) == 92 || (*(ushort*)&((byte*)current)[0]) == 47 || (*(ushort*)&((byte*)current)[0]) == 58) {
                    nameStart = next;
                }
                current = unchecked(next);
            }
            // The pointers are subtracted as longs, which gives bytes, so the shift right by one
            // turns the result into UTF-16 units. Example: for C:\dir\file.txt the last backslash
            // is at index 6, the name starts at index 7, the byte difference is 14 and the result
            // is 7.
            result = (uint)(unchecked((int)unchecked((long)unchecked((int)unchecked(unchecked((long)nameStart - (long)lpszPathName))) >> 1)));
        }
        return result;
    }
    internal unsafe static void ResetTopicParameters(COCKTopicParameters* parameters) {
        ClearOckTopicParameters((COCKTopicParameters*)&((byte*)parameters)[16]);
        DestructGroupParameters((COPCGroupParameters*)&((byte*)parameters)[52]);
        DestructResetableBase((CResetable*)&((byte*)parameters)[32]);
        DestructObjectBase((CObject*)&((byte*)parameters)[16]);
    }
    /// <summary>
    /// Runs the same scan as GetPathFileNameStart and returns the same offset for every input.
    /// </summary>
    internal unsafe static uint GetPathBaseNameStart(char* lpszPathName) {
        uint result;
        if (lpszPathName == (void*)null) {
            result = 0;
        } else {
            char* current;
            char* next;
            char* nameStart = lpszPathName;
            current = lpszPathName;
            while ((*(ushort*)&((byte*)current)[0]) != 0) {
                next = CharNextW(current);
                if ((*(ushort*)&((byte*)current)[0]) == 92 || (*(ushort*)&((byte*)current)[0]) == 47 || (*(ushort*)&((byte*)current)[0]) == 58) {
                    nameStart = next;
                }
                current = unchecked(next);
            }
            result = (uint)(unchecked((int)unchecked((long)unchecked((int)unchecked(unchecked((long)nameStart - (long)lpszPathName))) >> 1)));
        }
        return result;
    }
    internal unsafe static void OnTransactionTypeChanging(COCKTransaction* transaction, tagOCKTRANSACTIONTYPE OldValue) {
        if (transaction == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void OnTransactionHandleChanging(COCKTransaction* transaction, uint OldValue) {
        if (transaction == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void OnTransactionStampChanging(COCKTransaction* transaction, uint OldValue) {
        if (transaction == (void*)null) {
            AfxThrowInvalidArgException();
        }
    }
    internal unsafe static void ResetTransaction(COCKTransaction* transaction) {
        DestructOckTransactionPart((COCKTransaction*)&((byte*)transaction)[48]);
        DestructObjectBase((CObject*)&((byte*)transaction)[48]);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ContainsItemResponse(COCKTransaction* transaction, uint ItemHandle, ObjectSlot* pTopicResponse) {
        if (transaction == (void*)null) {
            AfxThrowInvalidArgException();
        }
        // True when the response table has an entry for ItemHandle. The result is written through
        // pTopicResponse by LookupItemResponse.
        return LookupItemResponse((ItemResponseTable*)&((byte*)transaction)[20], ItemHandle, pTopicResponse) != 0;
    }
    /// <summary>
    /// Same scan and result as GetPathFileNameStart. Example: a/b has its slash at index 1, the
    /// name starts 4 bytes in, and the result is 2.
    /// </summary>
    internal unsafe static uint GetPathLeafOffset2(char* lpszPathName) {
        uint result;
        if (lpszPathName == (void*)null) {
            result = 0;
        } else {
            char* current;
            char* next;
            char* nameStart = lpszPathName;
            current = lpszPathName;
            while ((*(ushort*)&((byte*)current)[0]) != 0) {
                next = CharNextW(current);
                if ((*(ushort*)&((byte*)current)[0]) == 92 || (*(ushort*)&((byte*)current)[0]) == 47 || (*(ushort*)&((byte*)current)[0]) == 58) {
                    nameStart = next;
                }
                current = unchecked(next);
            }
            result = (uint)(unchecked((int)unchecked((long)unchecked((int)unchecked(unchecked((long)nameStart - (long)lpszPathName))) >> 1)));
        }
        return result;
    }
    /// <summary>
    /// Fills the deadband at 16, the locale at 8 and the update rate at 12 from rhs's getters, then
    /// returns parameters so the call can be chained like an assignment.
    /// </summary>
    internal unsafe static COPCGroupParameters* CopyGroupParameters(COPCGroupParameters* parameters, COPCGroupParameters* rhs) {
        if (parameters == (void*)null) {
            AfxThrowInvalidArgException();
        }
        *(float*)&((byte*)parameters)[16] = GroupParameters_GetPercentDeadband(rhs);
        *(uint*)&((byte*)parameters)[8] = GroupParameters_GetLocale(rhs);
        *(uint*)&((byte*)parameters)[12] = GroupParameters_GetRequestedUpdateRate(rhs);
        return parameters;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GroupParametersEqual(COPCGroupParameters* parameters, COPCGroupParameters* rhs) {
        if (parameters == (void*)null) {
            AfxThrowInvalidArgException();
        }
        // The stored float is widened to double before it is compared with the deadband getter's result. All three
        // fields must match for the parameters to be equal.
        return unchecked((double)(*(float*)&((byte*)parameters)[16])) == GroupParameters_GetPercentDeadband(rhs) && (*(uint*)&((byte*)parameters)[8]) == GroupParameters_GetLocale(rhs) && (*(uint*)&((byte*)parameters)[12]) == GroupParameters_GetRequestedUpdateRate(rhs);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GroupParametersDiffer(COPCGroupParameters* parameters, COPCGroupParameters* rhs) {
        if (parameters == (void*)null) {
            AfxThrowInvalidArgException();
        }
        return !(GroupParametersEqual(parameters, rhs));
    }
    internal unsafe static void ClearGroupParameters(COPCGroupParameters* parameters) {
        *(float*)&((byte*)parameters)[-28 + 16] = 0.0f;
        *(uint*)&((byte*)parameters)[-28 + 8] = 0;
        *(uint*)&((byte*)parameters)[-28 + 12] = 0;
    }
    /// <summary>
    /// Hands ss and the server-status structure that starts 4 bytes into status to
    /// CopyOPCServerStatus.
    /// </summary>
    internal unsafe static void CopyServerStatusFrom(COPCServerStatus* status, tagOPCSERVERSTATUS* ss) {
        if (status == (void*)null) {
            AfxThrowInvalidArgException();
        }
        COPCServerStatus* serverStatus;
        if (status != (void*)null) {
            serverStatus = (COPCServerStatus*)&((byte*)status)[4];
        } else {
            serverStatus = null;
        }
        CopyOPCServerStatus(ss, (tagOPCSERVERSTATUS*)serverStatus);
    }
    /// <summary>
    /// Same scan and result as GetPathFileNameStart. Example: dir\ ends in a separator, so the
    /// result is its length, 4.
    /// </summary>
    internal unsafe static uint GetPathSeparatorOffset2(char* lpszPathName) {
        uint result;
        if (lpszPathName == (void*)null) {
            result = 0;
        } else {
            char* current;
            char* next;
            char* nameStart = lpszPathName;
            current = lpszPathName;
            while ((*(ushort*)&((byte*)current)[0]) != 0) {
                next = CharNextW(current);
                if ((*(ushort*)&((byte*)current)[0]) == 92 || (*(ushort*)&((byte*)current)[0]) == 47 || (*(ushort*)&((byte*)current)[0]) == 58) {
                    nameStart = next;
                }
                current = unchecked(next);
            }
            result = (uint)(unchecked((int)unchecked((long)unchecked((int)unchecked(unchecked((long)nameStart - (long)lpszPathName))) >> 1)));
        }
        return result;
    }
    /// <summary>
    /// Frees the three task-allocated pointers at 0, 4 and 28 only when they are nonzero, then
    /// clears the variant at 40. InitOPCItemAttributes zeroes those slots and initialises the
    /// variant, so a structure that went through Init can come here even if nothing was filled in.
    /// </summary>
    internal unsafe static void DoneOPCItemAttributes(tagOPCITEMATTRIBUTES* Attributes) {
        if (*(uint*)&((byte*)Attributes)[0] != 0) {
            CoTaskMemFree(*(void**)&((byte*)Attributes)[0]);
        }
        if (*(uint*)&((byte*)Attributes)[4] != 0) {
            CoTaskMemFree(*(void**)&((byte*)Attributes)[4]);
        }
        if (*(uint*)&((byte*)Attributes)[28] != 0) {
            CoTaskMemFree(*(void**)&((byte*)Attributes)[28]);
        }
        VariantClear((tagVARIANT*)&((byte*)Attributes)[40]);
    }
    /// <summary>
    /// A nonzero Count with a null array throws, while a null array with Count 0 returns quietly.
    /// Each 28-byte element is released with DoneOPCItemDef before the array goes to CoTaskMemFree,
    /// so the element pointers are read while the array is still valid. The result, state and
    /// properties vectors follow the same rule with strides of 20, 32 and 16.
    /// </summary>
    internal unsafe static void FreeOPCItemDefVector(uint Count, tagOPCITEMDEF* pItemDefVector) {
        uint index;
        if (Count != 0 && pItemDefVector == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pItemDefVector == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            // The element offset is index times 28, so index 3 starts at byte 84.
            DoneOPCItemDef((tagOPCITEMDEF*)&((byte*)pItemDefVector)[(int)unchecked(unchecked(index * 28))]);
        }
        CoTaskMemFree((void*)pItemDefVector);
    }
    internal unsafe static void FreeOPCItemResultVector(uint Count, tagOPCITEMRESULT* pItemResultVector) {
        uint index;
        if (Count != 0 && pItemResultVector == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pItemResultVector == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            DoneOPCItemResult((tagOPCITEMRESULT*)&((byte*)pItemResultVector)[(int)unchecked(unchecked(index * 20))]);
        }
        CoTaskMemFree((void*)pItemResultVector);
    }
    internal unsafe static void FreeOPCItemStateVector(uint Count, tagOPCITEMSTATE* pItemStateVector) {
        uint index;
        if (Count != 0 && pItemStateVector == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pItemStateVector == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            DoneOPCItemState((tagOPCITEMSTATE*)&((byte*)pItemStateVector)[(int)unchecked(unchecked(index * 32))]);
        }
        CoTaskMemFree((void*)pItemStateVector);
    }
    /// <summary>
    /// Zeroes the 16 bytes of fields and initialises the variant at 16 for DoneOPCItemState to
    /// clear. This 32-byte layout matches the stride that FreeOPCItemStateVector and
    /// CleanUpOPCResults use.
    /// </summary>
    internal unsafe static void InitOPCItemState(tagOPCITEMSTATE* ItemState) {
        *(uint*)&((byte*)ItemState)[0] = 0;
        *(uint*)&((byte*)ItemState)[4] = 0;
        *(int*)&((byte*)ItemState)[8] = 0;
        *(ushort*)&((byte*)ItemState)[12] = 0;
        *(ushort*)&((byte*)ItemState)[14] = 0;
        VariantInit((tagVARIANT*)&((byte*)ItemState)[16]);
    }
    internal unsafe static void DoneOPCItemState(tagOPCITEMSTATE* ItemState) {
        VariantClear((tagVARIANT*)&((byte*)ItemState)[16]);
    }
    /// <summary>
    /// Frees the pointers at 0, 4 and 20 without checking them. CoTaskMemFree does nothing for
    /// null, so a definition fresh from InitOPCItemDef, where these are zero, passes through with
    /// no effect.
    /// </summary>
    internal unsafe static void DoneOPCItemDef(tagOPCITEMDEF* ItemDef) {
        CoTaskMemFree((void*)(*(char**)&((byte*)ItemDef)[0]));
        CoTaskMemFree((void*)(*(char**)&((byte*)ItemDef)[4]));
        CoTaskMemFree((void*)(*(char**)&((byte*)ItemDef)[20]));
    }
    internal unsafe static void DoneOPCItemResult(tagOPCITEMRESULT* ItemResult) {
        CoTaskMemFree((void*)(*(ushort**)&((byte*)ItemResult)[16]));
    }
    /// <summary>
    /// For each element, the quality at +12 is cleaned up through a pointer first, then read again
    /// and passed by value to CleanUpOPCValue and CleanUpOPCItemError, so those two steps see the
    /// quality after its cleanup. A nonzero Count with either array null throws, and a null array
    /// with Count 0 returns.
    /// </summary>
    internal unsafe static void CleanUpOPCResults(uint Count, tagOPCITEMSTATE* pItemValues, int* pErrors) {
        uint index;
        if (Count != 0 && pItemValues == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (Count != 0 && pErrors == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pItemValues == (void*)null || pErrors == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            CleanUpOPCQuality((ushort*)&((byte*)pItemValues)[(int)unchecked(unchecked(index * 32)) + 12]);
            CleanUpOPCValue(*(ushort*)&((byte*)pItemValues)[(int)unchecked(unchecked(index * 32)) + 12], (tagVARIANT*)&((byte*)pItemValues)[(int)unchecked(unchecked(index * 32)) + 16]);
            CleanUpOPCItemError(*(ushort*)&((byte*)pItemValues)[(int)unchecked(unchecked(index * 32)) + 12], unchecked((int*)&((byte*)pErrors)[(int)unchecked(unchecked(index * 4))]));
        }
    }
    /// <summary>
    /// Uses the same per-element order as the state-array overload, but takes quality, value and
    /// error from three parallel arrays with strides of 2, 16 and 4. Element 2 therefore uses bytes
    /// 4, 32 and 8.
    /// </summary>
    internal unsafe static void CleanUpOPCResults(uint Count, ushort* pQualities, tagVARIANT* pDataValues, int* pErrors) {
        uint index;
        if (Count != 0 && pQualities == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (Count != 0 && pDataValues == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (Count != 0 && pErrors == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pQualities == (void*)null || pDataValues == (void*)null || pErrors == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            CleanUpOPCQuality((ushort*)&((byte*)pQualities)[(int)unchecked(unchecked(index * 2))]);
            CleanUpOPCValue(*(ushort*)&((byte*)pQualities)[(int)unchecked(unchecked(index * 2))], (tagVARIANT*)&((byte*)pDataValues)[(int)unchecked(unchecked(index * 16))]);
            CleanUpOPCItemError(*(ushort*)&((byte*)pQualities)[(int)unchecked(unchecked(index * 2))], unchecked((int*)&((byte*)pErrors)[(int)unchecked(unchecked(index * 4))]));
        }
    }
    /// <summary>
    /// Nulls the two string pointers and zeroes every other field except the 4-byte int at 8, which
    /// starts at 1.
    /// </summary>
    internal unsafe static void InitOPCItemDef(tagOPCITEMDEF* ItemDef) {
        *(char**)&((byte*)ItemDef)[0] = unchecked((char*)0);
        *(char**)&((byte*)ItemDef)[4] = unchecked((char*)0);
        *(int*)&((byte*)ItemDef)[8] = 1;
        *(int*)&((byte*)ItemDef)[12] = 0;
        *(int*)&((byte*)ItemDef)[16] = 0;
        *(int*)&((byte*)ItemDef)[20] = 0;
        *(ushort*)&((byte*)ItemDef)[24] = 0;
        *(ushort*)&((byte*)ItemDef)[26] = 0;
    }
    /// <summary>
    /// Writes the fields out of offset order, but every slot from 0 through 39 is covered,
    /// including the 16-bit pair at 32 and 34. The variant at 40 is initialised so
    /// DoneOPCItemAttributes can clear it.
    /// </summary>
    internal unsafe static void InitOPCItemAttributes(tagOPCITEMATTRIBUTES* ItemAttributes) {
        *(int*)&((byte*)ItemAttributes)[8] = 0;
        *(int*)&((byte*)ItemAttributes)[20] = 0;
        *(int*)&((byte*)ItemAttributes)[24] = 0;
        *(int*)&((byte*)ItemAttributes)[36] = 0;
        *(int*)&((byte*)ItemAttributes)[12] = 0;
        *(ushort**)&((byte*)ItemAttributes)[16] = unchecked((ushort*)0);
        *(int*)&((byte*)ItemAttributes)[28] = 0;
        *(char**)&((byte*)ItemAttributes)[0] = unchecked((char*)0);
        *(int*)&((byte*)ItemAttributes)[4] = 0;
        VariantInit((tagVARIANT*)&((byte*)ItemAttributes)[40]);
        *(ushort*)&((byte*)ItemAttributes)[34] = 0;
        *(ushort*)&((byte*)ItemAttributes)[32] = 0;
    }
    /// <summary>
    /// Frees only the pointer at 44. FreeOPCServerStatus calls this before freeing the structure,
    /// because that pointer is stored inside the memory about to be released.
    /// </summary>
    internal unsafe static void DoneOPCServerStatus(tagOPCSERVERSTATUS* ServerStatus) {
        CoTaskMemFree((void*)(*(ushort**)&((byte*)ServerStatus)[44]));
    }
    internal unsafe static void FreeOPCServerStatus(tagOPCSERVERSTATUS* pServerStatus) {
        if (pServerStatus == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pServerStatus == (void*)null) {
            return;
        }
        DoneOPCServerStatus(pServerStatus);
        CoTaskMemFree((void*)pServerStatus);
    }
    /// <summary>
    /// True exactly when Format equals one of the three OPC stream formats; the negated chain of
    /// inequalities expresses the same test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidOPCClipboardFormat(ushort Format) {
        return !(Format != OPCSTMFORMATDATA && Format != OPCSTMFORMATDATATIME && Format != OPCSTMFORMATWRITECOMPLETE);
    }
    /// <summary>
    /// Leaves a count of 0 at 4 and a null pointer at 8, which DoneOPCItemProperties passes to
    /// FreeOPCItemPropertyVector.
    /// </summary>
    internal unsafe static void InitOPCItemProperties(tagOPCITEMPROPERTIES* ItemProperties) {
        *(uint*)&((byte*)ItemProperties)[0] = 0;
        *(int*)&((byte*)ItemProperties)[4] = 0;
        *(int*)&((byte*)ItemProperties)[8] = 0;
        *(uint*)&((byte*)ItemProperties)[12] = 0;
    }
    internal unsafe static void DoneOPCItemProperties(tagOPCITEMPROPERTIES* ItemProperties) {
        FreeOPCItemPropertyVector(*(uint*)&((byte*)ItemProperties)[4], *(tagOPCITEMPROPERTY**)&((byte*)ItemProperties)[8]);
    }
    /// <summary>
    /// Each 16-byte element's own property vector is freed through DoneOPCItemProperties before the
    /// outer array is released.
    /// </summary>
    internal unsafe static void FreeOPCItemPropertiesVector(uint Count, tagOPCITEMPROPERTIES* pItemPropertiesVector) {
        uint index;
        if (Count != 0 && pItemPropertiesVector == (void*)null) {
            AfxThrowInvalidArgException();
        }
        if (pItemPropertiesVector == (void*)null) {
            return;
        }
        for (index = 0; index < Count; index++) {
            DoneOPCItemProperties((tagOPCITEMPROPERTIES*)&((byte*)pItemPropertiesVector)[(int)unchecked(unchecked(index * 16))]);
        }
        CoTaskMemFree((void*)pItemPropertiesVector);
    }
}
