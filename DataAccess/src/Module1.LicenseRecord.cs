/*
 * Low-level helpers that read and write native objects at fixed byte offsets; most of them first
 * throw through AfxThrowInvalidArgException when the object pointer is null. Each Release method
 * tears down a sub-part at a fixed offset and then passes that same address to DestructObjectBase.
 * A license record holds a key buffer and a data buffer with their sizes, a field map, a value
 * map, a verified flag, and a checked flag with a tick stamp. Its buffers are resized with realloc
 * and zero-filled before callers copy bytes in or out. Several maps share one bucket-table setup,
 * archive helpers move arrays in bounded chunks, and small string buffers use an inline area at +4
 * for requests of 128 bytes or less.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Tears down the part at +8, then passes the same address to DestructObjectBase; the Release methods below
	/// follow this order with their own offsets.
	/// </summary>
	internal static unsafe void ReleaseCompletable(CCompletable* self)
	{
		DestructCompletablePart((CCompletable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	/// <summary>
	/// Checks only for a null pointer; a non-null object passes without any look at its state.
	/// </summary>
	internal static unsafe void ValidateCompletable(CCompletable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Same two-step teardown at +8 as ReleaseCompletable.
	/// </summary>
	internal static unsafe void ReleaseSuspendable(CSuspendable* self)
	{
		DestructSuspendablePart((CSuspendable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void ValidateSuspendable(CSuspendable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	internal static unsafe void ReleaseResumable(CResumable* self)
	{
		DestructResumablePart((CResumable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void ValidateResumable(CResumable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// The +8 address first goes to InitializeIndexed, whose body is empty, so only
	/// DestructObjectBase has an effect here.
	/// </summary>
	internal static unsafe void ReleaseIndexed(CIndexed* self)
	{
		InitializeIndexed((CIndexed*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void InitializeIndexed(CIndexed* self)
	{
	}

	/// <summary>
	/// Reads the 32-bit index at offset +4, the slot SetIndex writes; a null pointer throws before
	/// the read.
	/// </summary>
	internal static unsafe int GetIndex(CIndexed* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int index = *(int*)((nint)self + 4);
		return index;
	}

	/// <summary>
	/// Overwrites the +4 slot with no range check, so any int, negative ones included, is stored as
	/// given.
	/// </summary>
	internal static unsafe void SetIndex(CIndexed* self, int Index)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(int*)((nint)self + 4) = Index;
	}

	/// <summary>
	/// The pointer is stored before the null check, so a null lockable is already recorded when the
	/// exception is thrown. LockLockable is called only for a non-null lockable.
	/// </summary>
	internal static unsafe CGenericLock* AttachLock(CGenericLock* self, CLockable* pLockable)
	{
		*(int*)self = (int)pLockable;
		int hasLockable;
		if (pLockable != null)
		{
			hasLockable = 1;
		}
		else
		{
			hasLockable = 0;
		}
		int lockableCheck = hasLockable;
		if (lockableCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (pLockable != null)
		{
			// LockLockable receives the value read back from offset 0, the same slot ReleaseLock
			// later hands to UnlockLockable.
			LockLockable(*(int*)((nint)self + 0));
		}
		CGenericLock* result = self;
		return result;
	}

	/// <summary>
	/// Throws if no lockable was attached; otherwise UnlockLockable is called on the stored one.
	/// </summary>
	internal static unsafe void ReleaseLock(CGenericLock* self)
	{
		int hasLockable;
		if (*(int*)((nint)self + 0) != 0)
		{
			hasLockable = 1;
		}
		else
		{
			hasLockable = 0;
		}
		int lockableCheck = hasLockable;
		if (lockableCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (*(int*)((nint)self + 0) != 0)
		{
			UnlockLockable(*(int*)((nint)self + 0));
		}
	}

	/// <summary>
	/// Unlike the other Release methods, this passes self itself to DestructObjectBase, with no
	/// offset.
	/// </summary>
	internal static unsafe void ReleaseCounters(CCounters* self)
	{
		DestructObjectBase((CObject*)self);
	}

	/// <summary>
	/// Copies three 32-bit values at +4, +8 and +12 from Counters into self and leaves offset 0
	/// untouched. Only self is null-checked, so Counters must be non-null. Returns self so calls
	/// can be chained.
	/// </summary>
	internal static unsafe CCounters* CopyCounters(CCounters* self, CCounters* Counters)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(int*)((nint)self + 4) = *(int*)((nint)Counters + 4);
		*(int*)((nint)self + 8) = *(int*)((nint)Counters + 8);
		*(int*)((nint)self + 12) = *(int*)((nint)Counters + 12);
		CCounters* result = self;
		return result;
	}

	/// <summary>
	/// Counted teardown, again at +8 for both calls.
	/// </summary>
	internal static unsafe void ReleaseCounted(CCounted* self)
	{
		DestructCountedPart((CCounted*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	/// <summary>
	/// Uses offset +12 for both calls, where most Release methods here use +8.
	/// </summary>
	internal static unsafe void ReleaseInitializable(CInitializable* self)
	{
		DestructInitializableBase((CInitializable*)((nint)self + 12));
		DestructObjectBase((CObject*)((nint)self + 12));
	}

	/// <summary>
	/// Throws on a null self and also when the object is not initialized, so a second
	/// ClearInitialized in a row throws; on success the flag byte at +8 becomes 0.
	/// </summary>
	internal static unsafe void ClearInitialized(CInitializable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int initialized;
		if (IsInitialized(self))
		{
			initialized = 1;
		}
		else
		{
			initialized = 0;
		}
		int stateCheck = initialized;
		if (stateCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(sbyte*)((nint)self + 8) = 0;
	}

	/// <summary>
	/// Requires the flag to be clear, so a second SetInitialized without a ClearInitialized between
	/// them throws; on success it writes 1 to byte +8.
	/// </summary>
	internal static unsafe void SetInitialized(CInitializable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int notInitialized;
		if (!IsInitialized(self))
		{
			notInitialized = 1;
		}
		else
		{
			notInitialized = 0;
		}
		int stateCheck = notInitialized;
		if (stateCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(sbyte*)((nint)self + 8) = 1;
	}

	/// <summary>
	/// Any nonzero byte at +8 counts as initialized, not only the 1 that SetInitialized writes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInitialized(CInitializable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		bool initialized = *(byte*)((nint)self + 8) != 0;
		return initialized;
	}

	/// <summary>
	/// ResetFinishable has an empty body, so only DestructObjectBase on the +12 address has an
	/// effect.
	/// </summary>
	internal static unsafe void ReleaseFinishable(CFinishable* self)
	{
		ResetFinishable((CFinishable*)((nint)self + 12));
		DestructObjectBase((CObject*)((nint)self + 12));
	}

	internal static unsafe void ResetFinishable(CFinishable* self)
	{
	}

	/// <summary>
	/// After the null check, forwards to lnk with true as its second argument.
	/// </summary>
	internal static unsafe void FinishWithNotify(CFinishable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		lnk(self, true);
	}

	/// <summary>
	/// Same teardown pattern at +8 as the other Release methods.
	/// </summary>
	internal static unsafe void ReleaseExecutable(CExecutable* self)
	{
		DestructExecutablePart((CExecutable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void ValidateExecutable(CExecutable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Runnable teardown at +8, sub-part first, then base.
	/// </summary>
	internal static unsafe void ReleaseRunnable(CRunnable* self)
	{
		DestructRunnablePart((CRunnable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void ValidateRunnable(CRunnable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Performable teardown at +8, sub-part first, then base.
	/// </summary>
	internal static unsafe void ReleasePerformable(CPerformable* self)
	{
		DestructPerformablePart((CPerformable*)((nint)self + 8));
		DestructObjectBase((CObject*)((nint)self + 8));
	}

	internal static unsafe void ValidatePerformable(CPerformable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Both calls use offset +44.
	/// </summary>
	internal static unsafe void ReleaseInhibitCountable(CInhibitCountable* self)
	{
		DestructInhibitCountablePart((CInhibitCountable*)((nint)self + 44));
		DestructObjectBase((CObject*)((nint)self + 44));
	}

	/// <summary>
	/// True whenever the 32-bit count at +8 is nonzero, whatever its sign: 3 and -1 both report
	/// inhibited, 0 does not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInhibited(CInhibitCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int inhibited;
		if (*(int*)((nint)self + 8) != 0)
		{
			inhibited = 1;
		}
		else
		{
			inhibited = 0;
		}
		bool result = inhibited != 0;
		return result;
	}

	internal static unsafe void ValidateInhibitCountable(CInhibitCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Same null-only check as ValidateInhibitCountable.
	/// </summary>
	internal static unsafe void CheckInhibitCountable(CInhibitCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Both teardown calls use offset +44, as in ReleaseInhibitCountable.
	/// </summary>
	internal static unsafe void ReleaseReadyCountable(CReadyCountable* self)
	{
		DestructReadyCountablePart((CReadyCountable*)((nint)self + 44));
		DestructObjectBase((CObject*)((nint)self + 44));
	}

	/// <summary>
	/// Same test as IsInhibited on the +8 count of a ready-countable object: any nonzero value
	/// means ready.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsReady(CReadyCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int ready;
		if (*(int*)((nint)self + 8) != 0)
		{
			ready = 1;
		}
		else
		{
			ready = 0;
		}
		bool result = ready != 0;
		return result;
	}

	internal static unsafe void ValidateReadyCountable(CReadyCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Same null-only check as ValidateReadyCountable.
	/// </summary>
	internal static unsafe void CheckReadyCountable(CReadyCountable* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// The target comes from lss(self, key). CopyCounters then fills its three values from
	/// newValue, and throws if that target is null.
	/// </summary>
	internal static unsafe void SetCountersByKey(HashMapOfCounters* self, char* key, CCounters* newValue)
	{
		CopyCounters(lss(self, key), newValue);
	}

	/// <summary>
	/// Moves nCount 16-byte records to or from the archive, with the direction chosen by
	/// IsArchiveStoring. A count of 0 with a null array is accepted and moves nothing; a nonzero
	/// count with a null array throws.
	/// </summary>
	internal static unsafe void SerializeCounters(CArchive* ar, CCounters* pElements, int nCount)
	{
		uint loadRemaining;
		uint storeRemaining;
		uint loadChunk;
		CCounters* loadCursor;
		uint storeChunk;
		CCounters* storeCursor;
		int argsValid;
		if (nCount != 0 && pElements == null)
		{
			argsValid = 0;
		}
		else
		{
			argsValid = 1;
		}
		int argsCheck = argsValid;
		if (argsCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (IsArchiveStoring(ar) != 0)
		{
			storeRemaining = (uint)nCount;
			storeCursor = pElements;
			while (storeRemaining > 0)
			{
				uint storeLimit;
				// Chunks are capped at 134217727 records so that chunk*16 = 2147483632 bytes stays
				// below int.MaxValue for the cursor advance. For example, 300000000 records go out
				// as 134217727, 134217727 and then 31564546.
				if (storeRemaining < 134217727U)
				{
					storeLimit = storeRemaining;
				}
				else
				{
					storeLimit = 134217727U;
				}
				storeChunk = storeLimit;
				WriteToArchive(ar, (void*)storeCursor, storeChunk * 16);
				storeRemaining -= storeChunk;
				storeCursor = (CCounters*)((nint)storeCursor + (int)(storeChunk * 16));
			}
		}
		else
		{
			// Loading mirrors the store loop with the same cap and reads straight into the
			// caller's array.
			loadRemaining = (uint)nCount;
			loadCursor = pElements;
			while (loadRemaining > 0)
			{
				uint loadLimit;
				if (loadRemaining < 134217727U)
				{
					loadLimit = loadRemaining;
				}
				else
				{
					loadLimit = 134217727U;
				}
				loadChunk = loadLimit;
				ReadBytesExact(ar, (void*)loadCursor, loadChunk * 16);
				loadRemaining -= loadChunk;
				loadCursor = (CCounters*)((nint)loadCursor + (int)(loadChunk * 16));
			}
		}
	}

	/// <summary>
	/// Forwards the same address, viewed as a pair, to lsx.
	/// </summary>
	internal static unsafe void ReleaseHashAssoc(HashMapOfCounters.CAssoc* self)
	{
		lsx((HashMapOfCounters.CPair*)self);
	}

	/// <summary>
	/// Any bucket table already at +4 is freed and cleared first, so a repeat call drops the old
	/// buckets. With bAllocNow zero no table is allocated, yet the size at +8 is still recorded.
	/// </summary>
	internal static unsafe void InitializeHashTable(HashMapOfCounters* self, uint hashSize, int bAllocNow)
	{
		if (*(int*)((nint)self + 4) != 0)
		{
			FreeBlock(*(int*)((nint)self + 4));
			*(int*)((nint)self + 4) = 0;
		}
		if (bAllocNow != 0)
		{
			uint size = hashSize;
			uint byteCount;
			// Sizes up to 1073741823 multiply by 4 within uint range (at most 4294967292). Larger
			// sizes request 4294967295 bytes, so the product is never allowed to wrap.
			if (size <= 1073741823U)
			{
				byteCount = size * 4;
			}
			else
			{
				byteCount = 4294967295U;
			}
			int tableCheck;
			HashMapOfCounters.CAssoc** table = (HashMapOfCounters.CAssoc**)AllocateHashBuckets(byteCount);
			*(int*)((nint)self + 4) = (int)table;
			int allocated;
			if (*(int*)((nint)self + 4) != 0)
			{
				allocated = 1;
			}
			else
			{
				allocated = 0;
			}
			tableCheck = allocated;
			if (tableCheck == 0)
			{
				AfxThrowInvalidArgException();
			}
			// Zeroes hashSize*4 bytes so every bucket starts empty; for example, hashSize 17
			// clears 68 bytes.
			memset(
				*(int*)((nint)self + 4),
				checked((int)unchecked((sbyte)0)),
				hashSize * 4);
		}
		*(int*)((nint)self + 8) = (int)hashSize;
	}

	/// <summary>
	/// Passes key to ltb on the same address viewed as a pair, and returns self.
	/// </summary>
	internal static unsafe HashMapOfCounters.CAssoc* ClearHashAssoc(HashMapOfCounters.CAssoc* self, char* key)
	{
		ltb((HashMapOfCounters.CPair*)self, key);
		return self;
	}

	/// <summary>
	/// Returns the number of UTF-16 units up to and including the last backslash, slash or colon,
	/// stepping with CharNextW. Null, or a name with none of these, gives 0. For example,
	/// "C:\data\lic.bin" gives 8, the length of "C:\data\".
	/// </summary>
	internal static unsafe uint GetPathDirectoryLength(char* lpszPathName)
	{
		char* current;
		char* next;
		char* afterSeparator;
		uint length;
		if (lpszPathName == null)
		{
			length = 0U;
		}
		else
		{
			afterSeparator = (char*)lpszPathName;
			current = (char*)lpszPathName;
			while (*(ushort*)current != 0)
			{
				next = CharNextW(current);
				if (*(ushort*)current == 92 || *(ushort*)current == 47 || *(ushort*)current == 58)
				{
					afterSeparator = next;
				}
				current = next;
			}
			// The byte distance is shifted right by one to turn it into a count of 2-byte
			// characters.
			length = (uint)(int)(((nint)afterSeparator - (nint)lpszPathName) >> 1);
		}
		return length;
	}

	/// <summary>
	/// Passes the fixed values 2048 and 3584 to qld and returns the same stream base so calls can
	/// be chained.
	/// </summary>
	internal static unsafe std.ios_base* InitIosFlags(std.ios_base* _Iosbase)
	{
		qld(
			_Iosbase,
			2048,
			3584);
		std.ios_base* result = _Iosbase;
		return result;
	}

	/// <summary>
	/// Same scan as GetPathDirectoryLength; for example, "a/b:c" gives 4, counting through the
	/// colon.
	/// </summary>
	internal static unsafe uint GetPathPrefixLength(char* lpszPathName)
	{
		char* current;
		char* next;
		char* afterSeparator;
		uint length;
		if (lpszPathName == null)
		{
			length = 0U;
		}
		else
		{
			afterSeparator = (char*)lpszPathName;
			current = (char*)lpszPathName;
			while (*(ushort*)current != 0)
			{
				next = CharNextW(current);
				if (*(ushort*)current == 92 || *(ushort*)current == 47 || *(ushort*)current == 58)
				{
					afterSeparator = next;
				}
				current = next;
			}
			length = (uint)(int)(((nint)afterSeparator - (nint)lpszPathName) >> 1);
		}
		return length;
	}

	/// <summary>
	/// The value and status word are zeroed before SetOleDateFromFileTime runs, so the object never holds leftover
	/// memory.
	/// </summary>
	internal static unsafe ATL.COleDateTime* InitDateTimeFromFileTime(
		ATL.COleDateTime* self,
		_FILETIME* filetimeSrc)
	{
		*(double*)((nint)self + 0) = 0;
		*(int*)((nint)self + 8) = 0;
		SetOleDateFromFileTime(self, filetimeSrc);
		return self;
	}

	/// <summary>
	/// Reads the status word at +8 with no null check; InitDateTimeFromFileTime zeroes this slot
	/// before converting.
	/// </summary>
	internal static unsafe ATL.COleDateTime.DateTimeStatus GetDateTimeStatus(ATL.COleDateTime* self)
	{
		ATL.COleDateTime.DateTimeStatus status = (ATL.COleDateTime.DateTimeStatus)(*(int*)((nint)self + 8));
		return status;
	}

	/// <summary>
	/// Returns the 32-bit value at +8 as unsigned, so a stored -1 reads as 4294967295. This is the
	/// same +8 slot that GetFieldElementCount treats as a type code.
	/// </summary>
	internal static unsafe uint GetFieldOffset(CDataFieldDefinition* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		uint offset = (uint)(*(int*)((nint)self + 8));
		return offset;
	}

	internal static unsafe void SetFieldOffset(
		CDataFieldDefinition* self,
		uint OldValue)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Returns the raw value at +12. For type codes 1 and 7 this is twice what GetFieldElementCount
	/// reports.
	/// </summary>
	internal static unsafe uint GetFieldSize(CDataFieldDefinition* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		uint size = (uint)(*(int*)((nint)self + 12));
		return size;
	}

	internal static unsafe void SetFieldSize(
		CDataFieldDefinition* self,
		uint OldValue)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	internal static unsafe void SetFieldName(
		CDataFieldDefinition* self,
		char* OldValue)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// The name buffer and the named reference are released before DestructObjectBase runs on the same +24
	/// address.
	/// </summary>
	internal static unsafe void ReleaseDataField(CDataFieldDefinition* self)
	{
		ReleaseFieldNameBuffer((CDataFieldDefinition*)((nint)self + 24));
		ReleaseNamedReference((CNamed*)((nint)self + 40));
		DestructObjectBase((CObject*)((nint)self + 24));
	}

	/// <summary>
	/// ReleaseDataField calls this with the +24 address, so self - 24 + 16 lands at +16 of the
	/// field definition, and the native string there is freed.
	/// </summary>
	internal static unsafe void ReleaseFieldNameBuffer(CDataFieldDefinition* self)
	{
		FreeNativeString((NativeMovable*)((nint)self - 24 + 16));
	}

	/// <summary>
	/// Throws when the type code at +8 is zero. For codes 1 and 7 the stored size at +12 is halved
	/// by a shift (20 gives 10, 21 also gives 10); any other code returns the size unchanged.
	/// </summary>
	internal static unsafe uint GetFieldElementCount(CDataFieldDefinition* self)
	{
		int hasType;
		if (*(int*)((nint)self + 8) != 0)
		{
			hasType = 1;
		}
		else
		{
			hasType = 0;
		}
		uint count;
		uint result;
		int typeCheck = hasType;
		if (typeCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (*(int*)((nint)self + 8) != 1 && *(int*)((nint)self + 8) != 7)
		{
			count = (uint)(*(int*)((nint)self + 12));
		}
		else
		{
			count = (uint)(*(int*)((nint)self + 12)) >> 1;
		}
		result = count;
		return result;
	}

	/// <summary>
	/// Inverse of GetFieldElementCount: codes 1 and 7 store twice the count, so 10 is stored as 20
	/// and read back as 10. A zero type code or a zero count throws before anything is written.
	/// </summary>
	internal static unsafe void SetFieldElementCount(
		CDataFieldDefinition* self,
		uint SizeWithBug)
	{
		int hasType;
		if (*(int*)((nint)self + 8) != 0)
		{
			hasType = 1;
		}
		else
		{
			hasType = 0;
		}
		uint storedSize;
		int sizeCheck;
		int hasSize;
		int typeCheck = hasType;
		if (typeCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (SizeWithBug != 0U)
		{
			hasSize = 1;
		}
		else
		{
			hasSize = 0;
		}
		sizeCheck = hasSize;
		if (sizeCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (*(int*)((nint)self + 8) != 1 && *(int*)((nint)self + 8) != 7)
		{
			storedSize = SizeWithBug;
		}
		else
		{
			storedSize = SizeWithBug << 1;
		}
		*(int*)((nint)self + 12) = (int)storedSize;
	}

	/// <summary>
	/// Forwards to qly and returns its runtime class pointer.
	/// </summary>
	internal static unsafe CRuntimeClass* GetRuntimeClass()
	{
		CRuntimeClass* runtimeClass = qly();
		return runtimeClass;
	}

	/// <summary>
	/// Stores the object that qlx returns for this archive and luc() into *pOb as a 32-bit value,
	/// then returns ar so reads can be chained.
	/// </summary>
	internal static unsafe CArchive* ReadLicenseObject(CArchive* ar, CLicense** pOb)
	{
		*(int*)pOb = (int)qlx(
			ar,
			luc());
		CArchive* result = (CArchive*)ar;
		return result;
	}

	/// <summary>
	/// Does nothing when DataSize equals the current size at +36, so existing bytes survive. A size
	/// of 0 frees the buffer at +44 and throws if none exists. Any other size reallocs and then
	/// zero-fills the whole buffer, so earlier contents are lost even when growing. The new size is
	/// stored only after the buffer step completes.
	/// </summary>
	internal static unsafe void SetLicenseDataSize(CLicense* self, int DataSize)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (DataSize != *(int*)((nint)self + 36))
		{
			byte* resized;
			int resizedCheck;
			if (DataSize == 0)
			{
				int hasData;
				if (*(int*)((nint)self + 44) != 0)
				{
					hasData = 1;
				}
				else
				{
					hasData = 0;
				}
				int dataCheck = hasData;
				if (dataCheck == 0)
				{
					AfxThrowInvalidArgException();
				}
				// The pointer is cleared after free, so GetLicenseData then returns null.
				free(*(int*)((nint)self + 44));
				*(int*)((nint)self + 44) = 0;
			}
			else
			{
				resized = (byte*)realloc(*(int*)((nint)self + 44), (uint)DataSize);
				int hasResized;
				if (resized != null)
				{
					hasResized = 1;
				}
				else
				{
					hasResized = 0;
				}
				resizedCheck = hasResized;
				if (resizedCheck == 0)
				{
					AfxThrowInvalidArgException();
				}
				*(int*)((nint)self + 44) = (int)resized;
				memset(
					*(int*)((nint)self + 44),
					checked((int)unchecked((sbyte)0)),
					(uint)DataSize);
			}
			*(int*)((nint)self + 36) = DataSize;
		}
	}

	/// <summary>
	/// Has no equal-size shortcut: every nonzero KeySize reallocs and zero-fills, so the key bytes
	/// are erased even when the size does not change. KeySize 0 frees the buffer at +40 and clears
	/// the pointer. The size at +32 is written last.
	/// </summary>
	internal static unsafe void SetLicenseKeySize(CLicense* self, int KeySize)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (KeySize == 0)
		{
			free(*(int*)((nint)self + 40));
			*(int*)((nint)self + 40) = 0;
		}
		else
		{
			byte* resized = (byte*)realloc(*(int*)((nint)self + 40), (uint)KeySize);
			int hasResized;
			if (resized != null)
			{
				hasResized = 1;
			}
			else
			{
				hasResized = 0;
			}
			int resizedCheck = hasResized;
			if (resizedCheck == 0)
			{
				AfxThrowInvalidArgException();
			}
			*(int*)((nint)self + 40) = (int)resized;
			memset(
				*(int*)((nint)self + 40),
				checked((int)unchecked((sbyte)0)),
				(uint)KeySize);
		}
		*(int*)((nint)self + 32) = KeySize;
	}

	/// <summary>
	/// Copies exactly the data size at +36 into pActivationKey, which must hold at least that many
	/// bytes. Both self and the target are null-checked; the record's own buffer at +44 is used as
	/// is.
	/// </summary>
	internal static unsafe void CopyLicenseDataTo(CLicense* self, byte* pActivationKey)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int hasTarget;
		if (pActivationKey != null)
		{
			hasTarget = 1;
		}
		else
		{
			hasTarget = 0;
		}
		int targetCheck = hasTarget;
		if (targetCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		memcpy(
			(void*)pActivationKey,
			*(int*)((nint)self + 44),
			(uint)(*(int*)((nint)self + 36)));
	}

	/// <summary>
	/// Returns the record's own buffer, not a copy. Its length is GetLicenseDataSize, and it is
	/// null after a resize to 0.
	/// </summary>
	internal static unsafe byte* GetLicenseData(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		byte* data = (byte*)(*(int*)((nint)self + 44));
		return data;
	}

	/// <summary>
	/// Key counterpart of CopyLicenseDataTo, using the buffer at +40 and the size at +32.
	/// </summary>
	internal static unsafe void CopyLicenseKeyTo(CLicense* self, byte* pActivationKey)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int hasTarget;
		if (pActivationKey != null)
		{
			hasTarget = 1;
		}
		else
		{
			hasTarget = 0;
		}
		int targetCheck = hasTarget;
		if (targetCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		memcpy(
			(void*)pActivationKey,
			*(int*)((nint)self + 40),
			(uint)(*(int*)((nint)self + 32)));
	}

	/// <summary>
	/// Returns the key buffer at +40 itself; its length is GetLicenseKeySize.
	/// </summary>
	internal static unsafe byte* GetLicenseKey(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		byte* key = (byte*)(*(int*)((nint)self + 40));
		return key;
	}

	internal static unsafe int GetLicenseDataSize(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int size = *(int*)((nint)self + 36);
		return size;
	}

	internal static unsafe int GetLicenseKeySize(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int size = *(int*)((nint)self + 32);
		return size;
	}

	/// <summary>
	/// Copies the +36 size's worth of bytes from pActivationData into the existing buffer and never
	/// allocates, so the size must be set first; for example, SetLicenseDataSize(self, 64) followed
	/// by this call copies 64 bytes.
	/// </summary>
	internal static unsafe void SetLicenseData(CLicense* self, byte* pActivationData)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int hasSource;
		if (pActivationData != null)
		{
			hasSource = 1;
		}
		else
		{
			hasSource = 0;
		}
		int sourceCheck = hasSource;
		if (sourceCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		memcpy(
			*(int*)((nint)self + 44),
			(void*)pActivationData,
			(uint)(*(int*)((nint)self + 36)));
	}

	/// <summary>
	/// Key counterpart of SetLicenseData: size the buffer with SetLicenseKeySize before copying in.
	/// </summary>
	internal static unsafe void SetLicenseKey(CLicense* self, byte* pActivationKey)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int hasSource;
		if (pActivationKey != null)
		{
			hasSource = 1;
		}
		else
		{
			hasSource = 0;
		}
		int sourceCheck = hasSource;
		if (sourceCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		memcpy(
			*(int*)((nint)self + 40),
			(void*)pActivationKey,
			(uint)(*(int*)((nint)self + 32)));
	}

	/// <summary>
	/// Byte size of a wide string including its terminator; for example, "abc" gives (3+1)*2 = 8.
	/// </summary>
	internal static unsafe uint _tcssize(char* @string)
	{
		uint size = (wcslen(@string) + 1) * 2;
		return size;
	}

	/// <summary>
	/// Returns the address of the map embedded at +4, not a copy; TryGetLicenseField looks names up
	/// in this same map.
	/// </summary>
	internal static unsafe FieldMap* GetLicenseFieldMap(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		FieldMap* fieldMap = (FieldMap*)((nint)self + 4);
		return fieldMap;
	}

	/// <summary>
	/// Returns the address of the value map embedded at +48.
	/// </summary>
	internal static unsafe ValueMap* GetLicenseValueMap(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		ValueMap* valueMap = (ValueMap*)((nint)self + 48);
		return valueMap;
	}

	internal static unsafe void ValidateLicense(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Any nonzero byte at +76 reads as verified.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLicenseVerified(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		bool verified = *(byte*)((nint)self + 76) != 0;
		return verified;
	}

	/// <summary>
	/// Writes exactly 1 or 0 to byte +76.
	/// </summary>
	internal static unsafe void SetLicenseVerified(
		CLicense* self,
		[MarshalAs(UnmanagedType.U1)] bool Verified)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(sbyte*)((nint)self + 76) = (sbyte)(Verified ? 1 : 0);
	}

	/// <summary>
	/// Returns true only when LookupFieldDefinition reports a nonzero result; pDefinition is filled by LookupFieldDefinition.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryGetLicenseField(
		CLicense* self,
		char* Name,
		CDataFieldDefinition** pDefinition)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int found;
		if (LookupFieldDefinition((FieldMap*)((nint)self + 4), Name, pDefinition) != 0)
		{
			found = 1;
		}
		else
		{
			found = 0;
		}
		bool result = found != 0;
		return result;
	}

	/// <summary>
	/// Stores the tick count at +80 and then sets the checked byte at +77. ClearLicenseChecked
	/// resets only that byte and leaves the stored tick value in place.
	/// </summary>
	internal static unsafe void MarkLicenseChecked(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(int*)((nint)self + 80) = (int)GetTickCount2();
		*(sbyte*)((nint)self + 77) = (sbyte)unchecked((int)(short)1);
	}

	internal static unsafe void ClearLicenseChecked(CLicense* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		*(sbyte*)((nint)self + 77) = (sbyte)unchecked((int)(short)0);
	}

	/// <summary>
	/// Reads byte +4 with no null check; any nonzero value means ok.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSentryOk(std.ba.sentry* self)
	{
		bool ok = *(byte*)((nint)self + 4) != 0;
		return ok;
	}

	/// <summary>
	/// Reads the count at +12, the same slot GetFirstFieldPosition tests.
	/// </summary>
	internal static unsafe int GetFieldCount(FieldMap* self)
	{
		int count = *(int*)((nint)self + 12);
		return count;
	}

	/// <summary>
	/// Writes the definition pointer as a 32-bit value into the slot GetFieldDefinitionSlot returns
	/// for key. This method itself releases nothing that was there before.
	/// </summary>
	internal static unsafe void SetFieldByName(
		FieldMap* self,
		char* key,
		CDataFieldDefinition* newValue)
	{
		*(int*)GetFieldDefinitionSlot(self, key) = (int)newValue;
	}

	/// <summary>
	/// Returns null for an empty map (count at +12 is zero), and otherwise the value -1 cast to a
	/// position.
	/// </summary>
	internal static unsafe __POSITION* GetFirstFieldPosition(FieldMap* self)
	{
		int position;
		if (*(int*)((nint)self + 12) == 0)
		{
			position = 0;
		}
		else
		{
			position = -1;
		}
		__POSITION* result = (__POSITION*)position;
		return result;
	}

	/// <summary>
	/// Writes newValue as a 32-bit value into the slot GetNamedValueSlot returns for key.
	/// </summary>
	internal static unsafe void SetValueByName(
		ValueMap* self,
		char* key,
		void* newValue)
	{
		*(int*)GetNamedValueSlot(self, key) = (int)newValue;
	}

	/// <summary>
	/// Same rule as GetFirstFieldPosition, applied to the value map's count at +12.
	/// </summary>
	internal static unsafe __POSITION* GetFirstValuePosition(ValueMap* self)
	{
		int position;
		if (*(int*)((nint)self + 12) == 0)
		{
			position = 0;
		}
		else
		{
			position = -1;
		}
		__POSITION* result = (__POSITION*)position;
		return result;
	}

	internal static unsafe CharValue* AssignChar(
		CharValue* self,
		sbyte _Ch)
	{
		SetChar(self, _Ch);
		CharValue* result = (CharValue*)self;
		return result;
	}

	/// <summary>
	/// Writes the length through AfxWriteStringLength with a flag of 1, then length*2 bytes of
	/// UTF-16 characters; for example, a 5-character name writes the prefix and 10 bytes.
	/// </summary>
	internal static unsafe CArchive* WriteNameString(CArchive* ar, NativeMovable* str)
	{
		AfxWriteStringLength(
			ar,
			(uint)(GetNameLength((NameBuffer*)str)),
			1);
		WriteToArchive(
			ar,
			(void*)GetNameChars((NameBuffer*)str),
			(uint)(GetNameLength((NameBuffer*)str) * 2));
		CArchive* result = (CArchive*)ar;
		return result;
	}

	/// <summary>
	/// Release runs from the association to its pair, which frees the native string at offset 0.
	/// </summary>
	internal static unsafe void ReleaseFieldAssoc(FieldMap.CAssoc* self)
	{
		ReleaseFieldPair((FieldMap.CPair*)self);
	}

	internal static unsafe void ReleaseValueAssoc(ValueMap.CAssoc* self)
	{
		ReleaseValuePair((ValueMap.CPair*)self);
	}

	/// <summary>
	/// Frees the key string at offset 0, the slot SetFieldPairKey fills.
	/// </summary>
	internal static unsafe void ReleaseFieldPair(FieldMap.CPair* self)
	{
		FreeNativeString((NativeMovable*)((nint)self + 0));
	}

	internal static unsafe void ReleaseValuePair(ValueMap.CPair* self)
	{
		FreeNativeString((NativeMovable*)((nint)self + 0));
	}

	internal static unsafe CharValue* SetChar(CharValue* self, sbyte _Ch)
	{
		*(sbyte*)((nint)self + 0) = _Ch;
		return self;
	}

	/// <summary>
	/// The pointer slot at 0 is zeroed before allocation; AllocNarrowStringBuffer then points it
	/// either at the inline area at +4 or at heap memory.
	/// </summary>
	internal static unsafe NarrowStringBuffer* InitNarrowStringBuffer(NarrowStringBuffer* self, uint nElements)
	{
		*(int*)((nint)self + 0) = 0;
		AllocNarrowStringBuffer(self, nElements);
		return self;
	}

	/// <summary>
	/// Frees only when slot 0 points somewhere other than the inline area at +4, so inline buffers
	/// are never passed to FreeNarrowStringBuffer.
	/// </summary>
	internal static unsafe void ReleaseNarrowStringBuffer(NarrowStringBuffer* self)
	{
		if (*(int*)((nint)self + 0) != ((nint)self + 4))
		{
			FreeNarrowStringBuffer(self);
		}
	}

	internal static unsafe sbyte* GetNarrowStringBuffer(NarrowStringBuffer* self)
	{
		sbyte* buffer = (sbyte*)(checked(*(int*)((nint)self + 0)));
		return buffer;
	}

	internal static unsafe WideStringBuffer* InitWideStringBuffer(WideStringBuffer* self, uint nElements)
	{
		*(int*)((nint)self + 0) = 0;
		AllocWideStringBuffer(self, nElements);
		return self;
	}

	/// <summary>
	/// Same inline-versus-heap test as ReleaseNarrowStringBuffer.
	/// </summary>
	internal static unsafe void ReleaseWideStringBuffer(WideStringBuffer* self)
	{
		if (*(int*)((nint)self + 0) != ((nint)self + 4))
		{
			FreeWideStringBuffer(self);
		}
	}

	internal static unsafe char* GetWideStringBuffer(WideStringBuffer* self)
	{
		char* buffer = (char*)(checked(*(int*)((nint)self + 0)));
		return buffer;
	}

	/// <summary>
	/// The element count is multiplied by an element size of 1 through CheckedMultiply before bytes
	/// are requested.
	/// </summary>
	internal static unsafe sbyte* AllocNarrowStringBuffer(NarrowStringBuffer* self, uint nElements)
	{
		sbyte* buffer = (sbyte*)(checked(AllocNarrowStringBytes(self, checked(CheckedMultiply(nElements, 1)))));
		return buffer;
	}

	internal static unsafe void FreeNarrowStringBuffer(NarrowStringBuffer* self)
	{
		kkc(*(int*)((nint)self + 0));
	}

	/// <summary>
	/// Requests nElements*2 bytes: 64 elements need 128 bytes and stay inline, while 65 need 130
	/// and go to the heap.
	/// </summary>
	internal static unsafe char* AllocWideStringBuffer(WideStringBuffer* self, uint nElements)
	{
		char* buffer = (char*)(checked(AllocWideStringBytes(self, checked(CheckedMultiply(nElements, 2)))));
		return buffer;
	}

	internal static unsafe void FreeWideStringBuffer(WideStringBuffer* self)
	{
		kkc(*(int*)((nint)self + 0));
	}

	/// <summary>
	/// Requests over 128 bytes go to the heap; 128 bytes or fewer use the inline area at +4, so 128
	/// is inline and 129 is heap.
	/// </summary>
	internal static unsafe sbyte* AllocNarrowStringBytes(NarrowStringBuffer* self, uint nBytes)
	{
		if (nBytes > 128)
		{
			AllocHeapNarrowBuffer(self, nBytes);
		}
		else
		{
			*(int*)self = (int)((nint)self + 4);
		}
		sbyte* buffer = (sbyte*)(*(int*)((nint)self + 0));
		return buffer;
	}

	internal static unsafe char* AllocWideStringBytes(WideStringBuffer* self, uint nBytes)
	{
		if (nBytes > 128)
		{
			AllocHeapWideBuffer(self, nBytes);
		}
		else
		{
			*(int*)self = (int)((nint)self + 4);
		}
		char* buffer = (char*)(*(int*)((nint)self + 0));
		return buffer;
	}

	/// <summary>
	/// If AllocateMemory returns null, ThrowComError is called with a fixed failure code; otherwise
	/// the pointer is stored at offset 0.
	/// </summary>
	internal static unsafe void AllocHeapNarrowBuffer(NarrowStringBuffer* self, uint nBytes)
	{
		sbyte* buffer = (sbyte*)((sbyte*)(AllocateMemory(nBytes)));
		if (buffer == null)
		{
			ThrowComError(-2147024882);
		}
		*(int*)self = (int)buffer;
	}

	internal static unsafe void AllocHeapWideBuffer(WideStringBuffer* self, uint nBytes)
	{
		char* buffer = (char*)((char*)(AllocateMemory(nBytes)));
		if (buffer == null)
		{
			ThrowComError(-2147024882);
		}
		*(int*)self = (int)buffer;
	}

	/// <summary>
	/// Pointer counterpart of SerializeCounters with 4-byte entries. Chunks are capped at 536870911
	/// so that chunk*4 = 2147483644 bytes stays below int.MaxValue.
	/// </summary>
	internal static unsafe void SerializePointers(CArchive* ar, void** pElements, int nCount)
	{
		uint loadRemaining;
		uint storeRemaining;
		uint loadChunk;
		void** loadCursor;
		uint storeChunk;
		void** storeCursor;
		int argsValid;
		if (nCount != 0 && pElements == null)
		{
			argsValid = 0;
		}
		else
		{
			argsValid = 1;
		}
		int argsCheck = argsValid;
		if (argsCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (IsArchiveStoring(ar) != 0)
		{
			storeRemaining = (uint)nCount;
			storeCursor = pElements;
			while (storeRemaining > 0)
			{
				uint storeLimit;
				if (storeRemaining < 536870911U)
				{
					storeLimit = storeRemaining;
				}
				else
				{
					storeLimit = 536870911U;
				}
				storeChunk = storeLimit;
				WriteToArchive(ar, (void*)storeCursor, storeChunk * 4);
				storeRemaining -= storeChunk;
				storeCursor = (void**)((nint)storeCursor + (int)(storeChunk * 4));
			}
		}
		else
		{
			loadRemaining = (uint)nCount;
			loadCursor = pElements;
			while (loadRemaining > 0)
			{
				uint loadLimit;
				if (loadRemaining < 536870911U)
				{
					loadLimit = loadRemaining;
				}
				else
				{
					loadLimit = 536870911U;
				}
				loadChunk = loadLimit;
				ReadBytesExact(ar, (void*)loadCursor, loadChunk * 4);
				loadRemaining -= loadChunk;
				loadCursor = (void**)((nint)loadCursor + (int)(loadChunk * 4));
			}
		}
	}

	/// <summary>
	/// Same bucket-table setup as InitializeHashTable, applied to the field map.
	/// </summary>
	internal static unsafe void InitFieldHashTable(FieldMap* self, uint hashSize, int bAllocNow)
	{
		if (*(int*)((nint)self + 4) != 0)
		{
			FreeBlock(*(int*)((nint)self + 4));
			*(int*)((nint)self + 4) = 0;
		}
		if (bAllocNow != 0)
		{
			uint size = hashSize;
			uint byteCount;
			if (size <= 1073741823U)
			{
				byteCount = size * 4;
			}
			else
			{
				byteCount = 4294967295U;
			}
			int tableCheck;
			FieldMap.CAssoc** table = (FieldMap.CAssoc**)(AllocateHashBuckets(byteCount));
			*(int*)((nint)self + 4) = (int)table;
			int allocated;
			if (*(int*)((nint)self + 4) != 0)
			{
				allocated = 1;
			}
			else
			{
				allocated = 0;
			}
			tableCheck = allocated;
			if (tableCheck == 0)
			{
				AfxThrowInvalidArgException();
			}
			memset(
				*(int*)((nint)self + 4),
				checked((int)unchecked((sbyte)0)),
				hashSize * 4);
		}
		*(int*)((nint)self + 8) = (int)hashSize;
	}

	/// <summary>
	/// Same bucket-table setup as InitializeHashTable, applied to the value map.
	/// </summary>
	internal static unsafe void InitValueHashTable(ValueMap* self, uint hashSize, int bAllocNow)
	{
		if (*(int*)((nint)self + 4) != 0)
		{
			FreeBlock(*(int*)((nint)self + 4));
			*(int*)((nint)self + 4) = 0;
		}
		if (bAllocNow != 0)
		{
			uint size = hashSize;
			uint byteCount;
			if (size <= 1073741823U)
			{
				byteCount = size * 4;
			}
			else
			{
				byteCount = 4294967295U;
			}
			int tableCheck;
			ValueMap.CAssoc** table = (ValueMap.CAssoc**)(AllocateHashBuckets(byteCount));
			*(int*)((nint)self + 4) = (int)table;
			int allocated;
			if (*(int*)((nint)self + 4) != 0)
			{
				allocated = 1;
			}
			else
			{
				allocated = 0;
			}
			tableCheck = allocated;
			if (tableCheck == 0)
			{
				AfxThrowInvalidArgException();
			}
			memset(
				*(int*)((nint)self + 4),
				checked((int)unchecked((sbyte)0)),
				hashSize * 4);
		}
		*(int*)((nint)self + 8) = (int)hashSize;
	}

	/// <summary>
	/// Sets the key through SetFieldPairKey and returns self.
	/// </summary>
	internal static unsafe FieldMap.CAssoc* ClearFieldAssoc(FieldMap.CAssoc* self, char* key)
	{
		SetFieldPairKey((FieldMap.CPair*)self, key);
		return self;
	}

	internal static unsafe ValueMap.CAssoc* ClearValueAssoc(ValueMap.CAssoc* self, char* key)
	{
		SetValuePairKey((ValueMap.CPair*)self, key);
		return self;
	}

	/// <summary>
	/// Initializes the native string at offset 0, the slot ReleaseFieldPair later frees.
	/// </summary>
	internal static unsafe FieldMap.CPair* SetFieldPairKey(FieldMap.CPair* self, char* keyval)
	{
		InitNativeString((NativeMovable*)((nint)self + 0), keyval);
		return self;
	}

	internal static unsafe ValueMap.CPair* SetValuePairKey(ValueMap.CPair* self, char* keyval)
	{
		InitNativeString((NativeMovable*)((nint)self + 0), keyval);
		return self;
	}

	/// <summary>
	/// Multiplies in 64 bits so overflow can be detected. 65536*65536 = 4294967296 exceeds the uint
	/// range, so the call returns a negative code and leaves *piResult unwritten. 65535*65537 =
	/// 4294967295 fits and returns 0.
	/// </summary>
	internal static unsafe int MultiplyUintChecked(
		uint* piResult,
		uint iLeft,
		uint iRight)
	{
		int hr;
		ulong product = (ulong)iLeft * (ulong)iRight;
		if (product > 4294967295UL)
		{
			hr = -2147024809;
		}
		else
		{
			*piResult = (uint)product;
			hr = 0;
		}
		return hr;
	}

	/// <summary>
	/// Wraps malloc, which returns null when it cannot allocate; AllocHeapNarrowBuffer and
	/// AllocHeapWideBuffer test for that null.
	/// </summary>
	internal static unsafe void* AllocateMemory(uint nBytes)
	{
		void* memory = (void*)(unchecked((nint)(checked(malloc(nBytes)))));
		return memory;
	}

	/// <summary>
	/// Assigns newValue into the string slot GetMapStringSlot returns for key.
	/// </summary>
	internal static unsafe void SetMapString(
		CMapStringToString* self,
		char* key,
		char* newValue)
	{
		AssignNativeString(GetMapStringSlot(self, key), newValue);
	}

	/// <summary>
	/// Forwards to ReadInt32FromArchive and returns its archive so reads chain.
	/// </summary>
	internal static unsafe CArchive* ReadInt(CArchive* self, int* i)
	{
		CArchive* result = ReadInt32FromArchive(self, i);
		return result;
	}

	internal static unsafe CArchive* WriteInt(CArchive* self, int i)
	{
		CArchive* result = WriteInt32ToArchive(self, i);
		return result;
	}

	/// <summary>
	/// Registers pNewClass through AfxClassInit and returns self.
	/// </summary>
	internal static unsafe AFX_CLASSINIT* InitClassInit(
		AFX_CLASSINIT* self,
		CRuntimeClass* pNewClass)
	{
		AfxClassInit(pNewClass);
		return self;
	}

	/// <summary>
	/// Tests only bit 0 of the flags word at +24, so flags 3 report 1 and flags 2 report 0.
	/// </summary>
	internal static unsafe int IsArchiveStoring2(CArchive* self)
	{
		int storing;
		if ((*(int*)((nint)self + 24) & 1) != 0)
		{
			storing = 1;
		}
		else
		{
			storing = 0;
		}
		int result = storing;
		return result;
	}

	/// <summary>
	/// Same scan as GetPathDirectoryLength; for example, "dir\x" gives 4 and "name.txt" gives 0.
	/// </summary>
	internal static unsafe uint GetPathSeparatorOffset(char* lpszPathName)
	{
		char* current;
		char* next;
		char* afterSeparator;
		uint length;
		if (lpszPathName == null)
		{
			length = 0U;
		}
		else
		{
			afterSeparator = (char*)lpszPathName;
			current = (char*)lpszPathName;
			while (*(ushort*)current != 0)
			{
				next = CharNextW(current);
				if (*(ushort*)current == 92 || *(ushort*)current == 47 || *(ushort*)current == 58)
				{
					afterSeparator = next;
				}
				current = next;
			}
			length = (uint)(int)(((nint)afterSeparator - (nint)lpszPathName) >> 1);
		}
		return length;
	}

	internal static unsafe void ValidateLicenseHandlerName(
		CLicenseHandler* self,
		char* OldValue)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// Both teardown calls use offset +84, the first through lzi.
	/// </summary>
	internal static unsafe void ReleaseLicenseHandler(CLicenseHandler* self)
	{
		lzi((CLicenseHandler*)((nint)self + 84));
		DestructObjectBase((CObject*)((nint)self + 84));
	}

	/// <summary>
	/// Throws on a null self, when loj reports true for the handler, and on a null store. Only
	/// after all three checks does it pass the store to mas with the list at +52.
	/// </summary>
	internal static unsafe void AttachLicenseStore(
		CLicenseHandler* self,
		CLicenseStore* pLicenseStore)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int notRequested;
		if (!loj((CRequestable*)self))
		{
			notRequested = 1;
		}
		else
		{
			notRequested = 0;
		}
		int stateCheck = notRequested;
		if (stateCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		int hasStore;
		if (pLicenseStore != null)
		{
			hasStore = 1;
		}
		else
		{
			hasStore = 0;
		}
		int storeCheck = hasStore;
		if (storeCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		mas((LicenseList*)((nint)self + 52), pLicenseStore);
	}

	/// <summary>
	/// Returns the pointer stored at +48 as is; it is not null-checked.
	/// </summary>
	internal static unsafe CLicensor* GetLicensor(CLicenseHandler* self)
	{
		int hasSelf;
		if (self != null)
		{
			hasSelf = 1;
		}
		else
		{
			hasSelf = 0;
		}
		int selfCheck = hasSelf;
		if (selfCheck == 0)
		{
			AfxThrowInvalidArgException();
		}
		CLicensor* licensor = (CLicensor*)(*(int*)((nint)self + 48));
		return licensor;
	}
}
