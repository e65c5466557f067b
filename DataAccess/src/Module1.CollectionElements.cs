/*
 * Provides the element and node helpers behind a set of list, map and array containers, plus a few
 * wrappers for critical sections, paths, variants and client objects. The array serializers push
 * element buffers through an archive in bounded chunks, choosing ReadBytes or ReadBytesExact by
 * the archive's storing flag. Each hash-table initializer frees any old bucket array and can
 * allocate a zeroed new one. The Construct and Destroy pairs build or tear down a key/value pair
 * sitting at the start of each map association. The list helpers destroy the element stored 8
 * bytes into each node and then release the node blocks through FreeDataChain.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
internal partial class Module1
{
internal unsafe static void SerializeCallbackHolders(CArchive* ar, CallbackHolder* pElements, int nCount)
{
	// Despite its name, this holds the count of elements still to transfer, not a byte count.
	uint bytes;
	CallbackHolder* pBuffer;
	uint cb;
	// A null buffer is allowed only when there is nothing to transfer, so nCount 0 with null
	// returns without touching the archive.
	if (nCount != 0 && pElements == null)
		AfxThrowInvalidArgException();
	bytes = (uint) nCount;
	pBuffer = pElements;
	if (IsArchiveStoring(ar) != 0)
	{
		while (bytes > 0)
		{
			// Each chunk is capped at 536870911 elements so that cb * 4 stays below 2^31
			// (2147483644 bytes) and fits the 32-bit size argument; for example nCount 10 gives
			// one chunk of 40 bytes.
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytes(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			// The buffer pointer advances by exactly the bytes just handed to the archive, so the
			// next chunk starts where this one ended.
			pBuffer = ((CallbackHolder*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
	else
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			// Same chunking as the storing branch, but through ReadBytesExact.
			ReadBytesExact(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((CallbackHolder*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
}

/// <summary>
/// Destroys every element and drops all node storage at once: nodes are not freed one by one,
/// because their memory lives in the blocks released by FreeDataChain.
/// </summary>
internal unsafe static void ClearNodeChain(NodeChain* list)
{
	NodeChain.CNode* pNode;
	pNode = list->m_pNodeHead;
	while (pNode != null)
	{
		// The element sits 8 bytes into each node; flags 0 runs only its destructor, since the
		// node memory belongs to the block chain.
		DeleteObjectSlot((ObjectSlot*) ((nuint) pNode + 8 /* 0x8 */), 0);
		// Reading pNext after DeleteObjectSlot is fine because only the element part of the node
		// was destroyed.
		pNode = pNode->pNext;
	}
	// All list pointers are cleared before the blocks are freed, so nothing is left pointing into
	// released memory.
	list->m_nCount = 0;
	list->m_pNodeFree = null;
	list->m_pNodeTail = null;
	list->m_pNodeHead = null;
	FreeDataChain(list->m_pBlocks);
	list->m_pBlocks = null;
}

/// <summary>
/// Destroys one node's element and pushes the node onto the free list for reuse; the caller must
/// already have unlinked it from the live chain.
/// </summary>
internal unsafe static void FreeNodeChainNode(NodeChain* list, NodeChain.CNode* pNode)
{
	DeleteObjectSlot((ObjectSlot*) ((nuint) pNode + 8 /* 0x8 */), 0);
	pNode->pNext = list->m_pNodeFree;
	list->m_pNodeFree = pNode;
	list->m_nCount--;
	// When the last element goes, the whole list is cleared, which also discards the free list
	// just extended and releases every block.
	if (list->m_nCount == 0)
		ClearNodeChain(list);
}

/// <summary>
/// Same chunked transfer as SerializeCallbackHolders, for 4-byte ObjectSlot elements.
/// </summary>
internal unsafe static void SerializeObjectSlots(CArchive* ar, ObjectSlot* pElements, int nCount)
{
	uint bytes;
	ObjectSlot* pBuffer;
	uint cb;
	if (nCount != 0 && pElements == null)
		AfxThrowInvalidArgException();
	bytes = (uint) nCount;
	pBuffer = pElements;
	if (IsArchiveStoring(ar) != 0)
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytes(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((ObjectSlot*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
	else
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytesExact(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((ObjectSlot*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
}

/// <summary>
/// GetRequestSlot supplies the value slot for key in map, and AssignRequest stores newValue into
/// it.
/// </summary>
internal unsafe static void SetRequestAt(ElementRef* map, uint key, COCKTopicRequest* newValue)
{
	AssignRequest(GetRequestSlot(map, key), newValue);
	return;
}

/// <summary>
/// Sets up the bucket array for this map; with bAllocNow 0 it only records the size and leaves the
/// table null.
/// </summary>
internal unsafe static void InitElementRefHashTable(ElementRef* map, uint hashSize, int bAllocNow)
{
	uint value;
	ElementRef.CAssoc** pHash;
	// Any existing bucket array is freed first, so calling this on a populated map drops the
	// bucket pointers without destroying the associations.
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		// The byte count saturates at 4294967295 instead of wrapping; for example hashSize 17 asks
		// for 68 bytes, while 1073741824 would wrap to 0 and is clamped instead.
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (ElementRef.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		// A null allocation is turned into an invalid-argument exception, leaving m_pHashTable
		// null and the size unchanged.
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		// Every bucket starts empty, with a null chain head.
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	// The size is recorded even when nothing is allocated, so a later allocation can use it.
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same teardown as ClearNodeChain, but for RequestNode elements stored 8 bytes into each node.
/// </summary>
internal unsafe static void ClearTreeNodes(TreeNodes* list)
{
	TreeNodes.CNode* pNode;
	pNode = list->m_pNodeHead;
	while (pNode != null)
	{
		DeleteRequestNode((RequestNode*) ((nuint) pNode + 8 /* 0x8 */), 0);
		pNode = pNode->pNext;
	}
	list->m_nCount = 0;
	list->m_pNodeFree = null;
	list->m_pNodeTail = null;
	list->m_pNodeHead = null;
	FreeDataChain(list->m_pBlocks);
	list->m_pBlocks = null;
}

/// <summary>
/// Same free-list push as FreeNodeChainNode, for TreeNodes; clearing at count zero also discards
/// the free list.
/// </summary>
internal unsafe static void FreeTreeNode(TreeNodes* list, TreeNodes.CNode* pNode)
{
	DeleteRequestNode((RequestNode*) ((nuint) pNode + 8 /* 0x8 */), 0);
	pNode->pNext = list->m_pNodeFree;
	list->m_pNodeFree = pNode;
	list->m_nCount--;
	if (list->m_nCount == 0)
		ClearTreeNodes(list);
}

/// <summary>
/// Same chunked transfer for 16-byte CComVariant elements; the cap of 134217727 keeps cb * 16 at
/// 2147483632 bytes, just below 2^31.
/// </summary>
internal unsafe static void SerializeVariants(CArchive* ar, CComVariant* pElements, int nCount)
{
	uint bytes;
	CComVariant* pBuffer;
	uint cb;
	if (nCount != 0 && pElements == null)
		AfxThrowInvalidArgException();
	bytes = (uint) nCount;
	pBuffer = pElements;
	if (IsArchiveStoring(ar) != 0)
	{
		while (bytes > 0)
		{
			if (bytes < 134217727)
				cb = bytes;
			else
				cb = 134217727;
			ReadBytes(ar, pBuffer, cb * 16 /* 0x10 */);
			bytes -= cb;
			pBuffer = ((CComVariant*) ((nuint) pBuffer + cb * 16 /* 0x10 */));
		}
	}
	else
	{
		while (bytes > 0)
		{
			if (bytes < 134217727)
				cb = bytes;
			else
				cb = 134217727;
			ReadBytesExact(ar, pBuffer, cb * 16 /* 0x10 */);
			bytes -= cb;
			pBuffer = ((CComVariant*) ((nuint) pBuffer + cb * 16 /* 0x10 */));
		}
	}
}

/// <summary>
/// Destroys the association's pair, returns the association to the map's free list and clears the
/// whole map once the count reaches zero.
/// </summary>
internal unsafe static void FreePairListAssoc(PairList* map, PairList.CAssoc* pAssoc)
{
	DestroyPairListAssoc(pAssoc);
	pAssoc->pNext = map->m_pAssocFree;
	map->m_pAssocFree = pAssoc;
	map->m_nCount--;
	if (map->m_nCount == 0)
		ClearPairList(map);
}

/// <summary>
/// Same chunked transfer, here for an array of RequestHolder pointers moved 4 bytes per element.
/// </summary>
internal unsafe static void SerializeRequestHolders(CArchive* ar, RequestHolder** pElements, int nCount)
{
	uint bytes;
	RequestHolder** pBuffer;
	uint cb;
	if (nCount != 0 && pElements == null)
		AfxThrowInvalidArgException();
	bytes = (uint) nCount;
	pBuffer = pElements;
	if (IsArchiveStoring(ar) != 0)
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytes(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((RequestHolder**) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
	else
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytesExact(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((RequestHolder**) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
}

/// <summary>
/// Same chunked transfer for 4-byte CHResult elements.
/// </summary>
internal unsafe static void SerializeResults(CArchive* ar, CHResult* pElements, int nCount)
{
	uint bytes;
	CHResult* pBuffer;
	uint cb;
	if (nCount != 0 && pElements == null)
		AfxThrowInvalidArgException();
	bytes = (uint) nCount;
	pBuffer = pElements;
	if (IsArchiveStoring(ar) != 0)
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytes(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((CHResult*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
	else
	{
		while (bytes > 0)
		{
			if (bytes < 536870911)
				cb = bytes;
			else
				cb = 536870911;
			ReadBytesExact(ar, pBuffer, cb * 4 /* 0x4 */);
			bytes -= cb;
			pBuffer = ((CHResult*) ((nuint) pBuffer + cb * 4 /* 0x4 */));
		}
	}
}

/// <summary>
/// Each Destroy…Assoc helper casts the association to its pair type with no offset, so the pair is
/// taken to start at the association's first byte.
/// </summary>
internal unsafe static void DestroyTopicTableAssoc(TopicTable.CAssoc* pAssoc)
{
	DestroyTopicTablePair((TopicTable.CPair*) pAssoc);
	return;
}

internal unsafe static void DestroyHashTableAssoc(HashTable.CAssoc* pAssoc)
{
	DestroyHashTablePair((HashTable.CPair*) pAssoc);
	return;
}

/// <summary>
/// Runs the element's destructor and frees its memory only when bit 0 of flags is set; callers in
/// this file pass 0 because the memory belongs to a node block.
/// </summary>
internal unsafe static void* DeleteRequestNode(RequestNode* element, uint flags)
{
	DestroyRequestNode(element);
	if ((flags & 1) != 0)
		OperatorDelete(element);
	// The element pointer is returned whether or not it was freed.
	return element;
}

internal unsafe static void DestroyStringHashMapAssoc(StringHashMap.CAssoc* pAssoc)
{
	DestroyStringHashMapPair((StringHashMap.CPair*) pAssoc);
	return;
}

/// <summary>
/// Same destroy-then-optionally-free rule as DeleteRequestNode.
/// </summary>
internal unsafe static void* DeleteCallbackHolder(CallbackHolder* element, uint flags)
{
	DestroyCallbackHolder(element);
	if ((flags & 1) != 0)
		OperatorDelete(element);
	return element;
}

/// <summary>
/// Same destroy-then-optionally-free rule as DeleteRequestNode, for ObjectSlot.
/// </summary>
internal unsafe static void* DeleteObjectSlot(ObjectSlot* element, uint flags)
{
	DestroyObjectSlot(element);
	if ((flags & 1) != 0)
		OperatorDelete(element);
	return element;
}

internal unsafe static void DestroyElementRefAssoc(ElementRef.CAssoc* pAssoc)
{
	DestroyElementRefPair((ElementRef.CPair*) pAssoc);
	return;
}

internal unsafe static void DestroySetNodesAssoc(SetNodes.CAssoc* pAssoc)
{
	DestroySetNodesPair((SetNodes.CPair*) pAssoc);
	return;
}

internal unsafe static void DestroyPairListAssoc(PairList.CAssoc* pAssoc)
{
	DestroyPairListPair((PairList.CPair*) pAssoc);
	return;
}

/// <summary>
/// The key takes the first 4 bytes of the pair and the value starts at offset 4; here the value is
/// a topic holder that is released.
/// </summary>
internal unsafe static void DestroyTopicTablePair(TopicTable.CPair* pKeyVal)
{
	ReleaseTopicRef((TopicHolder*) (TopicTable.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */));
	return;
}

/// <summary>
/// The value at offset 4 is a RequestNode, which is destroyed in place without freeing.
/// </summary>
internal unsafe static void DestroyElementRefPair(ElementRef.CPair* pKeyVal)
{
	DestroyRequestNode((RequestNode*) ((nuint) pKeyVal + 4 /* 0x4 */));
	return;
}

/// <summary>
/// The value at offset 4 is a CComVariant, cleared in place.
/// </summary>
internal unsafe static void DestroySetNodesPair(SetNodes.CPair* pKeyVal)
{
	ClearVariant((CComVariant*) (SetNodes.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */));
	return;
}

/// <summary>
/// The whole pair is handled as a NativeMovable, matching ConstructPairListPair.
/// </summary>
internal unsafe static void DestroyPairListPair(PairList.CPair* pKeyVal)
{
	DestroyMovable((NativeMovable*) pKeyVal);
	return;
}

/// <summary>
/// The element's first field is the request pointer, so a plain cast yields its address.
/// </summary>
internal unsafe static COCKTopicRequest** GetRequestPointer(RequestNode* element)
{
	return (COCKTopicRequest**) element;
}

internal unsafe static COCKTopicResponse** GetResponsePointer(ObjectSlot* element)
{
	return (COCKTopicResponse**) element;
}

internal unsafe static COCKLinkCallback** GetCallbackPointer(CallbackHolder* element)
{
	return (COCKLinkCallback**) element;
}

/// <summary>
/// Each Construct…Assoc helper builds the pair in place at the association's start and returns the
/// same association pointer.
/// </summary>
internal unsafe static HashTable.CAssoc* ConstructHashTableAssoc(HashTable.CAssoc* pAssoc, char* key)
{
	ConstructHashTablePair((HashTable.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static StringHashMap.CAssoc* ConstructStringHashMapAssoc(StringHashMap.CAssoc* pAssoc, char* key)
{
	ConstructStringHashMapPair((StringHashMap.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static ElementRef.CAssoc* ConstructElementRefAssoc(ElementRef.CAssoc* pAssoc, uint key)
{
	ConstructElementRefPair((ElementRef.CPair*) pAssoc, key);
	return pAssoc;
}

/// <summary>
/// Writes the 32-bit key first, then builds the RequestNode value at offset 4 with argument 0.
/// </summary>
internal unsafe static ElementRef.CPair* ConstructElementRefPair(ElementRef.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	ConstructRequestNode((RequestNode*) (ElementRef.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */), 0);
	return pKeyVal;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitLinkTableHashTable(LinkTable* map, uint hashSize, int bAllocNow)
{
	uint value;
	LinkTable.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (LinkTable.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitTopicTableHashTable(TopicTable* map, uint hashSize, int bAllocNow)
{
	uint value;
	TopicTable.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (TopicTable.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitKeyedTableHashTable(KeyedTable* map, uint hashSize, int bAllocNow)
{
	uint value;
	KeyedTable.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (KeyedTable.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitIntMapHashTable(IntMap* map, uint hashSize, int bAllocNow)
{
	uint value;
	IntMap.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (IntMap.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitLinkMapHashTable(LinkMap* map, uint hashSize, int bAllocNow)
{
	uint value;
	LinkMap.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (LinkMap.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitRequestMapHashTable(RequestMap* map, uint hashSize, int bAllocNow)
{
	uint value;
	RequestMap.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (RequestMap.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitSetNodesHashTable(SetNodes* map, uint hashSize, int bAllocNow)
{
	uint value;
	SetNodes.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (SetNodes.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitPairListHashTable(PairList* map, uint hashSize, int bAllocNow)
{
	uint value;
	PairList.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (PairList.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitArrayMapHashTable(ArrayMap* map, uint hashSize, int bAllocNow)
{
	uint value;
	ArrayMap.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (ArrayMap.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

/// <summary>
/// Same bucket-array setup and size clamp as InitElementRefHashTable.
/// </summary>
internal unsafe static void InitBucketMapHashTable(BucketMap* map, uint hashSize, int bAllocNow)
{
	uint value;
	BucketMap.CAssoc** pHash;
	if (map->m_pHashTable != null)
	{
		FreeMemory(map->m_pHashTable);
		map->m_pHashTable = null;
	}
	if (bAllocNow != 0)
	{
		if (hashSize <= 1073741823)
			value = hashSize * 4;
		else
			value = 4294967295;
		pHash = (BucketMap.CAssoc**) AllocateMemory(value);
		map->m_pHashTable = pHash;
		if (map->m_pHashTable == null)
			AfxThrowInvalidArgException();
		memset(map->m_pHashTable, 0, (nuint) hashSize * 4 /* 0x4 */);
	}
	map->m_nHashTableSize = (int) hashSize;
}

internal unsafe static LinkTable.CAssoc* ConstructLinkTableAssoc(LinkTable.CAssoc* pAssoc, uint key)
{
	ConstructLinkTablePair((LinkTable.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static TopicTable.CAssoc* ConstructTopicTableAssoc(TopicTable.CAssoc* pAssoc, uint key)
{
	ConstructTopicTablePair((TopicTable.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static KeyedTable.CAssoc* ConstructKeyedTableAssoc(KeyedTable.CAssoc* pAssoc, COCKTopic* key)
{
	ConstructKeyedTablePair((KeyedTable.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static IntMap.CAssoc* ConstructIntMapAssoc(IntMap.CAssoc* pAssoc, uint* key)
{
	ConstructIntMapPair((IntMap.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static LinkMap.CAssoc* ConstructLinkMapAssoc(LinkMap.CAssoc* pAssoc, COCKLink** key)
{
	ConstructLinkMapPair((LinkMap.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static RequestMap.CAssoc* ConstructRequestMapAssoc(RequestMap.CAssoc* pAssoc, COCKTopicRequest* key)
{
	ConstructRequestMapPair((RequestMap.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static SetNodes.CAssoc* ConstructSetNodesAssoc(SetNodes.CAssoc* pAssoc, uint key)
{
	ConstructSetNodesPair((SetNodes.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static PairList.CAssoc* ConstructPairListAssoc(PairList.CAssoc* pAssoc, char* key)
{
	ConstructPairListPair((PairList.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static ArrayMap.CAssoc* ConstructArrayMapAssoc(ArrayMap.CAssoc* pAssoc, uint key)
{
	ConstructArrayMapPair((ArrayMap.CPair*) pAssoc, key);
	return pAssoc;
}

internal unsafe static BucketMap.CAssoc* ConstructBucketMapAssoc(BucketMap.CAssoc* pAssoc, uint key)
{
	ConstructBucketMapPair((BucketMap.CPair*) pAssoc, key);
	return pAssoc;
}

/// <summary>
/// Only the 4-byte key is written; no value construction happens here.
/// </summary>
internal unsafe static LinkTable.CPair* ConstructLinkTablePair(LinkTable.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	return pKeyVal;
}

internal unsafe static TopicTable.CPair* ConstructTopicTablePair(TopicTable.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	// The topic value at offset 4 starts out holding null.
	AssignTopicRef((TopicHolder*) (TopicTable.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */), (COCKTopic*)null);
	return pKeyVal;
}

internal unsafe static IntMap.CPair* ConstructIntMapPair(IntMap.CPair* pKeyVal, uint* keyval)
{
	*(int*) pKeyVal = *(int*) keyval;
	return pKeyVal;
}

internal unsafe static LinkMap.CPair* ConstructLinkMapPair(LinkMap.CPair* pKeyVal, COCKLink** keyval)
{
	*(int*) pKeyVal = *(int*) keyval;
	return pKeyVal;
}

internal unsafe static SetNodes.CPair* ConstructSetNodesPair(SetNodes.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	// The variant value at offset 4 is initialized in place after the key is stored.
	InitVariant((CComVariant*) (SetNodes.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */));
	return pKeyVal;
}

internal unsafe static PairList.CPair* ConstructPairListPair(PairList.CPair* pKeyVal, char* keyval)
{
	// The pair is built as a NativeMovable from the string key; no separate key write happens
	// here.
	ConstructMovable((NativeMovable*) pKeyVal, keyval);
	return pKeyVal;
}

internal unsafe static ArrayMap.CPair* ConstructArrayMapPair(ArrayMap.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	return pKeyVal;
}

internal unsafe static BucketMap.CPair* ConstructBucketMapPair(BucketMap.CPair* pKeyVal, uint keyval)
{
	*(int*) pKeyVal = (int) keyval;
	// The CHResult value at offset 4 is constructed with 0 after the key is written.
	ConstructResult((CHResult*) (BucketMap.CPair*) ((nuint) pKeyVal + 4 /* 0x4 */), 0);
	return pKeyVal;
}

internal unsafe static uint HashPointerKey(uint* key)
{
	// Drops the low 4 bits of the key as its hash; for example 0x1230 and 0x123F both give 0x123.
	return *key >> 4;
}

internal unsafe static int IsSameRequest(RequestNode* pElement1, COCKTopicRequest** pElement2)
{
	int value;
	// Both arguments must be non-null, or an invalid-argument exception is thrown.
	if (pElement1 == null || pElement2 == null)
		AfxThrowInvalidArgException();
	// Returns 1 only when the stored request and *pElement2 are the same pointer, with no deeper
	// comparison.
	if ((nint) GetRequest(pElement1) == (nint) (*pElement2))
		value = 1;
	else
		value = 0;
	return value;
}

internal unsafe static CComVariant* AssignVariant(CComVariant* varDest2, tagVARIANT* varSrc)
{
	// Self-assignment is skipped, so CopyVariant never copies a variant onto itself.
	if ((nint) varDest2 != (nint) varSrc)
		CopyVariant(varDest2, varSrc);
	return varDest2;
}

internal unsafe static CComVariant* AssignVariant(CComVariant* varDest2, CComVariant* varSrc)
{
	// Same self-assignment guard for a CComVariant source, passed on as a tagVARIANT.
	if (varDest2 != varSrc)
		CopyVariant(varDest2, (tagVARIANT*) varSrc);
	return varDest2;
}

/// <summary>
/// Always returns 0 after leaving the section; there is no failure path here.
/// </summary>
internal unsafe static int UnlockSection(CComCriticalSection* section)
{
	LeaveCriticalSection((_RTL_CRITICAL_SECTION*) section);
	return 0;
}

internal unsafe static int LockSection(CComCriticalSection* section)
{
	// Blocks until the section is owned and always returns 0.
	EnterCriticalSection((_RTL_CRITICAL_SECTION*) section);
	return 0;
}

internal unsafe static int LockSafeSection(CComSafeDeleteCriticalSection* section)
{
	return LockSection((CComCriticalSection*) section);
}

/// <summary>
/// Returns InitSection's result and, only when it is non-negative, sets the byte at offset 24 to 1
/// to record that initialization succeeded.
/// </summary>
internal unsafe static int InitSafeSection(CComSafeDeleteCriticalSection* section)
{
	int m_sec;
	m_sec = InitSection((CComCriticalSection*) section);
	if (m_sec >= 0)
		*(sbyte*) ((nuint) section + 24 /* 0x18 */) = 1;
	return m_sec;
}

internal unsafe static int GetStringListCount(CStringList* list)
{
	return list->m_nCount;
}

internal unsafe static IUnknown* GetMachineField(MachineFieldHolder* holder)
{
	return holder->m_pT;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool NotEqualsMachineField(MachineFieldHolder* holder, IUnknown* pT)
{
	return !EqualsMachineField(holder, pT);
}

/// <summary>
/// Returns the same pointer with no conversion or copy.
/// </summary>
internal unsafe static char* T2W(char* lp)
{
	return lp;
}

/// <summary>
/// Returns the character index just past the last '\', '/' or ':', which is where the final path
/// segment starts.
/// </summary>
internal unsafe static uint GetPathNameOffset(char* lpszPathName)
{
	char* lpszPrev;
	char* lpsz;
	char* lpszTemp;
	uint value;
	if (lpszPathName == null)
	{
		// Both a null path and a path with no separator give 0.
		value = 0;
	}
	else
	{
		lpsz = lpszPathName;
		lpszPrev = lpszPathName;
		while (*(short*) lpsz != 0)
		{
			// CharNextW steps whole characters, and lpszPrev moves past each separator it finds.
			lpszTemp = CharNextW(lpsz);
			if (*(short*) lpsz == 92 || *(short*) lpsz == 47 || *(short*) lpsz == 58)
				lpszPrev = lpszTemp;
			lpsz = lpszTemp;
		}
		// The byte difference is halved to count 2-byte characters; for example "C:\dir\file.txt"
		// ends at the '\' at index 6, so the result is 7, and a trailing separator gives the full
		// length.
		value = (uint) (int) (((nint) lpszPrev - (nint) lpszPathName) >> 1);
	}
	return value;
}

/// <summary>
/// Tears down the parts at offsets 52 and 68 of the given object; offset 52 is used for both the
/// first and the last call.
/// </summary>
internal unsafe static void DisposeClientParametersMember(COCKClientParameters* parameters)
{
	ClearOckClientParameters((COCKClientParameters*) ((nuint) parameters + 52 /* 0x34 */));
	DisposeResetable((CResetable*) ((nuint) parameters + 68 /* 0x44 */));
	DisposeObject((CObject*) ((nuint) parameters + 52 /* 0x34 */));
	return;
}

/// <summary>
/// Stores fixed defaults at offsets 4 through 48 counted from 60 bytes before the given pointer;
/// these offsets match the ones CopyClientParameters fills.
/// </summary>
internal unsafe static void ResetClientParameters(COCKClientParameters* parameters)
{
	*(float*) ((nuint) parameters - 60 + 12) = 6;
	*(float*) ((nuint) parameters - 60 + 16) = 6;
	*(int*) ((nuint) parameters - 60 + 4) = 50;
	*(int*) ((nuint) parameters - 60 + 8) = 1000;
	*(int*) ((nuint) parameters - 60 + 20) = 60000;
	*(int*) ((nuint) parameters - 60 + 24) = 60000;
	*(int*) ((nuint) parameters - 60 + 28) = 0;
	*(int*) ((nuint) parameters - 60 + 32) = 10000;
	*(int*) ((nuint) parameters - 60 + 36) = 2000;
	*(int*) ((nuint) parameters - 60 + 40) = 50000;
	*(int*) ((nuint) parameters - 60 + 44) = 100;
	*(int*) ((nuint) parameters - 60 + 48) = 60000;
	return;
}

internal unsafe static COCKClientParameters* CopyClientParameters(COCKClientParameters* parameters, COCKClientParameters* rhs)
{
	// Only the destination is checked for null; rhs is passed straight to the getters.
	if (parameters == null)
		AfxThrowInvalidArgException();
	*(float*) ((nuint) parameters + 12 /* 0xc */) = COCKClientParameters_GetPercentDeadbandBucketsPerDecade(rhs);
	*(float*) ((nuint) parameters + 16 /* 0x10 */) = COCKClientParameters_GetUpdateRateBucketsPerDecade(rhs);
	*(int*) ((nuint) parameters + 4 /* 0x4 */) = (int) COCKClientParameters_GetTopicProcessingIntervalTimeout(rhs);
	*(int*) ((nuint) parameters + 8 /* 0x8 */) = (int) COCKClientParameters_GetTopicProcessingTotalTimeout(rhs);
	*(int*) ((nuint) parameters + 20 /* 0x14 */) = (int) COCKClientParameters_GetServerFailedReconnectDelay(rhs);
	*(int*) ((nuint) parameters + 24 /* 0x18 */) = (int) COCKClientParameters_GetServerShutdownReconnectDelay(rhs);
	*(int*) ((nuint) parameters + 28 /* 0x1c */) = COCKClientParameters_GetElementNameCaseSensitive(rhs);
	*(int*) ((nuint) parameters + 32 /* 0x20 */) = COCKClientParameters_GetTopicRequestQueueSize(rhs);
	*(int*) ((nuint) parameters + 36 /* 0x24 */) = COCKClientParameters_GetLinkCallbackQueueSize(rhs);
	*(int*) ((nuint) parameters + 40 /* 0x28 */) = COCKClientParameters_GetTopicResponseQueueSize(rhs);
	*(int*) ((nuint) parameters + 44 /* 0x2c */) = COCKClientParameters_GetBrowseNodesChunk(rhs);
	*(int*) ((nuint) parameters + 48 /* 0x30 */) = (int) GetClientTimeout(rhs);
	// Each value is read through a getter on rhs and stored at a fixed offset, with unsigned
	// results cast to int; the same pointer is returned so calls can be chained.
	return parameters;
}

/// <summary>
/// Same scan and result as GetPathNameOffset: the index just past the last '\', '/' or ':', or 0
/// for null or no separator.
/// </summary>
internal unsafe static uint GetLastPathSegmentOffset(char* lpszPathName)
{
	char* lpszPrev;
	char* lpsz;
	char* lpszTemp;
	uint value;
	if (lpszPathName == null)
	{
		value = 0;
	}
	else
	{
		lpsz = lpszPathName;
		lpszPrev = lpszPathName;
		while (*(short*) lpsz != 0)
		{
			lpszTemp = CharNextW(lpsz);
			if (*(short*) lpsz == 92 || *(short*) lpsz == 47 || *(short*) lpsz == 58)
				lpszPrev = lpszTemp;
			lpsz = lpszTemp;
		}
		value = (uint) (int) (((nint) lpszPrev - (nint) lpszPathName) >> 1);
	}
	return value;
}

internal unsafe static int QueryClientInterface(COCKClient* client, _GUID* iid, void** ppvObject)
{
	// Answers the interface query from the client's static interface-entry table.
	return QueryInterfaceEntries(client, GetInterfaceEntries(), iid, ppvObject);
}

/// <summary>
/// Tears down the sub-objects at fixed offsets from 572 down to 380; the first and last calls both
/// target offset 380.
/// </summary>
internal unsafe static void DisposeConsumer(COCKConsumer* consumer)
{
	DisposeConsumerBase((ClientTopicSet*) ((nuint) consumer + 380 /* 0x17c */));
	ClearOckTopicParameters((COCKTopicParameters*) ((nuint) consumer + 572 /* 0x23c */));
	ClearGroupParameters((COPCGroupParameters*) ((nuint) consumer + 556 /* 0x22c */));
	ClearOckLinkParameters((COCKLinkParameters*) ((nuint) consumer + 536 /* 0x218 */));
	ClearOckClientParameters((COCKClientParameters*) ((nuint) consumer + 516 /* 0x204 */));
	DisposeOckMachineParameters((COCKMachineParameters*) ((nuint) consumer + 464 /* 0x1d0 */));
	DisposeClientParameters((CClientParameters*) ((nuint) consumer + 444 /* 0x1bc */));
	ClearMachineParameters((CMachineParameters*) ((nuint) consumer + 432 /* 0x1b0 */));
	ClearAbstractClientParameters((CAbstractClientParameters*) ((nuint) consumer + 424 /* 0x1a8 */));
	DisposeResetable((CResetable*) ((nuint) consumer + 412 /* 0x19c */));
	DisposeInitializable((CInitializable*) ((nuint) consumer + 400 /* 0x190 */));
	DisposeObject((CObject*) ((nuint) consumer + 380 /* 0x17c */));
	return;
}

internal unsafe static uint ReleaseClientInterface(ClientInterface* clientInterface)
{
	// The net adjustment is +4 bytes (-184 then +188) from the interface pointer to its reference
	// counter.
	return ReleaseReference((ReferenceCounter*) ((nuint) clientInterface - 184 + 188));
}

internal unsafe static int QueryClientInterfaceThunk(ClientInterface* clientInterface, _GUID* iid, void** ppvObject)
{
	// Subtracting 184 recovers the enclosing COCKClient from this interface pointer before the
	// query is forwarded.
	return QueryClientInterface((COCKClient*) ((nuint) clientInterface - 184), iid, ppvObject);
}

internal unsafe static void DisposeClientInterface(ClientInterface* clientInterface)
{
	// Disposes the parts at offsets from 1204 down to 1000; the first and last calls both target
	// offset 1000.
	DisposeClientBase((ClientInterface*) ((nuint) clientInterface + 1000 /* 0x3e8 */));
	ClearOckTopicParameters((COCKTopicParameters*) ((nuint) clientInterface + 1204 /* 0x4b4 */));
	ClearGroupParameters((COPCGroupParameters*) ((nuint) clientInterface + 1188 /* 0x4a4 */));
	ClearOckLinkParameters((COCKLinkParameters*) ((nuint) clientInterface + 1168 /* 0x490 */));
	ClearOckClientParameters((COCKClientParameters*) ((nuint) clientInterface + 1148 /* 0x47c */));
	DisposeMachineClient((CMachineClient*) ((nuint) clientInterface + 1096 /* 0x448 */));
	DisposeClientParameters((CClientParameters*) ((nuint) clientInterface + 1072 /* 0x430 */));
	ClearConsumer((ClientTopicSet*) ((nuint) clientInterface + 1060 /* 0x424 */));
	ReleaseNamedReference((CNamed*) ((nuint) clientInterface + 1044 /* 0x414 */));
	ClearAbstractClientParameters((CAbstractClientParameters*) ((nuint) clientInterface + 1028 /* 0x404 */));
	DisposeResetable((CResetable*) ((nuint) clientInterface + 1016 /* 0x3f8 */));
	DisposeObject((CObject*) ((nuint) clientInterface + 1000 /* 0x3e8 */));
	return;
}

/// <summary>
/// A plain reinterpreting cast with no type or null check.
/// </summary>
internal unsafe static COCKClient* ToOckClient(CAbstractClient* p)
{
	return (COCKClient*) p;
}

/// <summary>
/// A plain reinterpreting cast with no type or null check.
/// </summary>
internal unsafe static COCKMachine* ToOckMachine(CMachine* p)
{
	return (COCKMachine*) p;
}

}
