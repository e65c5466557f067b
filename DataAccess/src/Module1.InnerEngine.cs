/*
 * Provides pointer-level helpers for a data access engine. Each method takes a raw object pointer
 * and reads, writes or tears down fields at fixed byte offsets, usually after throwing an
 * invalid-argument exception for a null object. Managed objects such as parameter objects, clients
 * and event handlers are reached through GCHandle slots, which must be allocated, given a target
 * and freed, in that order. Inner items live in a pool guarded by a critical section, and a
 * successful TryGetInnerItem returns with that lock still held until ReleaseInnerItem runs. A hash
 * map of items, chunked archive serialization, COM error and variant helpers, and path-prefix
 * measurement complete the set.
 */
using System;
using System.Runtime.InteropServices;

using BriviNex.EasyOpc.DataAccess;


internal partial class Module1
{
    /// <summary>
    /// Returns the number of characters up to and including the last '\', '/' or ':' in a
    /// null-terminated wide string, which is the length of its directory prefix. Null input, an
    /// empty string or a string with no separator gives 0. Example: for "C:\dir\file.txt", pszLast
    /// moves past ':' to 2, past the first '\' to 3 and past the second '\' to 7, so the result is
    /// 7.
    /// </summary>
    internal static unsafe uint GetDirectoryPrefixLength(char* lpszPathName)
    {
        char* psz;
        char* pszLast;
        char* pszNext;
        uint nResult;
        if (lpszPathName == null)
        {
            nResult = 0U;
        }
        else
        {
            pszLast = (psz = lpszPathName);
            while (*(ushort*)psz != 0)
            {
                // CharNextW steps by whole characters, so pszLast only ever lands just after a
                // separator.
                pszNext = CharNextW(psz);
                if ((*(ushort*)psz == '\\') || (*(ushort*)psz == '/') || (*(ushort*)psz == ':'))
                    pszLast = pszNext;
                psz = pszNext;
            }

            // The pointer difference is in bytes, and shifting right by one turns it into a count
            // of two-byte UTF-16 units, so 14 bytes gives 7.
            nResult = (uint)(unchecked((int)(((nint)pszLast) - ((nint)lpszPathName)) >> 1));
        }
        return nResult;
    }

    /// <summary>
    /// The data of a plex block starts 4 bytes past its header, so the result is this0 + 4.
    /// </summary>
    internal static unsafe void* GetPlexDataStart(CPlex* this0)
        { return (void*)((nint)this0 + 4); }

    /// <summary>
    /// Like the other Validate methods here, it only rejects a null object with an invalid-argument
    /// exception and writes nothing.
    /// </summary>
    internal static unsafe void ValidateNamedArgument(CNamed* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    /// <summary>
    /// Releases the named part embedded at byte 12, then runs the object base destructor on the
    /// same address, in that order. ReleaseNamedReference subtracts 12 and adds 8, so the string it
    /// frees sits at this0 + 8.
    /// </summary>
    internal static unsafe void DisposeNamedMembers(CNamed* this0)
    {
        ReleaseNamedReference((CNamed*)((nint)this0 + 12));
        DestructObjectBase((CObject*)((nint)this0 + 12));
    }

    /// <summary>
    /// The net offset is -4, so it frees the native string stored 4 bytes before the pointer passed
    /// in.
    /// </summary>
    internal static unsafe void ReleaseNamedReference(CNamed* this0)
        { FreeNativeString((NativeMovable*)((nint)this0 - 12 + 8)); }

    internal static unsafe void ValidateFinishableArgument(CFinishable* this0, [MarshalAs(UnmanagedType.U1)] bool OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    /// <summary>
    /// Marshals the result as a one-byte bool, which is true when the byte at offset 12 is
    /// non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSynchronized(CSynchronizedAlgorithm* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return *(byte*)((nint)this0 + 12) != 0;
    }

    internal static unsafe void ValidateMachineName(CMachine* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateGroupParamsUintA(COPCGroupParameters* this0, uint OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateGroupParamsUintB(COPCGroupParameters* this0, uint OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateGroupDeadband(COPCGroupParameters* this0, float OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    /// <summary>
    /// Stores the rate at offset 48 (the slowest rate goes to offset 52) by bit reinterpretation,
    /// so a uint above int.MaxValue reads back unchanged as a uint.
    /// </summary>
    internal static unsafe void SetFastestManualUpdateRate(CEDATopicParameters* this0, uint FastestManualUpdateRate)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        *(int*)((nint)this0 + 48) = unchecked((int)FastestManualUpdateRate);
    }

    internal static unsafe void SetSlowestManualUpdateRate(CEDATopicParameters* this0, uint SlowestManualUpdateRate)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        *(int*)((nint)this0 + 52) = unchecked((int)SlowestManualUpdateRate);
    }

    /// <summary>
    /// An HRESULT counts as a failure only when it is negative. Success codes such as S_OK (0) and
    /// S_FALSE (1) return quietly, and every failure goes to _com_issue_error.
    /// </summary>
    internal static void ThrowIfComFailed(
        [MarshalAs(UnmanagedType.I4)] int hr
        )
    {
        if (hr < 0)
            _com_issue_error(hr);
    }

    /// <summary>
    /// Makes this0 share the reference-counted data block of s instead of copying the string, and
    /// AddRefBstr raises the shared count for the new holder. A null m_Data is copied as null and
    /// no count changes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe _bstr_t* CopyBstrAssign(_bstr_t* this0, _bstr_t* s)
    {
        this0->m_Data = s->m_Data;
        AddRefBstr(this0);

        return this0;
    }

    internal static unsafe void AddRefBstr(_bstr_t* this0)
    {
        if (this0->m_Data != null)
            IncrementBstrRefCount(this0->m_Data);
    }

    /// <summary>
    /// Increments the count atomically, then reports the value read back from the field.
    /// </summary>
    internal static unsafe uint IncrementBstrRefCount(_bstr_t.Data_t* this0)
    {
        InterlockedIncrement(&this0->m_RefCount);
        return (uint)(this0->m_RefCount);
    }

    /// <summary>
    /// VariantInit puts the destination into the empty state first, because VariantCopy clears its
    /// destination before copying and must not clear uninitialized memory. A failing HRESULT from
    /// VariantCopy is raised through ThrowIfComFailed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe _variant_t* CopyVariant(void* this0, void* varSrc)
    {
        VariantInit((tagVARIANT*)this0);
        ThrowIfComFailed(VariantCopy((tagVARIANT*)this0, (tagVARIANT*)varSrc));

        return (_variant_t*)this0;
    }

    internal static unsafe void ValidateEngineModule(CEDAAbstractEngine* this0, CEDAAbstractModule* pOldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ClearAbstractClientParameters(CAbstractClientParameters* this0)
    {
    }

    internal static unsafe void ClearMachineParameters(CMachineParameters* this0)
    {
    }

    /// <summary>
    /// The offsets cancel (-12 + 12), so the COM instantiation parameters are cleared at this0
    /// itself. DisposeOckMachineParameters uses -20 + 12, which is this0 - 8.
    /// </summary>
    internal static unsafe void DisposeClientParameters(CClientParameters* this0)
        { ClearComInstantiationParameters((CComInstantiationParameters*)((nint)this0 - 12 + 12)); }


    internal static unsafe void DisposeOckMachineParameters(COCKMachineParameters* this0)
        { ClearComInstantiationParameters((CComInstantiationParameters*)((nint)this0 - 20 + 12)); }

    internal static unsafe void ClearOckClientParameters(COCKClientParameters* this0)
    {
    }

    internal static unsafe void ClearOckLinkParameters(COCKLinkParameters* this0)
    {
    }

    internal static unsafe void ClearOckTopicParameters(COCKTopicParameters* this0)
    {
    }

    /// <summary>
    /// Tears down the engine's embedded parts. The inner engine part at 1424 goes first, then the
    /// parameter blocks from the highest offset (1616) down to 1468, then the initializable,
    /// resetable and object bases. The object base at 1424 goes last, after the part that shares
    /// its address.
    /// </summary>
    internal static unsafe void DisposeInnerEngineMembers(CDAInnerEngine* this0)
    {
        DestructInnerEnginePart((CDAInnerEngine*)((nint)this0 + 1424));
        ClearOckTopicParameters((COCKTopicParameters*)((nint)this0 + 1616));
        DestructGroupParameters((COPCGroupParameters*)((nint)this0 + 1600));
        ClearOckLinkParameters((COCKLinkParameters*)((nint)this0 + 1580));
        ClearOckClientParameters((COCKClientParameters*)((nint)this0 + 1560));
        DisposeOckMachineParameters((COCKMachineParameters*)((nint)this0 + 1508));
        DisposeClientParameters((CClientParameters*)((nint)this0 + 1488));
        ClearMachineParameters((CMachineParameters*)((nint)this0 + 1476));
        ClearAbstractClientParameters((CAbstractClientParameters*)((nint)this0 + 1468));
        DestructInitializableBase((CInitializable*)((nint)this0 + 1456));
        DestructResetableBase((CResetable*)((nint)this0 + 1440));
        DestructObjectBase((CObject*)((nint)this0 + 1424));
    }

    internal static unsafe void ClearComInstantiationParameters(CComInstantiationParameters* this0)
    {
    }

    /// <summary>
    /// The event handler slot at offset 1420 must already be allocated, because
    /// SetEventHandleTarget converts its stored pointer back to a GCHandle. The delegate is kept in
    /// that slot so that UnregisterDomainUnloadHandler can remove the very same instance from
    /// AppDomain.DomainUnload.
    /// </summary>
    internal static unsafe void RegisterDomainUnloadHandler(CDAInnerEngine* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        pmv((CEDAAbstractEngine*)this0);
        SetEventHandleTarget((EventHandlerHandle*)((nint)this0 + 1420), new EventHandler(OnDomainUnload));
        AppDomain.CurrentDomain.DomainUnload += GetEventHandleTarget((EventHandlerHandle*)((nint)this0 + 1420));
    }

    /// <summary>
    /// Runs in the reverse order of registration. The handler is detached from DomainUnload while
    /// the slot still holds it, only then is the slot target cleared, and pmw runs last.
    /// </summary>
    internal static unsafe void UnregisterDomainUnloadHandler(CDAInnerEngine* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        AppDomain.CurrentDomain.DomainUnload -= GetEventHandleTarget((EventHandlerHandle*)((nint)this0 + 1420));
        SetEventHandleTarget((EventHandlerHandle*)((nint)this0 + 1420), null);
        pmw((CEDAAbstractEngine*)this0);
    }

    /// <summary>
    /// Throws through RemoveHandleChecked when the handle is not in the pool at offset 1360.
    /// </summary>
    internal static unsafe void RemoveItemHandle(CDAInnerEngine* this0, uint ItemHandle)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        RemoveHandleChecked((InnerItemPool*)((nint)this0 + 1360), ItemHandle);
    }

    /// <summary>
    /// On true, the pool lock is still held and *pInnerItem points at the item, so the caller must
    /// then call ReleaseInnerItem exactly once. On false, no lock is held.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetInnerItem(CDAInnerEngine* this0, uint ItemHandle, CDAInnerItem** pInnerItem)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return TryFindInnerItem((InnerItemPool*)((nint)this0 + 1360), ItemHandle, pInnerItem);
    }

    /// <summary>
    /// Counterpart of a successful TryGetInnerItem: it releases the pool lock that call left held,
    /// then nulls the caller's pointer so the item is not used outside the lock. A null pointer
    /// throws before the lock is touched.
    /// </summary>
    internal static unsafe void ReleaseInnerItem(CDAInnerEngine* this0, CDAInnerItem** pInnerItem)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        if (*(int*)pInnerItem == 0 /* null */)
            AfxThrowInvalidArgException();
        UnlockItemPool((InnerItemPool*)((nint)this0 + 1360), pInnerItem);
        *(int*)pInnerItem = 0/* null */;
    }

    /// <summary>
    /// Forwards to VariantChangeTypeToCLSCompliant with its flag set to true.
    /// </summary>
    internal static unsafe int ChangeVariantTypeClsCompliant(CDAInnerEngine* this0, tagVARIANT* pvargDest, tagVARIANT* pvarSrc)
    {
        return VariantChangeTypeToCLSCompliant(pvargDest, pvarSrc,
            /* Check */1 != 0);
    }

    internal static unsafe void ValidateConsumerSink(ClientTopicSet* this0, CAbstractConsumer* pOldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateConsumerBase(ClientTopicSet* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateConsumerOwner(ClientTopicSet* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    /// <summary>
    /// Rejects a null object, then passes it on to llq as a consumer together with the given state.
    /// </summary>
    internal static unsafe void SetConsumerState(ij* this0, tagCONSUMERSTATE OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        llq((CConsumer*)this0, OldValue);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target yet. SetEngineParamsHandleTarget fills it later
    /// and FreeEngineParamsHandle releases it. The same allocate, set and free pattern holds for
    /// the machine, client, topic, event, client-value and reference slots below.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe EngineParamsHandle* AllocateEngineParamsHandle(EngineParamsHandle* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    /// <summary>
    /// Converting a slot that was never allocated, or was already freed, back to a GCHandle throws,
    /// so each slot must be freed once; m_Handle is nulled afterwards.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeEngineParamsHandle(EngineParamsHandle* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    /// <summary>
    /// Replaces the target of the existing handle in place; no new handle is allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe EngineParamsHandle* SetEngineParamsHandleTarget(EngineParamsHandle* this0, BriviNex.EasyOpc.DataAccess.EasyDAEngineParameters t)
        { GCHandle handle = (GCHandle)new IntPtr(this0->m_Handle); handle.Target = t; return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MachineParamsHandle* AllocateMachineParamsHandle(MachineParamsHandle* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeMachineParamsHandle(MachineParamsHandle* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MachineParamsHandle* SetMachineParamsHandleTarget(MachineParamsHandle* this0, BriviNex.EasyOpc.DataAccess.DAMachineParameters t)
        { GCHandle handle = (GCHandle)new IntPtr(this0->m_Handle); handle.Target = t; return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ClientParamsHandle* AllocateClientParamsHandle(ClientParamsHandle* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeClientParamsHandle(ClientParamsHandle* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ClientParamsHandle* SetClientParamsHandleTarget(ClientParamsHandle* this0, BriviNex.EasyOpc.DataAccess.EasyDAClientParameters t)
        { GCHandle handle = (GCHandle)new IntPtr(this0->m_Handle); handle.Target = t; return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe TopicParamsHandle* AllocateTopicParamsHandle(TopicParamsHandle* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeTopicParamsHandle(TopicParamsHandle* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe TopicParamsHandle* SetTopicParamsHandleTarget(TopicParamsHandle* this0, BriviNex.EasyOpc.DataAccess.EasyDATopicParameters t)
        { GCHandle handle = (GCHandle)new IntPtr(this0->m_Handle); handle.Target = t; return this0; }

    /// <summary>
    /// Removes the handle under the pool lock and throws when the handle is absent.
    /// </summary>
    internal static unsafe void RemoveHandleChecked(InnerItemPool* this0, uint Handle)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        LockItemPool(this0);
        bool removed = (RemoveInnerItem((InnerItemMap*)this0, Handle) != 0);
        // The lock is released before the result is checked, so a missing handle throws without
        // leaving the pool locked.
        UnlockItemPool(this0);
        if (!removed)
            AfxThrowInvalidArgException();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryFindInnerItem(InnerItemPool* this0, uint Handle, CDAInnerItem** Object)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();

        bool ret;
        // Handle 0 is never looked up and yields false without taking the lock.
        if (Handle == 0)
        {
            ret = false;
        }
        else
        {
            LockItemPool(this0);

            ret = LookupInnerItem((InnerItemMap*)this0, Handle, Object) != 0;
            // Only a failed lookup unlocks here, so a hit returns with the lock held for the
            // caller.
            if (!ret)
                UnlockItemPool(this0);
        }

        return ret;
    }

    /// <summary>
    /// Releases only the pool lock; the caller's pointer is cleared by ReleaseInnerItem, not here.
    /// </summary>
    internal static unsafe void UnlockItemPool(InnerItemPool* this0, CDAInnerItem** Object)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();

        UnlockItemPool(this0);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe EventHandlerHandle* AllocateEventHandleSlot(EventHandlerHandle* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeEventHandleSlot(EventHandlerHandle* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe EventHandlerHandle* SetEventHandleTarget(EventHandlerHandle* this0, EventHandler t)
        { GCHandle handle = (GCHandle)new IntPtr(this0->m_Handle); handle.Target = t; return this0; }

    /// <summary>
    /// Returns null when the slot has no target, and the cast throws when the target is not an
    /// EventHandler.
    /// </summary>
    internal static unsafe EventHandler GetEventHandleTarget(EventHandlerHandle* this0)
        { return (EventHandler)((GCHandle)new IntPtr(this0->m_Handle)).Target; }

    /// <summary>
    /// Allocates a fresh GCHandle to the same target as r, so the two slots own separate handles
    /// and each one is freed on its own.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeValueSlot* CopyClientHandle(NativeValueSlot* this0, NativeValueSlot* r)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(((GCHandle)new IntPtr(r->m_Handle)).Target)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeClientHandle(NativeValueSlot* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    /// <summary>
    /// Returns the EasyDAClient that the slot's handle targets, or null when it has none.
    /// </summary>
    internal static unsafe BriviNex.EasyOpc.DataAccess.EasyDAClient GetClientFromHandle(NativeValueSlot* this0)
        { return (BriviNex.EasyOpc.DataAccess.EasyDAClient)((GCHandle)new IntPtr(this0->m_Handle)).Target; }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeRefSlot* CopyRefHandle(NativeRefSlot* this0, NativeRefSlot* r)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(((GCHandle)new IntPtr(r->m_Handle)).Target)).ToPointer(); return this0; }

    /// <summary>
    /// The answer comes from a lookup under the lock, but the lock is dropped before returning, so
    /// another thread may add or remove the handle right afterwards.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsHandle(InnerItemPool* this0, uint Handle)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();

        LockItemPool(this0);
        bool ret = (ContainsInnerItem((InnerItemMap*)this0, Handle) != 0);
        UnlockItemPool(this0);

        return ret;
    }

    /// <summary>
    /// Every pool operation here enters the critical section stored 28 bytes into the pool, so
    /// LockItemPool and UnlockItemPool must stay paired.
    /// </summary>
    internal static unsafe void LockItemPool(InnerItemPool* this0)
    {
        EnterCriticalSectionOf((CSynCriticalSection*)((nint)this0 + 28));
    }


    internal static unsafe void UnlockItemPool(InnerItemPool* this0)
        { LeaveCriticalSectionOf((CSynCriticalSection*)((nint)this0 + 28)); }

    internal static unsafe void ClearConsumer(ClientTopicSet* this0)
    {
    }

    /// <summary>
    /// Shuts down the machine part at byte 264, then tears down the embedded parameter, consumer,
    /// resetable and named parts, with the object base at 264 last.
    /// </summary>
    internal static unsafe void DisposeMachine(it* this0)
    {
        ShutdownMachine((it*)((nint)this0 + 264));
        DisposeOckMachineParameters((COCKMachineParameters*)((nint)this0 + 332));
        ClearConsumer((ClientTopicSet*)((nint)this0 + 312));
        ClearMachineParameters((CMachineParameters*)((nint)this0 + 300));
        DestructResetableBase((CResetable*)((nint)this0 + 292));
        ReleaseNamedReference((CNamed*)((nint)this0 + 280));
        DestructObjectBase((CObject*)((nint)this0 + 264));
    }

    /// <summary>
    /// The offsets cancel, so pya receives this0 itself, cast as a machine.
    /// </summary>
    internal static unsafe void ShutdownMachine(it* this0)
        { pya((CEDAMachine*)((nint)this0 - 264 + 264)); }

    internal static unsafe void DisposeConsumerBase(ClientTopicSet* this0)
    {
        ClearConsumer((ClientTopicSet*)((nint)this0 + 12));
        DestructObjectBase((CObject*)((nint)this0 + 12));
    }

    /// <summary>
    /// Copies the item pointer into the slot that GetInnerItemSlot returns for key; the item itself
    /// is not copied.
    /// </summary>
    internal static unsafe void SetAssocValue(InnerItemMap* this0, uint key, CDAInnerItem** newValue)
    {
        *(CDAInnerItem**)GetInnerItemSlot(this0, key) = *newValue;
    }

    /// <summary>
    /// Returns null when the count at offset 12 is zero, and otherwise the all-ones value as a
    /// non-null start marker.
    /// </summary>
    internal static unsafe __POSITION* GetAssocStartPosition(InnerItemMap* this0)
        { return (*(int*)((nint)this0 + 12) == 0) ? null : (__POSITION*)(~0L); }

    /// <summary>
    /// Any existing bucket array at offset 4 is freed and cleared first. The new size is stored at
    /// offset 8 even when bAllocNow is 0.
    /// </summary>
    internal static unsafe void InitHashTable(InnerItemMap* this0, uint hashSize, [MarshalAs(UnmanagedType.I4)] int bAllocNow)
    {
        if (*(int*)((nint)this0 + 4) != 0)
        {
            FreeBlock((uint)(*(int*)((nint)this0 + 4)));
            *(int*)((nint)this0 + 4) = 0/* null */;
        }

        if (bAllocNow != 0)
        {
            int result;
            // Sizes above 0x3FFFFFFF would wrap when multiplied by 4, so they map to uint.MaxValue
            // instead; 17 buckets give 68 bytes.
            uint size = (hashSize <= 0x3FFFFFFFU) ? hashSize * 4 : uint.MaxValue;
            InnerItemMap.CAssoc** re = (InnerItemMap.CAssoc**)AllocateHashBuckets(size);
            *(int*)((nint)this0 + 4) = (int)re;
            result = (*(int*)((nint)this0 + 4) != 0 /* null */) ? 1 : 0;
            // An allocation that returns null throws before memset could write through it.
            if (result == 0)
                AfxThrowInvalidArgException();
            memset(*(int*)((nint)this0 + 4), 0, hashSize * 4);
        }

        *(int*)((nint)this0 + 8) = unchecked((int)hashSize);
    }

    /// <summary>
    /// Transfers nCount 4-byte values to or from the archive, with the direction taken from
    /// IsArchiveStoring. An nCount of 0 does nothing, even with a null buffer.
    /// </summary>
    internal static unsafe void SerializeDwords(CArchive* ar, uint* pElements, int nCount)
    {
        if ((nCount != 0) && (pElements == null))
            AfxThrowInvalidArgException();


        if (IsArchiveStoring(ar) != 0)
        {
            uint remaining = unchecked((uint)nCount);
            uint* position = pElements;
            while (remaining > 0)
            {
                unchecked
                {
                    // Each chunk holds at most 536870911 elements, so chunk * 4 (at most
                    // 2147483644) fits in an int for the pointer advance. Example: 600000000
                    // elements go as 536870911 and then 63129089.
                    uint chunk = (remaining < 536870911U) ? remaining : 536870911U;
                    WriteToArchive(ar, position, chunk * 4);
                    remaining -= chunk;
                    position = (uint*)((nint)position + (int)(chunk * 4));
                }
            }
        }
        else
        {
            uint remaining = unchecked((uint)nCount);
            uint* position = pElements;
            while (remaining > 0)
            {
                unchecked
                {
                    uint chunk = (remaining < 536870911U) ? remaining : 536870911U;
                    // In the loading branch, ReadBytesExact throws an end-of-file archive exception
                    // whenever ReadFromArchive returns fewer bytes than requested. A short archive therefore
                    // never leaves the buffer half-filled without notice.
                    ReadBytesExact(ar, position, chunk * 4);
                    remaining -= chunk;
                    position = (uint*)((nint)position + (int)(chunk * 4));
                }
            }
        }
    }

    /// <summary>
    /// The freed association is pushed onto the free list headed at offset 16, and the count at
    /// offset 12 drops by one. When the count reaches zero, RemoveAllInnerItems runs.
    /// </summary>
    internal static unsafe void RemoveAssoc(InnerItemMap* this0, InnerItemMap.CAssoc* b)
    {
        *(int*)((nint)b + 8) = *(int*)((nint)this0 + 16);
        *(int*)((nint)this0 + 16) = (int)b;
        *(int*)((nint)this0 + 12) = unchecked(*(int*)((nint)this0 + 12) - 1);
        if (*(int*)((nint)this0 + 12) == 0)
            RemoveAllInnerItems(this0);
    }

    /// <summary>
    /// Drops the low four bits of the key, so keys 48 through 63 all give 3.
    /// </summary>
    internal static uint GetHashBucketIndex(uint key)
        { return key >> 4; }

    /// <summary>
    /// The result is 1 for equal and 0 for different, not a three-way order. A null on either side
    /// throws.
    /// </summary>
    internal static unsafe int AreDwordElementsEqual(uint* pElement1, uint* pElement2)
    {
        if (!((pElement1 != null) && (pElement2 != null)))
            AfxThrowInvalidArgException();
        return (*(int*)pElement1 == *(int*)pElement2) ? 1 : 0;
    }

    /// <summary>
    /// Uses the same chunked transfer as SerializeDwords, taking each item pointer as a 4-byte
    /// element.
    /// </summary>
    internal static unsafe void SerializeItemPointers(
        CArchive* ar, CDAInnerItem** pElements, int nCount
        )
    {
        if ((nCount != 0) && (pElements == null))
            AfxThrowInvalidArgException();


        if (IsArchiveStoring(ar) != 0)
        {
            uint remaining = unchecked((uint)nCount);
            CDAInnerItem** position = pElements;
            while (remaining > 0)
            {
                unchecked
                {
                    uint chunk = (remaining < 536870911U) ? remaining : 536870911U;
                    WriteToArchive(ar, position, chunk * 4);
                    remaining -= chunk;
                    position = (CDAInnerItem**)((nint)position + (int)(chunk * 4));
                }
            }
        }
        else
        {
            uint remaining = unchecked((uint)nCount);
            CDAInnerItem** position = pElements;
            while (remaining > 0)
            {
                unchecked
                {
                    uint chunk = (remaining < 536870911U) ? remaining : 536870911U;
                    ReadBytesExact(ar, position, chunk * 4);
                    remaining -= chunk;
                    position = (CDAInnerItem**)((nint)position + (int)(chunk * 4));
                }
            }
        }
    }

    /// <summary>
    /// The key occupies the first four bytes of the pair, and that is all this sets.
    /// </summary>
    internal static unsafe InnerItemMap.CAssoc* InitAssocKey(InnerItemMap.CAssoc* this0, uint key)
    {
        SetPairKey((InnerItemMap.CPair*)this0, key);

        return this0;
    }

    internal static unsafe InnerItemMap.CPair* SetPairKey(InnerItemMap.CPair* this0, uint keyval)
    {
        *(int*)this0 = unchecked((int)keyval);
        return this0;
    }

    internal static unsafe void delete(void* obj0, void* p0)
    {
    }

    /// <summary>
    /// Placement allocation: returns the caller's buffer p0 so that construction happens inside it,
    /// and allocates nothing.
    /// </summary>
    internal static unsafe void* AllocateAtPlacement(uint nSize0, void* p0)
    {
        return p0;
    }

    internal static unsafe void ReadBytesExact(CArchive* ar, void* lpBuf, uint nCount)
    {
        uint nRead;


        // Compares the byte count that ReadFromArchive reports against the count requested.
        nRead = ReadFromArchive(ar, lpBuf, nCount);
        if (nRead != nCount)
            AfxThrowArchiveException(3 /* CArchiveException::endOfFile */, 0/* null */);
        return;
    }
    /// <summary>
    /// Reports storing as 1 when bit 0 of the mode word at offset 24 is clear, and as 0 when that
    /// bit is set.
    /// </summary>
    internal static unsafe int IsArchiveStoring(CArchive* ar)
        { return ((*(int*)((nint)ar + 24) & 1) == 0) ? 1 : 0; }

    /// <summary>
    /// Computes the same directory prefix length as GetDirectoryPrefixLength; a trailing separator
    /// counts, so "dir/" gives 4.
    /// </summary>
    internal static unsafe uint GetDirectoryPrefixLengthW(char* lpszPathName)
    {
        char* psz;
        char* pszLast;
        char* pszNext;
        uint nResult;
        if (lpszPathName == null)
        {
            nResult = 0U;
        }
        else
        {
            pszLast = (psz = lpszPathName);
            while (*(ushort*)psz != 0)
            {
                pszNext = CharNextW(psz);
                if ((*(ushort*)psz == '\\') || (*(ushort*)psz == '/') || (*(ushort*)psz == ':'))
                    pszLast = pszNext;
                psz = pszNext;
            }

            nResult = (uint)(unchecked((int)(((nint)pszLast) - ((nint)lpszPathName)) >> 1));
        }
        return nResult;
    }

    /// <summary>
    /// The connected flag is the byte at offset 56, and the event handle is the int at offset 60.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventConnected(CDAInnerEvent* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return (*(byte*)((nint)this0 + 56) != 0);
    }

    /// <summary>
    /// Writes the flag as a single byte at offset 56, matching what IsEventConnected reads.
    /// </summary>
    internal static unsafe void SetEventConnected(CDAInnerEvent* this0, [MarshalAs(UnmanagedType.U1)] bool Connected)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        *(bool*)((nint)this0 + 56) = Connected;
    }

    internal static unsafe uint GetEventHandle(CDAInnerEvent* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return unchecked((uint)(*(int*)((nint)this0 + 60)));
    }

    /// <summary>
    /// Stores the handle bit for bit, so values above int.MaxValue come back unchanged from
    /// GetEventHandle.
    /// </summary>
    internal static unsafe void SetEventHandle(CDAInnerEvent* this0, uint Handle)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        *(int*)((nint)this0 + 60) = unchecked((int)Handle);
    }

    internal static unsafe void ClearComErrorField(InnerEventErrorPart* this0)
        { jre((CComError*)((nint)this0 - 56 + 4)); }

    /// <summary>
    /// Tears down the value record part at byte 48, then the object base at that same address.
    /// </summary>
    internal static unsafe void DisposeVtqField(ItemValue* this0)
    {
        DestructItemValuePart((ItemValue*)((nint)this0 + 48));
        DestructObjectBase((CObject*)((nint)this0 + 48));
    }

    internal static unsafe void DisposeEventTail(CDAInnerEvent* this0)
    {
        DestructInnerEventPart((CDAInnerEvent*)((nint)this0 + 120));
        DestructObjectBase((CObject*)((nint)this0 + 120));
    }

    /// <summary>
    /// Copies the connected flag, the handle, the COM error and the value record from e, in that
    /// order. A null e throws in the first getter.
    /// </summary>
    internal static unsafe void CopyEventState(CDAInnerEvent* this0, CDAInnerEvent* e)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        SetEventConnected(this0, IsEventConnected(e));
        SetEventHandle(this0, GetEventHandle(e));
        SetComErrorField((InnerEventErrorPart*)this0, GetComErrorField((InnerEventErrorPart*)e));
        SetEventVtq(this0, GetEventVtq(e));
    }

    /// <summary>
    /// Returns the address of the embedded value record at offset 64 rather than a copy, so writes
    /// through it change the event; GetEventVtqPointer returns the same address.
    /// </summary>
    internal static unsafe ItemValue* GetEventVtq(CDAInnerEvent* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return (ItemValue*)((nint)this0 + 64);
    }

    internal static unsafe ItemValue* GetEventVtqPointer(CDAInnerEvent* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return (ItemValue*)((nint)this0 + 64);
    }

    internal static unsafe void SetEventVtq(CDAInnerEvent* this0, ItemValue* VTQ)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        // pgz receives the embedded record at offset 64 along with the source record.
        pgz((ItemValue*)((nint)this0 + 64), VTQ);
    }

    /// <summary>
    /// The COM error sits 4 bytes into the error part. CopyEventState passes an event pointer cast
    /// to this part, so the error lies at event + 4.
    /// </summary>
    internal static unsafe CComError* GetComErrorField(InnerEventErrorPart* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return (CComError*)((nint)this0 + 4);
    }

    internal static unsafe void SetComErrorField(InnerEventErrorPart* this0, CComError* Error)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        jwz((CComError*)((nint)this0 + 4), Error);
    }

    /// <summary>
    /// ClearComErrorField subtracts 56 and adds 4, so the field it clears is this0 + 56 - 56 + 4 =
    /// this0 + 4, the same address GetComErrorField returns.
    /// </summary>
    internal static unsafe void DisposeComErrorEntry(InnerEventErrorPart* this0)
    {
        ClearComErrorField((InnerEventErrorPart*)((nint)this0 + 56));
        DestructObjectBase((CObject*)((nint)this0 + 56));
    }

    /// <summary>
    /// Same computation as GetDirectoryPrefixLength; a path such as "share:name" gives 6.
    /// </summary>
    internal static unsafe uint GetDirectoryPrefixLengthX(char* lpszPathName)
    {
        char* psz;
        char* pszLast;
        char* pszNext;
        uint nResult;
        if (lpszPathName == null)
        {
            nResult = 0U;
        }
        else
        {
            pszLast = (psz = lpszPathName);
            while (*(ushort*)psz != 0)
            {
                pszNext = CharNextW(psz);
                if ((*(ushort*)psz == '\\') || (*(ushort*)psz == '/') || (*(ushort*)psz == ':'))
                    pszLast = pszNext;
                psz = pszNext;
            }
            nResult = (uint)(unchecked((int)(((nint)pszLast) - ((nint)lpszPathName)) >> 1));
        }
        return nResult;
    }

    /// <summary>
    /// The HRESULT is the first four bytes of the object.
    /// </summary>
    internal static unsafe int GetHResultValue(CHResult* this0)
        { return *(int*)this0; }

    /// <summary>
    /// Checks only for a null descriptor, as do the four string validators and the short validator
    /// after it.
    /// </summary>
    internal static unsafe void ValidateDescriptorStringA(COCKItemDescriptor* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateDescriptorStringB(COCKItemDescriptor* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateDescriptorStringC(COCKItemDescriptor* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateDescriptorStringD(COCKItemDescriptor* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateDescriptorStringE(COCKItemDescriptor* this0, char* OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateDescriptorShort(COCKItemDescriptor* this0, ushort OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateItemEngine(CEDAAbstractItem* this0, CEDAAbstractEngine* pOldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void ValidateItemFlag(CEDAAbstractItem* this0, [MarshalAs(UnmanagedType.U1)] bool OldValue)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
    }

    /// <summary>
    /// Tears down the inner item part and the resetable base at 156, then the object base at 140
    /// last.
    /// </summary>
    internal static unsafe void DisposeInnerItem(CDAInnerItem* this0)
    {
        DestructInnerItemPart((CDAInnerItem*)((nint)this0 + 140));
        DestructResetableBase((CResetable*)((nint)this0 + 156));
        DestructObjectBase((CObject*)((nint)this0 + 140));
    }

    /// <summary>
    /// Slots start with a handle that has no target, and CopyClientHandle gives each copy its own
    /// handle rather than sharing this one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeValueSlot* AllocateClientHandleSlot(NativeValueSlot* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRefSlot* AllocateRefHandleSlot(NativeRefSlot* this0)
        { this0->m_Handle = ((IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null)).ToPointer(); return this0; }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeRefHandle(NativeRefSlot* this0)
        { ((GCHandle)new IntPtr(this0->m_Handle)).Free(); this0->m_Handle = null; }

    /// <summary>
    /// The reference count lives 12 bytes into the lock part, which itself starts 12 bytes into
    /// this0, so it is read from this0 + 24.
    /// </summary>
    internal static unsafe int GetSyncRefCount(li* this0)
    {
        if (this0 == null)
            AfxThrowInvalidArgException();
        return GetLockRefCount((ll*)((nint)this0 + 12));
    }

    /// <summary>
    /// Enters the critical section at offset 80. LeaveSyncSection leaves the same one, and the two
    /// calls must be paired on the same thread.
    /// </summary>
    internal static unsafe void EnterSyncSection(li* this0)
    {
        EnterCriticalSectionOf((CSynCriticalSection*)((nint)this0 + 80));
        if ((nint)this0 + 12 == 0)
            AfxThrowInvalidArgException();
    }

    internal static unsafe void LeaveSyncSection(li* this0)
    {
        if ((nint)this0 + 12 == 0)
            AfxThrowInvalidArgException();
        LeaveCriticalSectionOf((CSynCriticalSection*)((nint)this0 + 80));
    }

    internal static unsafe int GetLockRefCount(ll* this0)
        { return *(int*)((nint)this0 + 12); }

    /// <summary>
    /// Returns the incremented value reinterpreted as unsigned: incrementing int.MaxValue wraps to
    /// int.MinValue, which is reported as 2147483648.
    /// </summary>
    internal static unsafe uint InterlockedIncrementUint(int* p)
        { return unchecked((uint)InterlockedIncrement(p)); }
}
