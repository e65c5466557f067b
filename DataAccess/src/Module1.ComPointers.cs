internal partial class Module1
{
	/// <summary>
	/// Assigns lp to the server holder only when it differs from the pointer already stored. In
	/// that case AtlComPtrAssign adds a reference to lp, releases the old pointer and stores lp.
	/// When the two are equal, no reference count changes and the stored pointer is returned.
	/// Assigning a holder its own value therefore cannot drop the last reference.
	/// </summary>
	internal unsafe static IOPCServer* AssignServer(ATL.OPCServerComPtr* serverPtr, IOPCServer* lp)
	{
		IOPCServer* result;
		if (IsServerDifferent((ATL.OPCServerComPtrBase*)serverPtr, lp))
			result = (IOPCServer*)AtlComPtrAssign((IUnknown**)serverPtr, (IUnknown*)lp);
		else
			result = GetServer((ATL.OPCServerComPtrBase*)serverPtr);
		return result;
	}

	internal unsafe static IOPCServer* AssignServer(ATL.OPCServerComPtr* serverPtr, ATL.OPCServerComPtr* lp)
	{
		IOPCServer* result;
		{
			// The source holder is read once, so the same pointer is both compared and assigned.
			// When they differ, each holder then keeps its own reference to that pointer.
			IOPCServer* source = GetServer((ATL.OPCServerComPtrBase*)lp);
			if (IsServerDifferent((ATL.OPCServerComPtrBase*)serverPtr, source))
				result = (IOPCServer*)AtlComPtrAssign((IUnknown**)serverPtr, (IUnknown*)source);
			else
				result = GetServer((ATL.OPCServerComPtrBase*)serverPtr);
		}
		return result;
	}

	/// <summary>
	/// Reads the first pointer-sized field of the holder, which is where each holder in this class
	/// keeps its interface pointer. No reference is added, so the result is only borrowed from the
	/// holder.
	/// </summary>
	internal unsafe static IOPCServer* GetServer(ATL.OPCServerComPtrBase* serverPtr)
	{
		return *(IOPCServer**)serverPtr;
	}

	/// <summary>
	/// Returns the same stored pointer as GetServer, only retyped. Like the other Get*Access
	/// methods, it adds no reference and does not check for an empty holder.
	/// </summary>
	internal unsafe static ATL.ux* GetServerAccess(ATL.OPCServerComPtrBase* serverPtr)
	{
		return *(ATL.ux**)serverPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsServerDifferent(ATL.OPCServerComPtrBase* serverPtr, IOPCServer* pT)
	{
		// Negation of IsServerEqual. It is the test that decides whether AssignServer touches
		// reference counts at all.
		return !IsServerEqual(serverPtr, pT);
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsServerEqual(ATL.OPCServerComPtrBase* serverPtr, IOPCServer* pT)
	{
		// Compares raw addresses only. Two different interface pointers onto one object count as
		// different. An empty holder equals a null pT, so assigning null to an empty holder
		// changes nothing.
		return (nint)(*(IOPCServer**)serverPtr) == (nint)pT;
	}

	/// <summary>
	/// Zeroes the stored pointer without releasing what was there, so it only suits memory that
	/// holds no reference yet. The holder is returned so the call can be chained.
	/// </summary>
	internal unsafe static ATL.CommonComPtr* InitCommonPtr(ATL.CommonComPtr* commonPtr)
	{
		ClearCommonPtr((ATL.CommonComPtrBase*)commonPtr);
		return commonPtr;
	}

	/// <summary>
	/// Same compare-then-AtlComPtrAssign pattern as AssignServer. lp is add-ref'd and the old
	/// pointer released only when the addresses differ; otherwise the current pointer is returned
	/// untouched.
	/// </summary>
	internal unsafe static IOPCCommon* AssignCommon(ATL.CommonComPtr* commonPtr, IOPCCommon* lp)
	{
		IOPCCommon* result;
		if (IsCommonDifferent((ATL.CommonComPtrBase*)commonPtr, lp))
			result = (IOPCCommon*)AtlComPtrAssign((IUnknown**)commonPtr, (IUnknown*)lp);
		else
			result = GetCommon((ATL.CommonComPtrBase*)commonPtr);
		return result;
	}

	/// <summary>
	/// Same stored pointer as GetCommon, retyped; no reference is added and an empty holder yields
	/// null.
	/// </summary>
	internal unsafe static ATL.uz* GetCommonAccess(ATL.CommonComPtrBase* commonPtr)
	{
		return *(ATL.uz**)commonPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsCommonDifferent(ATL.CommonComPtrBase* commonPtr, IOPCCommon* pT)
	{
		return !IsCommonEqual(commonPtr, pT);
	}

	/// <summary>
	/// Clears the container holder through ClearContainerPtr. Anything it held before is
	/// overwritten, not released.
	/// </summary>
	internal unsafe static ATL.ContainerComPtr* InitContainerPtr(ATL.ContainerComPtr* containerPtr)
	{
		ClearContainerPtr((ATL.ContainerComPtrBase*)containerPtr);
		return containerPtr;
	}

	/// <summary>
	/// A differing lp goes through AtlComPtrAssign; an equal one returns the current pointer with
	/// no AddRef or Release.
	/// </summary>
	internal unsafe static IConnectionPointContainer* AssignContainer(ATL.ContainerComPtr* containerPtr, IConnectionPointContainer* lp)
	{
		IConnectionPointContainer* result;
		if (IsContainerDifferent((ATL.ContainerComPtrBase*)containerPtr, lp))
			result = (IConnectionPointContainer*)AtlComPtrAssign((IUnknown**)containerPtr, (IUnknown*)lp);
		else
			result = GetContainer((ATL.ContainerComPtrBase*)containerPtr);
		return result;
	}

	internal unsafe static ATL.vc* GetContainerAccess(ATL.ContainerComPtrBase* containerPtr)
	{
		return *(ATL.vc**)containerPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsContainerDifferent(ATL.ContainerComPtrBase* containerPtr, IConnectionPointContainer* pT)
	{
		return !IsContainerEqual(containerPtr, pT);
	}

	/// <summary>
	/// Zeroes the item-properties holder via ClearPropertiesPtr without releasing, then returns it.
	/// </summary>
	internal unsafe static ATL.ItemPropertiesComPtr* InitPropertiesPtr(ATL.ItemPropertiesComPtr* propertiesPtr)
	{
		ClearPropertiesPtr((ATL.ItemPropertiesComPtrBase*)propertiesPtr);
		return propertiesPtr;
	}

	/// <summary>
	/// Same assignment rules as the other Assign* methods, with IsPropertiesDifferent deciding
	/// between AtlComPtrAssign and a plain read.
	/// </summary>
	internal unsafe static IOPCItemProperties* AssignProperties(ATL.ItemPropertiesComPtr* propertiesPtr, IOPCItemProperties* lp)
	{
		IOPCItemProperties* result;
		if (IsPropertiesDifferent((ATL.ItemPropertiesComPtrBase*)propertiesPtr, lp))
			result = (IOPCItemProperties*)AtlComPtrAssign((IUnknown**)propertiesPtr, (IUnknown*)lp);
		else
			result = GetProperties((ATL.ItemPropertiesComPtrBase*)propertiesPtr);
		return result;
	}

	internal unsafe static IOPCItemProperties* GetProperties(ATL.ItemPropertiesComPtrBase* propertiesPtr)
	{
		return *(IOPCItemProperties**)propertiesPtr;
	}

	/// <summary>
	/// Returns the holder's own address viewed as a pointer-to-pointer, so a callee can write an
	/// interface pointer straight into the slot. On this path anything the slot held before is
	/// overwritten without a Release.
	/// </summary>
	internal unsafe static IOPCItemProperties** GetPropertiesAddress(ATL.ItemPropertiesComPtrBase* propertiesPtr)
	{
		return (IOPCItemProperties**)(void*)propertiesPtr;
	}

	internal unsafe static ATL.ve* GetPropertiesAccess(ATL.ItemPropertiesComPtrBase* propertiesPtr)
	{
		return *(ATL.ve**)propertiesPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsPropertiesDifferent(ATL.ItemPropertiesComPtrBase* propertiesPtr, IOPCItemProperties* pT)
	{
		return !IsPropertiesEqual(propertiesPtr, pT);
	}

	/// <summary>
	/// Zeroes the browse holder via ClearBrowsePtr and returns it; no Release happens.
	/// </summary>
	internal unsafe static ATL.BrowseComPtr* InitBrowsePtr(ATL.BrowseComPtr* browsePtr)
	{
		ClearBrowsePtr((ATL.BrowseComPtrBase*)browsePtr);
		return browsePtr;
	}

	/// <summary>
	/// Address comparison through IsBrowseDifferent picks between AtlComPtrAssign and returning the
	/// current pointer.
	/// </summary>
	internal unsafe static IOPCBrowse* AssignBrowse(ATL.BrowseComPtr* browsePtr, IOPCBrowse* lp)
	{
		IOPCBrowse* result;
		if (IsBrowseDifferent((ATL.BrowseComPtrBase*)browsePtr, lp))
			result = (IOPCBrowse*)AtlComPtrAssign((IUnknown**)browsePtr, (IUnknown*)lp);
		else
			result = GetBrowse((ATL.BrowseComPtrBase*)browsePtr);
		return result;
	}

	internal unsafe static IOPCBrowse* GetBrowse(ATL.BrowseComPtrBase* browsePtr)
	{
		return *(IOPCBrowse**)browsePtr;
	}

	/// <summary>
	/// Same slot-address view as GetPropertiesAddress, for the browse holder.
	/// </summary>
	internal unsafe static IOPCBrowse** GetBrowseAddress(ATL.BrowseComPtrBase* browsePtr)
	{
		return (IOPCBrowse**)(void*)browsePtr;
	}

	internal unsafe static ATL.vg* GetBrowseAccess(ATL.BrowseComPtrBase* browsePtr)
	{
		return *(ATL.vg**)browsePtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsBrowseDifferent(ATL.BrowseComPtrBase* browsePtr, IOPCBrowse* pT)
	{
		return !IsBrowseEqual(browsePtr, pT);
	}

	/// <summary>
	/// The ATL.ue holder is cast to PublicGroupsRef for the clear, so both views share the same
	/// first field.
	/// </summary>
	internal unsafe static ATL.ue* InitPublicGroupsPtr(ATL.ue* publicGroupsPtr)
	{
		ClearPublicGroupsPtr((PublicGroupsRef*)publicGroupsPtr);
		return publicGroupsPtr;
	}

	/// <summary>
	/// The difference test goes through MatchesPublicGroups instead of a local Is*Equal. Apart from
	/// that, the AddRef and Release rules match the other Assign* methods.
	/// </summary>
	internal unsafe static IOPCServerPublicGroups* AssignPublicGroups(ATL.ue* publicGroupsPtr, IOPCServerPublicGroups* lp)
	{
		IOPCServerPublicGroups* result;
		if (IsPublicGroupsDifferent((PublicGroupsRef*)publicGroupsPtr, lp))
			result = (IOPCServerPublicGroups*)AtlComPtrAssign((IUnknown**)publicGroupsPtr, (IUnknown*)lp);
		else
			result = GetPublicGroups((PublicGroupsRef*)publicGroupsPtr);
		return result;
	}

	/// <summary>
	/// Zeroes the address-space holder via ClearAddressSpacePtr without releasing, then returns it.
	/// </summary>
	internal unsafe static ATL.AddressSpaceComPtr* InitAddressSpacePtr(ATL.AddressSpaceComPtr* addressSpacePtr)
	{
		ClearAddressSpacePtr((ATL.AddressSpaceComPtrBase*)addressSpacePtr);
		return addressSpacePtr;
	}

	/// <summary>
	/// Only a differing lp reaches AtlComPtrAssign; an equal one leaves reference counts alone.
	/// </summary>
	internal unsafe static IOPCBrowseServerAddressSpace* AssignAddressSpace(ATL.AddressSpaceComPtr* addressSpacePtr, IOPCBrowseServerAddressSpace* lp)
	{
		IOPCBrowseServerAddressSpace* result;
		if (IsAddressSpaceDifferent((ATL.AddressSpaceComPtrBase*)addressSpacePtr, lp))
			result = (IOPCBrowseServerAddressSpace*)AtlComPtrAssign((IUnknown**)addressSpacePtr, (IUnknown*)lp);
		else
			result = GetAddressSpace((ATL.AddressSpaceComPtrBase*)addressSpacePtr);
		return result;
	}

	internal unsafe static IOPCBrowseServerAddressSpace* GetAddressSpace(ATL.AddressSpaceComPtrBase* addressSpacePtr)
	{
		return *(IOPCBrowseServerAddressSpace**)addressSpacePtr;
	}

	/// <summary>
	/// Gives the holder's slot address, so a callee can fill it directly with no reference
	/// bookkeeping here.
	/// </summary>
	internal unsafe static IOPCBrowseServerAddressSpace** GetAddressSpaceAddress(ATL.AddressSpaceComPtrBase* addressSpacePtr)
	{
		return (IOPCBrowseServerAddressSpace**)(void*)addressSpacePtr;
	}

	internal unsafe static ATL.vj* GetAddressSpaceAccess(ATL.AddressSpaceComPtrBase* addressSpacePtr)
	{
		return *(ATL.vj**)addressSpacePtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsAddressSpaceDifferent(ATL.AddressSpaceComPtrBase* addressSpacePtr, IOPCBrowseServerAddressSpace* pT)
	{
		return !IsAddressSpaceEqual(addressSpacePtr, pT);
	}

	/// <summary>
	/// Zeroes the item-IO holder via ClearItemIOPtr and returns it.
	/// </summary>
	internal unsafe static ATL.ItemIOComPtr* InitItemIOPtr(ATL.ItemIOComPtr* itemIOPtr)
	{
		ClearItemIOPtr((ATL.ItemIOComPtrBase*)itemIOPtr);
		return itemIOPtr;
	}

	/// <summary>
	/// Same compare-then-assign rule, using IsItemIODifferent.
	/// </summary>
	internal unsafe static IOPCItemIO* AssignItemIO(ATL.ItemIOComPtr* itemIOPtr, IOPCItemIO* lp)
	{
		IOPCItemIO* result;
		if (IsItemIODifferent((ATL.ItemIOComPtrBase*)itemIOPtr, lp))
			result = (IOPCItemIO*)AtlComPtrAssign((IUnknown**)itemIOPtr, (IUnknown*)lp);
		else
			result = GetItemIO((ATL.ItemIOComPtrBase*)itemIOPtr);
		return result;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsItemIODifferent(ATL.ItemIOComPtrBase* itemIOPtr, IOPCItemIO* pT)
	{
		return !IsItemIOEqual(itemIOPtr, pT);
	}

	/// <summary>
	/// The ATL.uh holder is cleared through its PersistFileRef view; nothing held before is
	/// released.
	/// </summary>
	internal unsafe static ATL.uh* InitPersistFilePtr(ATL.uh* persistFilePtr)
	{
		ClearPersistFilePtr((PersistFileRef*)persistFilePtr);
		return persistFilePtr;
	}

	/// <summary>
	/// NotMatchesPersistFile is the difference test here. A true result leads to AtlComPtrAssign;
	/// otherwise the current pointer is read back through GetPersistFile.
	/// </summary>
	internal unsafe static IPersistFile* AssignPersistFile(ATL.uh* persistFilePtr, IPersistFile* lp)
	{
		IPersistFile* result;
		if (NotMatchesPersistFile((PersistFileRef*)persistFilePtr, lp))
			result = (IPersistFile*)AtlComPtrAssign((IUnknown**)persistFilePtr, (IUnknown*)lp);
		else
			result = GetPersistFile((PersistFileRef*)persistFilePtr);
		return result;
	}

	/// <summary>
	/// ResetHandle clears the connection-point holder through its ConnectionPointRef view before it
	/// is returned.
	/// </summary>
	internal unsafe static ATL.ui* InitConnectionPointPtr(ATL.ui* connectionPointPtr)
	{
		ResetHandle((ConnectionPointRef*)connectionPointPtr);
		return connectionPointPtr;
	}

	/// <summary>
	/// A differing lp is assigned through AtlComPtrAssign; an equal one returns GetHandle's current
	/// pointer unchanged.
	/// </summary>
	internal unsafe static IConnectionPoint* AssignConnectionPoint(ATL.ui* connectionPointPtr, IConnectionPoint* lp)
	{
		IConnectionPoint* result;
		if (IsConnectionPointDifferent((ConnectionPointRef*)connectionPointPtr, lp))
			result = (IConnectionPoint*)AtlComPtrAssign((IUnknown**)connectionPointPtr, (IUnknown*)lp);
		else
			result = GetHandle((ConnectionPointRef*)connectionPointPtr);
		return result;
	}

	/// <summary>
	/// Copy form: lp's stored pointer is read with GetHandle once for the comparison and again for
	/// the assignment. Both holders reference it afterwards when the assignment happened.
	/// </summary>
	internal unsafe static IConnectionPoint* AssignConnectionPoint(ATL.ui* connectionPointPtr, ATL.ui* lp)
	{
		IConnectionPoint* result;
		if (IsConnectionPointDifferent((ConnectionPointRef*)connectionPointPtr, GetHandle((ConnectionPointRef*)lp)))
			result = (IConnectionPoint*)AtlComPtrAssign((IUnknown**)connectionPointPtr, (IUnknown*)GetHandle((ConnectionPointRef*)lp));
		else
			result = GetHandle((ConnectionPointRef*)connectionPointPtr);
		return result;
	}

	/// <summary>
	/// Slot address of the connection-point holder, for writing a pointer in directly without
	/// AddRef or Release.
	/// </summary>
	internal unsafe static IConnectionPoint** GetConnectionPointAddress(ConnectionPointRef* connectionPointPtr)
	{
		return (IConnectionPoint**)(void*)connectionPointPtr;
	}

	internal unsafe static ATL.vn* GetConnectionPointAccess(ConnectionPointRef* connectionPointPtr)
	{
		return *(ATL.vn**)connectionPointPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsConnectionPointDifferent(ConnectionPointRef* connectionPointPtr, IConnectionPoint* pT)
	{
		return !MatchesConnectionPoint(connectionPointPtr, pT);
	}

	/// <summary>
	/// A null map throws before any work. rValue is passed to SetIntByKey as both key and value, so
	/// the entry maps the pointer to itself.
	/// </summary>
	internal unsafe static void SetIntValue(uj* map, uint* rValue)
	{
		if (map == null)
			AfxThrowInvalidArgException();
		SetIntByKey((IntMap*)map, rValue, rValue);
	}

	/// <summary>
	/// A null holder throws; otherwise SetLinkValue does the work.
	/// </summary>
	internal unsafe static void SetLink(LinkHolder* links, COCKLink** rValue)
	{
		if (links == null)
			AfxThrowInvalidArgException();
		SetLinkValue(links, rValue);
	}

	/// <summary>
	/// Returns an int flag rather than a bool: 1 when GetMapCount reports no entries, 0 otherwise.
	/// For example, a count of 3 gives 0.
	/// </summary>
	internal unsafe static int IsLinkMapEmpty(LinkHolder* links)
	{
		if (links == null)
			AfxThrowInvalidArgException();
		bool flag = GetMapCount((LinkMap*)links) == 0;
		return flag ? 1 : 0;
	}

	/// <summary>
	/// Two cases throw the same exception: a null holder, and a zero result from TryRemoveLink. A
	/// failed removal is therefore raised as an error rather than ignored.
	/// </summary>
	internal unsafe static void RemoveLink(LinkHolder* links, COCKLink** rValue)
	{
		if (links == null)
			AfxThrowInvalidArgException();
		if (TryRemoveLink(links, rValue) == 0)
			AfxThrowInvalidArgException();
	}

	/// <summary>
	/// The plain queue's hook runs first. A report follows only when the int at byte offset 128 of
	/// the queue is nonzero, and that same int is the argument passed to ReportQueueElementAdded.
	/// The other Stats wrappers below use the same gate.
	/// </summary>
	internal unsafe static void OnElementAdded(StatsItemQueue* queue, CallbackHolder* Element)
	{
		OnQueueElementAdded((ItemQueue*)queue, Element);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueElementAdded(*(int*)((byte*)queue + 128));
	}

	/// <summary>
	/// Same order as OnElementAdded: base hook, then ReportQueueElementRemoved only when the
	/// offset-128 int is nonzero.
	/// </summary>
	internal unsafe static void OnElementRemoved(StatsItemQueue* queue, CallbackHolder* Element)
	{
		OnQueueElementRemoved((ItemQueue*)queue, Element);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueElementRemoved(*(int*)((byte*)queue + 128));
	}

	/// <summary>
	/// The base hook runs first, so the peak count at offset 124 is updated before any report. The
	/// reported change is the current count minus OldValue. A count of 5 after an OldValue of 3
	/// reports 2; a count of 2 after 3 reports -1.
	/// </summary>
	internal unsafe static void OnCountChanged(StatsItemQueue* queue, int OldValue)
	{
		OnQueueCountChanged((ItemQueue*)queue, OldValue);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueLengthChange(*(int*)((byte*)queue + 128), GetItemCount((ItemQueue*)queue) - OldValue);
	}

	/// <summary>
	/// Only forwards to the plain queue's hook. No report is made for state changes, whatever the
	/// offset-128 int holds.
	/// </summary>
	internal unsafe static void OnStateChanged(StatsItemQueue* queue, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool OldValue)
	{
		OnQueueStateChanged((ItemQueue*)queue, OldValue);
	}

	/// <summary>
	/// Its only effect is a throw when queue is null.
	/// </summary>
	internal unsafe static void OnQueueStateChanged(ItemQueue* queue, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool OldValue)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
	}

	/// <summary>
	/// A null queue or a MaxLength below 1 throws before any write, so 0 or -5 leave the queue
	/// unchanged. The value is stored in the int at offset 116 before SetHalfCapacity runs, so
	/// whatever that method derives sees the new maximum.
	/// </summary>
	internal unsafe static void SetMaxLength(ItemQueue* queue, int MaxLength)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		bool isValid = MaxLength >= 1;
		if (!isValid)
			AfxThrowInvalidArgException();
		*(int*)((byte*)queue + 116) = MaxLength;
		SetHalfCapacity(queue);
	}

	/// <summary>
	/// After the null check, TryTakeTimed receives the caller's Timeout and output Element, and its
	/// int result is returned as is.
	/// </summary>
	internal unsafe static int TakeElement(ItemQueue* queue, uint Timeout, CallbackHolder* Element)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		return TryTakeTimed(queue, Timeout, Element);
	}

	/// <summary>
	/// After the null check, the work is delegated to nhk.
	/// </summary>
	internal unsafe static void SignalQueue(ItemQueue* queue)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		nhk(queue);
	}

	/// <summary>
	/// Empty hook; the Stats wrapper calls it before its own reporting.
	/// </summary>
	internal unsafe static void OnQueueElementAdded(ItemQueue* queue, CallbackHolder* Element)
	{
	}

	internal unsafe static void OnQueueElementRemoved(ItemQueue* queue, CallbackHolder* Element)
	{
	}

	/// <summary>
	/// Keeps a peak count in the int at offset 124, which this method only ever raises. With a peak
	/// of 4, a count of 6 raises it to 6, and a later count of 3 leaves it at 6.
	/// </summary>
	internal unsafe static void OnQueueCountChanged(ItemQueue* queue, int OldValue)
	{
		int count = GetItemCount(queue);
		if (count > *(int*)((byte*)queue + 124))
			*(int*)((byte*)queue + 124) = count;
	}

	/// <summary>
	/// Mirrors the StatsItemQueue overload for the Alt queue type with ObjectSlot elements.
	/// Reporting is gated by the same offset-128 int.
	/// </summary>
	internal unsafe static void OnElementAdded(StatsItemQueueAlt* queue, ObjectSlot* Element)
	{
		OnQueueElementAdded((ItemQueueAlt*)queue, Element);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueElementAdded(*(int*)((byte*)queue + 128));
	}

	internal unsafe static void OnElementRemoved(StatsItemQueueAlt* queue, ObjectSlot* Element)
	{
		OnQueueElementRemoved((ItemQueueAlt*)queue, Element);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueElementRemoved(*(int*)((byte*)queue + 128));
	}

	/// <summary>
	/// Counts with GetItemCountAlt and reports the change from OldValue. For example, 10 now after
	/// 12 before reports -2.
	/// </summary>
	internal unsafe static void OnCountChanged(StatsItemQueueAlt* queue, int OldValue)
	{
		OnQueueCountChanged((ItemQueueAlt*)queue, OldValue);
		if (*(int*)((byte*)queue + 128) != 0)
			ReportQueueLengthChange(*(int*)((byte*)queue + 128), GetItemCountAlt((ItemQueueAlt*)queue) - OldValue);
	}

	internal unsafe static void OnStateChanged(StatsItemQueueAlt* queue, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool OldValue)
	{
		OnQueueStateChanged((ItemQueueAlt*)queue, OldValue);
	}

	internal unsafe static void OnQueueStateChanged(ItemQueueAlt* queue, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool OldValue)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
	}

	/// <summary>
	/// Same checks and order as the other SetMaxLength: reject values below 1, store at offset 116,
	/// then run SetHalfCapacityAlt.
	/// </summary>
	internal unsafe static void SetMaxLength(ItemQueueAlt* queue, int MaxLength)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		bool isValid = MaxLength >= 1;
		if (!isValid)
			AfxThrowInvalidArgException();
		*(int*)((byte*)queue + 116) = MaxLength;
		SetHalfCapacityAlt(queue);
	}

	/// <summary>
	/// After the null check, TryTakeTimedAlt's result is returned unchanged.
	/// </summary>
	internal unsafe static int TakeElement(ItemQueueAlt* queue, uint Timeout, ObjectSlot* Element)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		return TryTakeTimedAlt(queue, Timeout, Element);
	}

	/// <summary>
	/// After the null check, the work is delegated to nhs.
	/// </summary>
	internal unsafe static void SignalQueue(ItemQueueAlt* queue)
	{
		if (queue == null)
			AfxThrowInvalidArgException();
		nhs(queue);
	}

	internal unsafe static void OnQueueElementAdded(ItemQueueAlt* queue, ObjectSlot* Element)
	{
	}

	internal unsafe static void OnQueueElementRemoved(ItemQueueAlt* queue, ObjectSlot* Element)
	{
	}

	/// <summary>
	/// Same peak rule at offset 124 as the other OnQueueCountChanged, counted with GetItemCountAlt.
	/// </summary>
	internal unsafe static void OnQueueCountChanged(ItemQueueAlt* queue, int OldValue)
	{
		int count = GetItemCountAlt(queue);
		if (count > *(int*)((byte*)queue + 124))
			*(int*)((byte*)queue + 124) = count;
	}

	/// <summary>
	/// A null holder throws; otherwise SetTopicRequest stores rValue.
	/// </summary>
	internal unsafe static void StoreRequest(RequestHolder* requests, COCKTopicRequest* rValue)
	{
		if (requests == null)
			AfxThrowInvalidArgException();
		SetTopicRequest(requests, rValue);
	}

	/// <summary>
	/// Returns 1 when GetRequestCount is zero and 0 otherwise.
	/// </summary>
	internal unsafe static int IsRequestMapEmpty(RequestHolder* requests)
	{
		if (requests == null)
			AfxThrowInvalidArgException();
		bool flag = GetRequestCount((RequestMap*)requests) == 0;
		return flag ? 1 : 0;
	}

	/// <summary>
	/// Stores p in the node's first int and add-refs it when non-null. Earlier contents are
	/// overwritten without a release, and a null p leaves the node empty with no reference taken.
	/// </summary>
	internal unsafe static RequestNode* InitRequest(RequestNode* node, COCKTopicRequest* p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) = (int)p;
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) != 0)
			AddHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node));
		return node;
	}

	/// <summary>
	/// Copy initialisation: reads p's request through PeekRequest and adds a reference of its own.
	/// Afterwards p and node each hold one reference and can be released independently.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	internal unsafe static RequestNode* InitRequest(RequestNode* node, RequestNode* p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) = (int)PeekRequest(p);
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) != 0)
			AddHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node));
		return node;
	}

	internal unsafe static COCKTopicRequest* AssignRequest(RequestNode* node, RequestNode* p)
	{
		// The new one is read and add-ref'd before the held reference is released. After this the
		// node owns exactly one reference, to whatever p holds, or none when p is empty.
		int newRequest = (int)PeekRequest(p);
		if (newRequest != 0)
			AddHeldReference(newRequest);
		// Releasing only after the add-ref matters when p and node hold the same request. With a
		// count of 1, the add-ref makes it 2 and the release brings it back to 1, instead of
		// dropping it to 0 first.
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) != 0)
			ReleaseHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node));
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) = newRequest;
		return (COCKTopicRequest*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node);
	}

	/// <summary>
	/// Release and zeroing go together, so a second call finds 0 and does nothing; an empty node is
	/// a no-op.
	/// </summary>
	internal unsafe static void ReleaseRequest(RequestNode* node)
	{
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) != 0)
		{
			ReleaseHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node));
			global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) = 0;
		}
	}

	/// <summary>
	/// Throws on an empty node rather than returning null. GetRequest and PeekRequest below return
	/// the stored value unchecked, null included.
	/// </summary>
	internal unsafe static COCKTopicRequest* GetRequestChecked(RequestNode* node)
	{
		bool isSet = global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node) != 0;
		if (!isSet)
			AfxThrowInvalidArgException();
		return (COCKTopicRequest*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node);
	}

	internal unsafe static COCKTopicRequest* GetRequest(RequestNode* node)
	{
		return (COCKTopicRequest*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node);
	}

	internal unsafe static COCKTopicRequest* PeekRequest(RequestNode* node)
	{
		return (COCKTopicRequest*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(node);
	}

	/// <summary>
	/// Same initialisation as InitRequest, for a response slot: store p, add-ref when non-null, and
	/// overwrite any earlier value without releasing it.
	/// </summary>
	internal unsafe static ObjectSlot* AssignResponse(ObjectSlot* slot, COCKTopicResponse* p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) = (int)p;
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) != 0)
			AddHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot));
		return slot;
	}

	internal unsafe static COCKTopicResponse* ReplaceTopicResponse(ObjectSlot* slot, COCKTopicResponse* p)
	{
		// Add-ref the new response first and then release the old one, so the slot never keeps an
		// extra reference to its previous value.
		if (p != null)
			AddHeldReference((int)p);
		// When p is the response already held with a count of 1, the add-ref above makes it 2 and
		// this release returns it to 1, so the object survives the reassignment.
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) != 0)
			ReleaseHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot));
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) = (int)p;
		return (COCKTopicResponse*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot);
	}

	/// <summary>
	/// Releases and zeroes together, so repeated calls or an empty slot do nothing.
	/// </summary>
	internal unsafe static void ReleaseResponse(ObjectSlot* slot)
	{
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) != 0)
		{
			ReleaseHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot));
			global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) = 0;
		}
	}

	/// <summary>
	/// Throws on an empty slot; GetResponse and PeekResponse return the stored value unchecked.
	/// </summary>
	internal unsafe static COCKTopicResponse* GetResponseChecked(ObjectSlot* slot)
	{
		bool isSet = global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot) != 0;
		if (!isSet)
			AfxThrowInvalidArgException();
		return (COCKTopicResponse*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot);
	}

	internal unsafe static COCKTopicResponse* GetResponse(ObjectSlot* slot)
	{
		return (COCKTopicResponse*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot);
	}

	internal unsafe static COCKTopicResponse* PeekResponse(ObjectSlot* slot)
	{
		return (COCKTopicResponse*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(slot);
	}

	/// <summary>
	/// The link's reference counter sits 12 bytes into the object. IncrementRefCount updates it,
	/// and its result is returned.
	/// </summary>
	internal unsafe static uint AddRefLink(ATL.LinkComObject* link)
	{
		return IncrementRefCount((ATL.rk*)(void*)((byte*)link + 12));
	}

	/// <summary>
	/// Forwards iid and ppvObject unchanged to QueryLinkInterface, with the link retyped as
	/// COCKLink, and returns its status code.
	/// </summary>
	internal unsafe static int QueryInterface(ATL.LinkComObject* link, _GUID* iid, void** ppvObject)
	{
		return QueryLinkInterface((COCKLink*)link, iid, ppvObject);
	}

	/// <summary>
	/// ResetEnumHandle clears the holder through its EnumHandle view before it is returned.
	/// </summary>
	internal unsafe static ATL.up* InitEnumStringPtr(ATL.up* enumPtr)
	{
		ResetEnumHandle((EnumHandle*)enumPtr);
		return enumPtr;
	}

	/// <summary>
	/// Slot address of the enumerator holder, so a callee can write an IEnumString pointer in
	/// directly.
	/// </summary>
	internal unsafe static IEnumString** GetEnumStringAddress(EnumHandle* enumPtr)
	{
		return (IEnumString**)(void*)enumPtr;
	}

	internal unsafe static ATL.vw* GetEnumStringAccess(EnumHandle* enumPtr)
	{
		return *(ATL.vw**)enumPtr;
	}

	/// <summary>
	/// Negation of MatchesEnumString.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsEnumStringDifferent(EnumHandle* enumPtr, IEnumString* pT)
	{
		return !MatchesEnumString(enumPtr, pT);
	}

	/// <summary>
	/// Stores the string-array pointer with no reference counting. Cleanup goes through FreeHandle,
	/// which hands the holder to ReleaseHandle.
	/// </summary>
	internal unsafe static HandleHolder* InitHandle(HandleHolder* holder, char** p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(holder) = (int)p;
		return holder;
	}

	internal unsafe static void FreeHandle(HandleHolder* holder)
	{
		ReleaseHandle(holder);
	}

	/// <summary>
	/// Returns the stored pointer cast back to a string array, with no check for an empty holder.
	/// </summary>
	internal unsafe static char** GetStringArray(HandleHolder* holder)
	{
		return (char**)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(holder);
	}

	/// <summary>
	/// Same pattern as AssignResponse: store p, add-ref when non-null, and overwrite without
	/// releasing any earlier callback.
	/// </summary>
	internal unsafe static CallbackHolder* AssignCallback(CallbackHolder* callback, COCKLinkCallback* p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback) = (int)p;
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback) != 0)
			AddHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback));
		return callback;
	}

	/// <summary>
	/// Release then zero, so a second call or an empty holder does nothing.
	/// </summary>
	internal unsafe static void ReleaseCallback(CallbackHolder* callback)
	{
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback) != 0)
		{
			ReleaseHeldReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback));
			global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback) = 0;
		}
	}

	internal unsafe static COCKLinkCallback* GetCallback(CallbackHolder* callback)
	{
		return (COCKLinkCallback*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback);
	}

	internal unsafe static COCKLinkCallback* PeekCallback(CallbackHolder* callback)
	{
		return (COCKLinkCallback*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(callback);
	}

	internal unsafe static ATL.vy* InitSectionGuard(ATL.vy* guard, ATL.rk* p)
	{
		if (p != null)
			LeaveRkSection((LockedSection*)p);
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(guard) = (int)p;
		return guard;
	}

	internal unsafe static void ReleaseSectionGuard(ATL.vy* guard)
	{
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(guard) != 0)
			EnterRkCriticalSection((LockedSection*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(guard));
	}

	/// <summary>
	/// A null holder throws. rValue is passed to SetArrayItem as both key and value.
	/// </summary>
	internal unsafe static void SetArrayValue(ur* parameters, uint rValue)
	{
		if (parameters == null)
			AfxThrowInvalidArgException();
		SetArrayItem((ArrayMap*)parameters, rValue, rValue);
	}

	/// <summary>
	/// The wrapper's main part begins 8 bytes in. ReleaseTopicWrapper runs on it before
	/// DestructObjectBase tears down the base at the same address, so the derived part goes first.
	/// </summary>
	internal unsafe static void DestroyTopicWrapper(tw* wrapper)
	{
		ReleaseTopicWrapper((TopicWrapper*)((byte*)wrapper + 8));
		DestructObjectBase((CObject*)((byte*)wrapper + 8));
	}

	/// <summary>
	/// Same two-step order for the part 128 bytes in: the list part first, then the object base.
	/// </summary>
	internal unsafe static void DestroyElementList(ElementList* list)
	{
		DestructElementListPart((ElementList*)((byte*)list + 128));
		DestructObjectBase((CObject*)((byte*)list + 128));
	}

	/// <summary>
	/// Same two-step order at offset 128: item-queue part first, then the object base.
	/// </summary>
	internal unsafe static void DestroyItemQueue(ItemQueue* queue)
	{
		DestructItemQueuePart((ItemQueue*)((byte*)queue + 128));
		DestructObjectBase((CObject*)((byte*)queue + 128));
	}

	/// <summary>
	/// Alt variant of the same teardown at offset 128.
	/// </summary>
	internal unsafe static void DestroyItemQueue(ItemQueueAlt* queue)
	{
		DestructItemQueueAltPart((ItemQueueAlt*)((byte*)queue + 128));
		DestructObjectBase((CObject*)((byte*)queue + 128));
	}

	/// <summary>
	/// Teardown order: the part at 408, then the members at 460, 444 and 424, and finally the
	/// object base at 408, last of all.
	/// </summary>
	internal unsafe static void DestroyLink(ATL.LinkComObject* link)
	{
		DestructLinkComObjectPart((ATL.LinkComObject*)((byte*)link + 408));
		ClearOckLinkParameters((COCKLinkParameters*)((byte*)link + 460));
		DestructGroupParameters((COPCGroupParameters*)((byte*)link + 444));
		DestructResetableBase((CResetable*)((byte*)link + 424));
		DestructObjectBase((CObject*)((byte*)link + 408));
	}

	/// <summary>
	/// Zeroes the first int without releasing anything and returns the pointer.
	/// </summary>
	internal unsafe static ATL.ht* ResetPointer(ATL.ht* pointer)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(pointer) = 0;
		return pointer;
	}

	/// <summary>
	/// Delegates to InterlockedIncrementUint on the counter's first int and returns its result.
	/// </summary>
	internal unsafe static uint IncrementRefCount(ATL.rk* counter)
	{
		return InterlockedIncrementUint((int*)(void*)counter);
	}

	/// <summary>
	/// Counterpart of IncrementRefCount, via InterlockedDecrementUint.
	/// </summary>
	internal unsafe static uint DecrementRefCount(ATL.rk* counter)
	{
		return InterlockedDecrementUint((int*)(void*)counter);
	}

	/// <summary>
	/// A null sink throws before any lock is taken. The lookup runs between LockSink and
	/// UnlockSink, its result is captured before unlocking, and a nonzero value from
	/// ContainsLinkTableHandle counts as true.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ContainsLink(ClientSink* sink, uint Handle)
	{
		if (sink == null)
			AfxThrowInvalidArgException();
		LockSink(sink);
		bool flag = ContainsLinkTableHandle((LinkTable*)sink, Handle) != 0;
		UnlockSink(sink);
		return flag;
	}

	/// <summary>
	/// The sink's lock is the critical section 28 bytes into it. Each LockSink needs a matching
	/// UnlockSink on the same sink.
	/// </summary>
	internal unsafe static void LockSink(ClientSink* sink)
	{
		EnterCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)sink + 28));
	}

	internal unsafe static void UnlockSink(ClientSink* sink)
	{
		LeaveCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)sink + 28));
	}

	/// <summary>
	/// Same locking pattern as ContainsLink, using the callback's critical section and its topic
	/// table.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ContainsTopic(ClientCallback* clientCallback, uint Handle)
	{
		if (clientCallback == null)
			AfxThrowInvalidArgException();
		LockCallback(clientCallback);
		bool flag = ContainsTopicTableHandle((TopicTable*)clientCallback, Handle) != 0;
		UnlockCallback(clientCallback);
		return flag;
	}

	/// <summary>
	/// The callback's lock is also at offset 28, and it pairs with UnlockCallback.
	/// </summary>
	internal unsafe static void LockCallback(ClientCallback* clientCallback)
	{
		EnterCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)clientCallback + 28));
	}

	internal unsafe static void UnlockCallback(ClientCallback* clientCallback)
	{
		LeaveCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)clientCallback + 28));
	}

	/// <summary>
	/// Hands whatever the store holds to FreeBlock, then zeroes it.
	/// </summary>
	internal unsafe static void ReleaseKeyStore(CallbackKeyStore* store)
	{
		FreeBlock((void*)global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(store));
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(store) = 0;
	}

	/// <summary>
	/// Copies p's topic pointer and, when it is non-null, adds a reference through the counter 212
	/// bytes into the topic. Holder and p then each count one reference.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	internal unsafe static TopicHolder* AssignTopicRef(TopicHolder* holder, TopicHolder* p)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(holder) = (int)PeekTopicRef(p);
		if (global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(holder) != 0)
			AddTopicReference(global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(holder) + 212);
		return holder;
	}

	/// <summary>
	/// A null table throws; ContainsTopicKey's int result is returned unchanged.
	/// </summary>
	internal unsafe static int HasTopicKey(tx* topics, COCKTopic* rValue)
	{
		if (topics == null)
			AfxThrowInvalidArgException();
		return ContainsTopicKey((KeyedTable*)topics, rValue);
	}

	/// <summary>
	/// The node list lives 12 bytes into the list object, and a nonzero result from IsListEmpty
	/// means empty.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsElementListEmpty(ElementList* list)
	{
		if (list == null)
			AfxThrowInvalidArgException();
		return IsListEmpty((NodeList3*)((byte*)list + 12)) != 0;
	}

	/// <summary>
	/// Counts the same node list at offset 12 that IsElementListEmpty checks.
	/// </summary>
	internal unsafe static int GetElementCount(ElementList* list)
	{
		if (list == null)
			AfxThrowInvalidArgException();
		return GetListCount((NodeList3*)((byte*)list + 12));
	}

	/// <summary>
	/// The list's lock is the critical section at offset 80, and each call needs a matching
	/// UnlockElementList.
	/// </summary>
	internal unsafe static void LockElementList(ElementList* list)
	{
		EnterCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)list + 80));
		if ((long)((byte*)list + 12) == 0)
			AfxThrowInvalidArgException();
	}

	internal unsafe static void UnlockElementList(ElementList* list)
	{
		if ((long)((byte*)list + 12) == 0)
			AfxThrowInvalidArgException();
		LeaveCriticalSectionOf((CSynCriticalSection*)(void*)((byte*)list + 80));
	}

	/// <summary>
	/// Halves the int at offset 116 with integer division before passing it to SetNormalLengthUv.
	/// For example, 10 gives 5, 7 gives 3 and 1 gives 0.
	/// </summary>
	internal unsafe static void HalveNormalLength(ElementList* list)
	{
		SetNormalLengthUv(list, *(int*)((byte*)list + 116) / 2);
	}

	/// <summary>
	/// Each Clear*Ptr below zeroes the holder's first field without a Release and returns the
	/// holder. These are what the Init*Ptr methods call.
	/// </summary>
	internal unsafe static ATL.OPCServerComPtrBase* ClearServerPtr(ATL.OPCServerComPtrBase* serverPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(serverPtr) = 0;
		return serverPtr;
	}

	internal unsafe static ATL.CommonComPtrBase* ClearCommonPtr(ATL.CommonComPtrBase* commonPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(commonPtr) = 0;
		return commonPtr;
	}

	/// <summary>
	/// Borrowed read of the stored pointer; no reference is added.
	/// </summary>
	internal unsafe static IOPCCommon* GetCommon(ATL.CommonComPtrBase* commonPtr)
	{
		return *(IOPCCommon**)commonPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsCommonEqual(ATL.CommonComPtrBase* commonPtr, IOPCCommon* pT)
	{
		// Address-only comparison, so an empty holder equals null and distinct interface pointers
		// to one object differ.
		return (nint)(*(IOPCCommon**)commonPtr) == (nint)pT;
	}

	internal unsafe static ATL.ContainerComPtrBase* ClearContainerPtr(ATL.ContainerComPtrBase* containerPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(containerPtr) = 0;
		return containerPtr;
	}

	internal unsafe static IConnectionPointContainer* GetContainer(ATL.ContainerComPtrBase* containerPtr)
	{
		return *(IConnectionPointContainer**)containerPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsContainerEqual(ATL.ContainerComPtrBase* containerPtr, IConnectionPointContainer* pT)
	{
		// Raw address comparison, as in the other Is*Equal methods.
		return (nint)(*(IConnectionPointContainer**)containerPtr) == (nint)pT;
	}

	internal unsafe static ATL.ItemPropertiesComPtrBase* ClearPropertiesPtr(ATL.ItemPropertiesComPtrBase* propertiesPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(propertiesPtr) = 0;
		return propertiesPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsPropertiesEqual(ATL.ItemPropertiesComPtrBase* propertiesPtr, IOPCItemProperties* pT)
	{
		return (nint)(*(IOPCItemProperties**)propertiesPtr) == (nint)pT;
	}

	internal unsafe static ATL.BrowseComPtrBase* ClearBrowsePtr(ATL.BrowseComPtrBase* browsePtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(browsePtr) = 0;
		return browsePtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsBrowseEqual(ATL.BrowseComPtrBase* browsePtr, IOPCBrowse* pT)
	{
		return (nint)(*(IOPCBrowse**)browsePtr) == (nint)pT;
	}

	internal unsafe static PublicGroupsRef* ClearPublicGroupsPtr(PublicGroupsRef* publicGroupsPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(publicGroupsPtr) = 0;
		return publicGroupsPtr;
	}

	/// <summary>
	/// Borrowed read of the public-groups pointer, used by AssignPublicGroups when nothing changes.
	/// </summary>
	internal unsafe static IOPCServerPublicGroups* GetPublicGroups(PublicGroupsRef* publicGroupsPtr)
	{
		return *(IOPCServerPublicGroups**)publicGroupsPtr;
	}

	/// <summary>
	/// Negation of MatchesPublicGroups, used by AssignPublicGroups.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsPublicGroupsDifferent(PublicGroupsRef* publicGroupsPtr, IOPCServerPublicGroups* pT)
	{
		return !MatchesPublicGroups(publicGroupsPtr, pT);
	}

	internal unsafe static ATL.AddressSpaceComPtrBase* ClearAddressSpacePtr(ATL.AddressSpaceComPtrBase* addressSpacePtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(addressSpacePtr) = 0;
		return addressSpacePtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsAddressSpaceEqual(ATL.AddressSpaceComPtrBase* addressSpacePtr, IOPCBrowseServerAddressSpace* pT)
	{
		return (nint)(*(IOPCBrowseServerAddressSpace**)addressSpacePtr) == (nint)pT;
	}

	internal unsafe static ATL.ItemIOComPtrBase* ClearItemIOPtr(ATL.ItemIOComPtrBase* itemIOPtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(itemIOPtr) = 0;
		return itemIOPtr;
	}

	/// <summary>
	/// Borrowed read, returned by AssignItemIO when lp matches.
	/// </summary>
	internal unsafe static IOPCItemIO* GetItemIO(ATL.ItemIOComPtrBase* itemIOPtr)
	{
		return *(IOPCItemIO**)itemIOPtr;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsItemIOEqual(ATL.ItemIOComPtrBase* itemIOPtr, IOPCItemIO* pT)
	{
		return (nint)(*(IOPCItemIO**)itemIOPtr) == (nint)pT;
	}

	internal unsafe static PersistFileRef* ClearPersistFilePtr(PersistFileRef* persistFilePtr)
	{
		global::System.Runtime.CompilerServices.Unsafe.AsRef<int>(persistFilePtr) = 0;
		return persistFilePtr;
	}

	/// <summary>
	/// Borrowed read, returned by AssignPersistFile when lp matches.
	/// </summary>
	internal unsafe static IPersistFile* GetPersistFile(PersistFileRef* persistFilePtr)
	{
		return *(IPersistFile**)persistFilePtr;
	}
}
