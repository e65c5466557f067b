internal partial class Module1 {
    /// <summary>
    /// Puts the node back on the map's free list: the node's link field at offset 8 takes the old
    /// head stored at map offset 16, and the node becomes the new head. The count at offset 12 then
    /// drops by one.
    /// </summary>
    internal static unsafe void ReturnAssocNode(AssocArray* map, AssocArray.CAssoc* assoc) {
        *(AssocArray.CAssoc**)((nint)assoc + 8) = *(AssocArray.CAssoc**)((nint)map + 16);
        *(AssocArray.CAssoc**)((nint)map + 16) = assoc;
        *(int*)((nint)map + 12) = *(int*)((nint)map + 12) - 1;
        // When the count reaches zero, no node is in use, so RemoveAllAssocs is called to reclaim
        // the whole free list and its storage at once.
        if (*(int*)((nint)map + 12) == 0) {
            RemoveAllAssocs(map);
        }
    }
    /// <summary>
    /// Compares the two stored pointers, so two elements are equal only when they refer to the same
    /// object, not when their contents match. Returns 1 for equal and 0 otherwise.
    /// </summary>
    internal static unsafe int AreElementsEqual(CSynchronizedAlgorithm** pElement1, CSynchronizedAlgorithm** pElement2) {
        if (pElement1 == null || pElement2 == null) {
            AfxThrowInvalidArgException();
        }
        return *pElement1 == *pElement2 ? 1 : 0;
    }
    internal static unsafe void SerializeElements(CArchive* ar, CAbstractAsyncActivity** pElements, int nCount) {
        // A null array is accepted only for a zero count, so an empty collection can be serialized
        // without a buffer.
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        // Each element is written or read as a raw 4-byte pointer value, and nothing is
        // dereferenced.
        uint remaining = (uint)nCount;
        CAbstractAsyncActivity** current = pElements;
        if (IsArchiveStoring(ar) != 0) {
            while (remaining > 0u) {
                // 536870911 elements times 4 bytes is 2147483644, which fits both the uint byte
                // count and the int cast used when advancing. Larger counts are split into several
                // calls. For example, nCount = 3 gives one chunk of 12 bytes.
                uint chunk = remaining < 536870911u ? remaining : 536870911u;
                StoreBytes(ar, (void*)current, chunk * 4u);
                remaining = remaining - chunk;
                current = (CAbstractAsyncActivity**)((nint)current + (int)(chunk * 4u));
            }
        } else {
            // Loading fills the caller's array in place with the same chunking. ReadBytesExact is
            // expected to supply exactly the requested bytes.
            while (remaining > 0u) {
                uint chunk = remaining < 536870911u ? remaining : 536870911u;
                ReadBytesExact(ar, (void*)current, chunk * 4u);
                remaining = remaining - chunk;
                current = (CAbstractAsyncActivity**)((nint)current + (int)(chunk * 4u));
            }
        }
    }
    /// <summary>
    /// Resets the list's head, tail, count and free-list fields to zero, then frees the block chain
    /// at offset 20. That releases every node at once, so no node pointer from this list may be
    /// used afterwards.
    /// </summary>
    internal static unsafe void FreeAllNodes(NodeList* list) {
        *(int*)((nint)list + 12) = 0;
        *(int*)((nint)list + 16) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 4) = 0;
        FreePlexChain(*(int*)((nint)list + 20));
        *(int*)((nint)list + 20) = 0;
    }
    /// <summary>
    /// Links the node's first field to the current free-list head at offset 16 and makes the node
    /// the new head. It then decrements the count. When no nodes remain in use, the whole list is
    /// reset through FreeAllNodes.
    /// </summary>
    internal static unsafe void ReturnListNode(NodeList* list, NodeList.CNode* node) {
        *(NodeList.CNode**)node = *(NodeList.CNode**)((nint)list + 16);
        *(NodeList.CNode**)((nint)list + 16) = node;
        *(int*)((nint)list + 12) = *(int*)((nint)list + 12) - 1;
        if (*(int*)((nint)list + 12) == 0) {
            FreeAllNodes(list);
        }
    }
    /// <summary>
    /// Writes the key into the node's first field through the pair view, which means the key sits
    /// at the start of both layouts.
    /// </summary>
    internal static unsafe AssocArray.CAssoc* InitAssocWithKey(AssocArray.CAssoc* assoc, CSynchronizedAlgorithm* key) {
        SetPairKeyValue((AssocArray.CPair*)assoc, key);
        return assoc;
    }
    internal static unsafe AssocArray.CPair* SetPairKeyValue(AssocArray.CPair* pair, CSynchronizedAlgorithm* keyval) {
        *(CSynchronizedAlgorithm**)pair = keyval;
        return pair;
    }
    /// <summary>
    /// Zeroes the handle and the second field, so a later CloseRegKey sees no handle and skips
    /// RegCloseKey.
    /// </summary>
    internal static unsafe ATL.CRegKey* InitRegKey(ATL.CRegKey* regKey) {
        *(int*)regKey = 0;
        *(int*)((nint)regKey + 4) = 0;
        return regKey;
    }
    internal static unsafe void DisposeRegKey(ATL.CRegKey* regKey) {
        CloseRegKey(regKey);
    }
    internal static unsafe HKEY__* GetRegKeyHandle(ATL.CRegKey* regKey) {
        return *(HKEY__**)regKey;
    }
    /// <summary>
    /// Returns 0 when no handle is held. Otherwise it returns the Win32 result of RegCloseKey. The
    /// handle is nulled after closing so a second call does not close it twice, and the field at
    /// offset 4 is reset in both cases.
    /// </summary>
    internal static unsafe int CloseRegKey(ATL.CRegKey* regKey) {
        int result = 0;
        if (*(HKEY__**)regKey != null) {
            result = RegCloseKey(*(HKEY__**)regKey);
            *(HKEY__**)regKey = null;
        }
        *(int*)((nint)regKey + 4) = 0;
        return result;
    }
    /// <summary>
    /// Returns the offset, in characters, of the part after the last '\\', '/' or ':'. A null path
    /// gives 0. For "C:\dir\a.txt" the last separator is at index 6, so the result is 7. A trailing
    /// separator yields the string's length.
    /// </summary>
    internal static unsafe uint GetFileNameOffset2(char* lpszPathName) {
        if (lpszPathName == null) {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0') {
            // CharNextW is used to step forward so that multi-unit characters are never split.
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':') {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }
    internal static unsafe void ClearDispIdString(ATL.CComTypeInfoHolder.stringdispid* dispIdString) {
        FreeBstr((BstrHolder*)dispIdString);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeEquals(_FILETIME* lhs, _FILETIME* rhs) {
        // Each FILETIME's two 32-bit halves are read as one 64-bit count of 100-nanosecond
        // intervals. This assumes the low part comes first in memory. Equality needs no sign
        // handling.
        return *(long*)lhs == *(long*)rhs;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeNotEquals(_FILETIME* lhs, _FILETIME* rhs) {
        return *(long*)lhs != *(long*)rhs;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeLessThan(_FILETIME* lhs, _FILETIME* rhs) {
        // The ordering helpers compare as unsigned 64-bit values, so they differ from a signed
        // comparison only when the top bit is set.
        return *(ulong*)lhs < *(ulong*)rhs;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeLessOrEqual(_FILETIME* lhs, _FILETIME* rhs) {
        return *(ulong*)lhs <= *(ulong*)rhs;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeGreaterThan(_FILETIME* lhs, _FILETIME* rhs) {
        return *(ulong*)lhs > *(ulong*)rhs;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileTimeGreaterOrEqual(_FILETIME* lhs, _FILETIME* rhs) {
        return *(ulong*)lhs >= *(ulong*)rhs;
    }
    internal static unsafe long FileTimeDifference(_FILETIME* lhs, _FILETIME* rhs) {
        // Signed difference in 100-nanosecond units. It is negative when lhs is earlier than rhs.
        return *(long*)lhs - *(long*)rhs;
    }
    internal static unsafe int ReadFromStream(IStream* pStream, tagVARIANT* pvarg) {
        // A null stream or a null variant raises E_FAIL as an exception instead of returning an
        // error code. Otherwise the HRESULT from the stream read is returned.
        if (pStream == null) {
            ThrowHResult(-2147467259);
        }
        if (pvarg == null) {
            ThrowHResult(-2147467259);
        }
        // The trailing 0 is passed through as the expected type argument of the helper.
        return ReadVariantFromStream((CComVariant*)pvarg, pStream, (ushort)0);
    }
    internal static unsafe int WriteToStream(IStream* pStream, tagVARIANT* pvarg) {
        // Same null rules as ReadFromStream. The variant is cast in place, so the caller keeps
        // ownership of it.
        if (pStream == null) {
            ThrowHResult(-2147467259);
        }
        if (pvarg == null) {
            ThrowHResult(-2147467259);
        }
        return WriteVariantToStream((CComVariant*)pvarg, pStream);
    }
    internal static unsafe void ClearStringBuffer(ATL.rf* buffer) {
        FreeHqHolder((ATL.hq*)buffer);
    }
    internal static void AtlMessageLoop() {
    }
    /// <summary>
    /// Scans p1 for the first character that also occurs in p2 and returns the position just after
    /// it, not the match itself. For p1 "a=b" and p2 "=", the result points at "b". It returns null
    /// when nothing matches or when either argument is null.
    /// </summary>
    internal static unsafe char* FindOneOf(char* p1, char* p2) {
        while (p1 != null && *p1 != '\0') {
            char* candidate = p2;
            while (candidate != null && *candidate != '\0') {
                if (*p1 == *candidate) {
                    return CharNextW(p1);
                }
                candidate = CharNextW(candidate);
            }
            p1 = CharNextW(p1);
        }
        return null;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirectoryExists(char* lpDirectoryName) {
        uint attributes = GetFileAttributesW(lpDirectoryName);
        // uint.MaxValue is the INVALID_FILE_ATTRIBUTES failure value, and 16 is
        // FILE_ATTRIBUTE_DIRECTORY. Paths that are missing or inaccessible therefore report false.
        return attributes != uint.MaxValue && (attributes & 16u) != 0u;
    }
    /// <summary>
    /// Mirrors all 16 bits: bit 0 of the input becomes bit 15 of the result. For example, 0x0001
    /// gives 0x8000 and 0x00F0 gives 0x0F00.
    /// </summary>
    internal static ushort ReverseBits(ushort Value) {
        ushort result = 0;
        for (int bit = 0; bit < 16; bit++) {
            result = (ushort)((uint)result << 1);
            result = (ushort)(result | Value & 1u);
            Value = (ushort)((uint)Value >> 1);
        }
        return result;
    }
    internal static int BoolToHResult([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool Value) {
        // true maps to S_OK (0) and false to S_FALSE (1).
        return Value ? 0 : 1;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HResultToBool(int hr) {
        // Any failure HRESULT is turned into a thrown E_FAIL. S_OK gives true, and any other
        // success code, such as S_FALSE, gives false.
        if (hr < 0) {
            ThrowHResult(-2147467259);
        }
        return hr == 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DeleteFileIfExists(char* lpFileName) {
        // Returns true when nothing is there to delete. A path naming a directory fails
        // FileExists, so it also returns true without deleting anything.
        if (!FileExists(lpFileName)) {
            return true;
        }
        return DeleteFile(lpFileName) != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileExists(char* lpFileName) {
        uint attributes = GetFileAttributesW(lpFileName);
        // True only for an existing path whose directory attribute bit is clear.
        return attributes != uint.MaxValue && (attributes & 16u) == 0u;
    }
    /// <summary>
    /// The primary failure always wins. Next comes a secondary failure, then a non-zero primary
    /// success, then the secondary. For example, (1, 0) gives 1, (0, 1) gives 1, and (1, -5) gives
    /// -5.
    /// </summary>
    internal static int CombineHResults(int Primary, int Secondary) {
        int result;
        if (Primary < 0) {
            result = Primary;
        } else if (Secondary >= 0 && Primary != 0) {
            result = Primary;
        } else {
            result = Secondary;
        }
        return result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetScriptingVARTYPE(ushort vtIn, ushort* vtOut) {
        // 16384 is VT_BYREF and 8192 is VT_ARRAY. The by-reference bit is carried into the mapped
        // result.
        ushort byRef = (ushort)(vtIn & 16384u);
        if ((vtIn & 8192) != 0) {
            // For an array, the element type is validated after removing the flag bits. The result
            // is then always a by-reference-preserving VT_ARRAY | VT_VARIANT (8192 | 12 = 8204),
            // so every supported element type becomes an array of variants.
            if (!GetScriptingVARTYPE((ushort)(vtIn & 4095), vtOut)) {
                return false;
            }
            *vtOut = (ushort)(byRef | 8204);
            return true;
        }
        *vtOut = vtIn;
        // The switch tests the full value, so a non-array input that carries the 16384 bit reaches
        // default and returns false.
        switch (vtIn) {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 11:
        case 12:
        case 14:
        case 17:
            return true;
        case 10:
        case 19:
        case 20:
        case 21:
        case 23:
            *vtOut = (ushort)(byRef | 5);
            return true;
        case 16:
            *vtOut = (ushort)(byRef | 2);
            return true;
        case 18:
        case 22:
            *vtOut = (ushort)(byRef | 3);
            return true;
        default:
            return false;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GetCLSCompliantVARTYPE(ushort vtIn, ushort* vtOut) {
        ushort byRef = (ushort)(vtIn & 16384u);
        if ((vtIn & 8192) != 0) {
            // The array branch validates the element type through the scripting mapping and
            // returns VT_ARRAY | VT_VARIANT, as GetScriptingVARTYPE does.
            if (!GetScriptingVARTYPE((ushort)(vtIn & 4095), vtOut)) {
                return false;
            }
            *vtOut = (ushort)(byRef | 8204);
            return true;
        }
        *vtOut = vtIn;
        // Each type is widened to the next type that can hold it: VT_I1 to VT_I2, VT_UI2 to VT_I4,
        // VT_UI4 and VT_UINT to VT_I8, and VT_UI8 to VT_DECIMAL. Any other type must already be in
        // the compliant list.
        switch (vtIn) {
        case 16:
            *vtOut = 2;
            break;
        case 18:
            *vtOut = 3;
            break;
        case 19:
        case 23:
            *vtOut = 20;
            break;
        case 21:
            *vtOut = 14;
            break;
        default:
            if (!IsCLSCompliantVARTYPE(vtIn)) {
                return false;
            }
            break;
        }
        // A final consistency check, which throws rather than returning false. Every target chosen
        // in the switch is in the compliant list.
        if (!IsCLSCompliantVARTYPE(*vtOut)) {
            AfxThrowInvalidArgException();
        }
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsScriptingVARTYPE(ushort vt) {
        if ((vt & 8192) != 0) {
            return IsScriptingVARTYPE((ushort)(vt & 4095));
        }
        switch (vt) {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
        case 14:
        case 17:
            return true;
        default:
            return false;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCLSCompliantVARTYPE(ushort vt) {
        // Array types are judged by their element type. IsCLSCompliantVARTYPE accepts the
        // scripting set plus VT_I8 (20) and VT_INT (22), while IsScriptingVARTYPE does not accept
        // either of them.
        if ((vt & 8192) != 0) {
            return IsCLSCompliantVARTYPE((ushort)(vt & 4095));
        }
        switch (vt) {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
        case 14:
        case 17:
        case 20:
        case 22:
            return true;
        default:
            return false;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsValidInVARIANT(ushort vt) {
        // 4096 is VT_VECTOR, which is never allowed in a VARIANT.
        if ((vt & 4096) != 0) {
            return false;
        }
        // The 4095 mask drops the array, by-reference and other high flag bits, so only the base
        // type decides. 13 is VT_UNKNOWN and 36 is VT_RECORD.
        switch ((ushort)(vt & 4095u)) {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
        case 13:
        case 14:
        case 16:
        case 17:
        case 18:
        case 19:
        case 22:
        case 23:
        case 36:
            return true;
        default:
            return false;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsValidInSafeArray(ushort vt, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool Relaxed) {
        // 28672 covers VT_VECTOR, VT_ARRAY and VT_BYREF, so nested arrays and references are
        // rejected. VT_EMPTY and VT_NULL (0 and 1) are also not accepted as element types.
        if ((vt & 28672) != 0) {
            return false;
        }
        ushort baseType = (ushort)(vt & 4095u);
        switch (baseType) {
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
        case 13:
        case 14:
        case 16:
        case 17:
        case 18:
        case 19:
        case 22:
        case 23:
        case 36:
            return true;
        }
        // Relaxed mode also admits the 64-bit integer types VT_I8 and VT_UI8.
        if (Relaxed) {
            if (baseType == 20 || baseType == 21) {
                return true;
            }
        }
        return false;
    }
    internal static int TransformEFail(int hrOld, int hrNew) {
        int result;
        // A generic E_FAIL is replaced by the more specific hrNew. Any other old code, including
        // success, is kept.
        if (hrOld == -2147467259) {
            result = hrNew;
        } else {
            result = hrOld;
        }
        return result;
    }
    internal static unsafe int ModifyWSTR(sbyte* String, char** WSTR, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool NullEmptyStrings) {
        // The old string is freed before the new one is built, so String must not point into
        // *WSTR. If allocation fails, *WSTR is left null rather than dangling.
        CoTaskMemFree(*WSTR);
        return NewWSTR(String, WSTR, NullEmptyStrings);
    }
    internal static unsafe int ModifyWSTR(char* String, char** WSTR, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool NullEmptyStrings) {
        CoTaskMemFree(*WSTR);
        return NewWSTR(String, WSTR, NullEmptyStrings);
    }
    internal static unsafe int NewWSTR(char* String, char** WSTR, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool NullEmptyStrings) {
        // String is dereferenced, so it must not be null. With NullEmptyStrings set, "" yields a
        // null output and S_OK.
        if (NullEmptyStrings && *String == '\0') {
            *WSTR = null;
            return 0;
        }
        // The length includes the terminator, and the allocation is in bytes. For example, "abc"
        // gives 4 characters and 8 bytes.
        uint length = wcslen(String) + 1u;
        *WSTR = (char*)CoTaskMemAlloc(length * 2u);
        if (*WSTR == null) {
            // E_OUTOFMEMORY is returned, and *WSTR holds null.
            return -2147024882;
        }
        wcscpy_s(*WSTR, length, String);
        return 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNumericVARTYPE(ushort vt) {
        // Only scalar types count as numeric: array and by-reference flags make the value fall to
        // default. VT_CY (6) and VT_DECIMAL (14) are included, while VT_DATE and VT_BOOL are not.
        switch (vt) {
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 14:
        case 16:
        case 17:
        case 18:
        case 19:
        case 20:
        case 21:
        case 22:
        case 23:
            return true;
        default:
            return false;
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool VariantBoolToBool(short vb) {
        // Any non-zero value counts as true, not just VARIANT_TRUE.
        return vb != 0;
    }
    internal static unsafe void ResetCatRegisterPtrHolder(ATL.CatRegisterPtrHolder* holder) {
        ReleaseCatRegisterComPtr((ATL.CatRegisterComPtr*)holder);
    }
    internal static unsafe void ResetMultiQIPtrHolder(ATL.MultiQIPtrHolder* holder) {
        ReleaseMultiQIComPtr((ATL.MultiQIComPtr*)holder);
    }
    internal static short BoolToVariantBool([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool b) {
        // Produces VARIANT_TRUE (-1), as COM expects, rather than 1.
        return b ? (short)-1 : (short)0;
    }
    internal static unsafe CExcepInfo* InitExcepInfo(CExcepInfo* excepInfo) {
        ZeroExcepInfo(excepInfo);
        return excepInfo;
    }
    internal static unsafe void FreeExcepInfo(CExcepInfo* excepInfo) {
        ClearExcepInfo(excepInfo);
    }
    internal static unsafe void ZeroExcepInfo(CExcepInfo* excepInfo) {
        // 32 bytes is the size of EXCEPINFO with 4-byte pointers, the layout the offsets in
        // ClearExcepInfo rely on.
        memset((void*)excepInfo, 0, 32u);
    }
    internal static unsafe void ClearExcepInfo(CExcepInfo* excepInfo) {
        // Frees the three BSTR fields, which are the source, description and help file. The
        // structure is then zeroed, so calling this twice does not free the same strings again.
        SysFreeString(*(char**)((nint)excepInfo + 4));
        SysFreeString(*(char**)((nint)excepInfo + 8));
        SysFreeString(*(char**)((nint)excepInfo + 12));
        ZeroExcepInfo(excepInfo);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsPermanentError(int hr) {
        if (hr >= 0) {
            return false;
        }
        // This extracts the 13-bit facility code. For 0x800706BA the arithmetic shift gives
        // 0xFFFF8007, and masking with 8191 leaves 7. Errors from FACILITY_RPC (1) or
        // FACILITY_WIN32 (7) count as permanent.
        int facility = hr >> 16 & 8191;
        return facility == 1 || facility == 7;
    }
    internal static unsafe int SafeArrayChangeBase(tagSAFEARRAY* psa, int lNewBase) {
        if (psa == null) {
            // A null array returns E_INVALIDARG.
            return -2147024809;
        }
        // The lock count is at offset 8. A locked array returns DISP_E_ARRAYISLOCKED and is left
        // unchanged.
        if (*(int*)((nint)psa + 8) != 0) {
            return -2147352563;
        }
        // Returns S_FALSE (1) if every dimension already had the requested lower bound. Returns
        // S_OK (0) once at least one bound was changed.
        int result = 1;
        for (ushort dimension = 0; dimension < *(ushort*)psa; dimension++) {
            // Bounds start at offset 16, with 8 bytes per dimension: the element count followed by
            // the lower bound at +4.
            if (*(int*)((nint)psa + 16 + dimension * 8 + 4) != lNewBase) {
                *(int*)((nint)psa + 16 + dimension * 8 + 4) = lNewBase;
                result = 0;
            }
        }
        return result;
    }
    /// <summary>
    /// These converters pass straight through to the C runtime, so str must be large enough for the
    /// longest result in the given radix.
    /// </summary>
    internal static unsafe sbyte* _itoa_known_secure(int value, sbyte* str, int radix) {
        return _itoa(value, str, radix);
    }
    internal static unsafe char* _itow_known_secure(int value, char* str, int radix) {
        return _itow(value, str, radix);
    }
    internal static unsafe sbyte* _ltoa_known_secure(int value, sbyte* str, int radix) {
        return _ltoa(value, str, radix);
    }
    internal static unsafe char* _ltow_known_secure(int value, char* str, int radix) {
        return _ltow(value, str, radix);
    }
    internal static unsafe sbyte* _ultoa_known_secure(uint value, sbyte* str, int radix) {
        return _ultoa(value, str, radix);
    }
    internal static unsafe char* _ultow_known_secure(uint value, char* str, int radix) {
        return _ultow(value, str, radix);
    }
    internal static unsafe sbyte* _i64toa_known_secure(ulong value, sbyte* str, int radix) {
        // The unsigned value is reinterpreted as signed. Values at or above 2^63 are therefore
        // formatted as negative numbers.
        return _i64toa((long)value, str, radix);
    }
    internal static unsafe char* _i64tow_known_secure(ulong value, char* str, int radix) {
        return _i64tow((long)value, str, radix);
    }
    internal static unsafe sbyte* _ui64toa_known_secure(ulong value, sbyte* str, int radix) {
        return _ui64toa(value, str, radix);
    }
    internal static unsafe char* _ui64tow_known_secure(ulong value, char* str, int radix) {
        return _ui64tow(value, str, radix);
    }
    internal static unsafe sbyte* _gcvt_known_secure(double value, int digits, sbyte* buffer) {
        return _gcvt(value, digits, buffer);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.rc* AssignRcRecord(ATL.rc* target, ATL.rc* lp) {
        // Only the first 32-bit field of lp is copied across, through AssignRiPointer.
        AssignRiPointer((ATL.ri*)target, *(int*)lp);
        return target;
    }
    internal static unsafe ICreateErrorInfo* GetCreateErrorInfo(ATL.lw* holder) {
        return *(ICreateErrorInfo**)holder;
    }
    internal static unsafe ATL.AnsiToWideBuffer* InitAnsiHolder(ATL.AnsiToWideBuffer* holder, sbyte* psz) {
        *(int*)holder = (int)((nint)holder + 4);
        ConvertAnsiToWide(holder, psz, GetConversionCodePage());
        return holder;
    }
    internal static unsafe void ClearWideBuffer(ATL.AnsiToWideBuffer* holder) {
        // Pairs with InitAnsiHolder. The inline buffer address and its size are passed along with
        // the current pointer.
        FreeHeapBuffer(*(char**)holder, (char*)((nint)holder + 4), 128);
    }
    internal static unsafe char* GetBufferPointer(ATL.AnsiToWideBuffer* holder) {
        return *(char**)holder;
    }
    internal static unsafe ATL.CatRegisterPtrHolder* InitCatRegisterPtrHolder(ATL.CatRegisterPtrHolder* holder) {
        ResetCatRegisterComPtr((ATL.CatRegisterComPtr*)holder);
        return holder;
    }
    internal static unsafe ICatRegister** AsCatRegisterPointer(ATL.CatRegisterComPtr* holder) {
        return (ICatRegister**)holder;
    }
    internal static unsafe ATL.ro* GetRoField(ATL.CatRegisterComPtr* holder) {
        return *(ATL.ro**)holder;
    }
    internal static unsafe ATL.MultiQIPtrHolder* InitMultiQIPtrHolder(ATL.MultiQIPtrHolder* holder) {
        ResetMultiQIComPtr((ATL.MultiQIComPtr*)holder);
        return holder;
    }
    internal static unsafe IMultiQI** AsMultiQIPointer(ATL.MultiQIComPtr* holder) {
        return (IMultiQI**)holder;
    }
    internal static unsafe ATL.rq* GetRqField(ATL.MultiQIComPtr* holder) {
        return *(ATL.rq**)holder;
    }
    internal static unsafe void ConvertAnsiToWide(ATL.AnsiToWideBuffer* holder, sbyte* psz, uint nCodePage) {
        // A null source gives a null buffer pointer instead of an empty string.
        if (psz == null) {
            *(char**)holder = null;
            return;
        }
        // The length includes the terminator, so the converted text comes out null-terminated.
        int sourceLength = lstrlenA(psz) + 1;
        int bufferLength = sourceLength;
        AllocHeapBuffer((char**)holder, bufferLength, (char*)((nint)holder + 4), 128);
        bool failed = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, *(char**)holder, bufferLength) == 0;
        // Error 122 is ERROR_INSUFFICIENT_BUFFER. The required size is then queried with a null
        // output, the buffer is resized, and the conversion is attempted once more. Any other
        // failure, or a second failure, is thrown.
        if (failed && GetLastError() == 122u) {
            bufferLength = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, null, 0);
            AllocHeapBuffer((char**)holder, bufferLength, (char*)((nint)holder + 4), 128);
            failed = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, *(char**)holder, bufferLength) == 0;
        }
        if (failed) {
            ThrowLastError();
        }
    }
    internal static unsafe ATL.CatRegisterComPtr* ResetCatRegisterComPtr(ATL.CatRegisterComPtr* holder) {
        *(int*)holder = 0;
        return holder;
    }
    internal static unsafe ATL.MultiQIComPtr* ResetMultiQIComPtr(ATL.MultiQIComPtr* holder) {
        *(int*)holder = 0;
        return holder;
    }
    internal static unsafe CComVariant* SetVariantString(CComVariant* variant, char* lpszSrc) {
        // The previous contents are released first. The variant then becomes VT_BSTR (8).
        ClearVariant(variant);
        *(short*)variant = 8;
        *(char**)((nint)variant + 8) = SysAllocString(lpszSrc);
        // When allocation fails for a non-null source, the variant is left as VT_ERROR (10)
        // holding E_OUTOFMEMORY before the throw. A null source gives VT_BSTR with a null string.
        if (*(char**)((nint)variant + 8) == null && lpszSrc != null) {
            *(short*)variant = 10;
            *(int*)((nint)variant + 8) = -2147024882;
            ThrowHResult(-2147024882);
        }
        return variant;
    }
    internal static unsafe CComVariant* AssignVariantString(CComVariant* variant, char* lpszSrc) {
        *(short*)variant = 0;
        SetVariantString(variant, lpszSrc);
        return variant;
    }
    /// <summary>
    /// Calls the wide-character Win32 functions directly.
    /// </summary>
    internal static unsafe int DeleteFile(char* lpFileName) {
        return DeleteFileW(lpFileName);
    }
    internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments) {
        return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }
    internal static unsafe BstrHolder* AssignBstrString(BstrHolder* bstr, char* pSrc) {
        // The previous pointer is overwritten without being freed, so this suits a holder that
        // holds nothing yet. A null source stores null, and an allocation failure throws
        // E_OUTOFMEMORY.
        if (pSrc == null) {
            *(char**)bstr = null;
        } else {
            *(char**)bstr = SysAllocString(pSrc);
            if (IsBstrNull(bstr)) {
                ThrowHResult(-2147024882);
            }
        }
        return bstr;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameInterface(ATL.nd* holder, IPersistStream* pT) {
        // Identity comparison of the stored interface pointer, with no QueryInterface.
        return *(IPersistStream**)holder == pT;
    }
}
