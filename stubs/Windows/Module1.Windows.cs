// Stand-in for the Windows API that the native engine (Module1) calls: the C runtime, Win32
// (kernel32, user32, shlwapi, advapi32), Winsock events, COM and OLE Automation (ole32, oleaut32),
// ATL and MFC. These machines have no Windows. Plain memory, string, number and variant work is done
// here for real. Calls whose work belongs to a Windows component that is not here (the registry,
// COM marshalling and proxy security, CryptoAPI, Winsock events, the system message table) answer
// as Windows answers when that component is unavailable, and set the last error that GetLastError
// returns.

using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

internal partial class Module1
{
    [ThreadStatic]
    private static uint s_lastError;

    private const int E_NOINTERFACE = unchecked((int)0x80004002);
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
    private const int CO_E_NOTINITIALIZED = unchecked((int)0x800401F0);
    private const int DISP_E_BADINDEX = unchecked((int)0x8002000B);
    private const int DISP_E_ARRAYISLOCKED = unchecked((int)0x8002000D);
    private const uint WAIT_FAILED = 0xFFFFFFFF;
    private const uint ERROR_FILE_NOT_FOUND = 2;
    private const uint ERROR_INVALID_HANDLE = 6;
    private const uint ERROR_INSUFFICIENT_BUFFER = 122;
    private const uint ERROR_MR_MID_NOT_FOUND = 317;
    private const uint WSANOTINITIALISED = 10093;

    // ---- MFC and ATL -------------------------------------------------------------------------

    /// <summary>MFC's invalid-argument exception; in managed code that is an ArgumentException.</summary>
    internal static void AfxThrowInvalidArgException()
    {
        throw new ArgumentException();
    }

    /// <summary>MFC's CArchiveException with its cause code (3 = end of file, for example).</summary>
    internal static void AfxThrowArchiveException(int cause, int lpszArchiveName)
    {
        throw new IOException("Archive exception, cause " + cause.ToString(CultureInfo.InvariantCulture) + ".");
    }

    /// <summary>
    /// MFC adds the class to its module's run-time class list. No MFC module is here, and nothing
    /// reads such a list, so there is nothing to add it to.
    /// </summary>
    internal static unsafe void AfxClassInit(CRuntimeClass* pNewClass)
    {
    }

    /// <summary>
    /// Writes the length prefix of a CString in MFC's archive format: for Unicode a 0xFF byte and
    /// the 0xFFFE marker first, then the length as a byte, or 0xFF and a word, or 0xFFFF and a dword.
    /// </summary>
    internal static unsafe void AfxWriteStringLength(CArchive* ar, uint nLength, int bUnicode)
    {
        byte* buffer = stackalloc byte[12];
        int n = 0;
        if (bUnicode != 0)
        {
            buffer[n++] = 0xFF;
            *(ushort*)(buffer + n) = 0xFFFE;
            n += 2;
        }
        if (nLength < 255)
        {
            buffer[n++] = (byte)nLength;
        }
        else
        {
            buffer[n++] = 0xFF;
            if (nLength < 0xFFFE)
            {
                *(ushort*)(buffer + n) = (ushort)nLength;
                n += 2;
            }
            else
            {
                *(ushort*)(buffer + n) = 0xFFFF;
                *(uint*)(buffer + n + 2) = nLength;
                n += 6;
            }
        }
        WriteToArchive(ar, buffer, (uint)n);
    }

    /// <summary>Assigns a COM pointer: the new one is add-ref'd, the old one released.</summary>
    internal static unsafe IUnknown* AtlComPtrAssign(IUnknown** pp, IUnknown* lp)
    {
        if (pp == null)
            return null;
        if (lp != null)
            ComAddRef(lp);
        if (*pp != null)
            ComRelease(*pp);
        *pp = lp;
        return lp;
    }

    /// <summary>
    /// Looks the interface up in an ATL interface map. The engine's maps are never filled here (no
    /// COM object is created), so the answer is the one for an unknown interface.
    /// </summary>
    internal static unsafe int AtlInternalQueryInterface(void* pThis, _ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject)
    {
        if (ppvObject == null)
            return E_INVALIDARG;
        *ppvObject = null;
        return E_NOINTERFACE;
    }

    private static unsafe uint ComAddRef(IUnknown* p)
    {
        return ((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)p)[1])(p);
    }

    private static unsafe uint ComRelease(IUnknown* p)
    {
        return ((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)p)[2])(p);
    }

    // ---- COM and OLE Automation --------------------------------------------------------------

    /// <summary>COM marshalling needs the COM runtime, which is not here: COM is not initialised.</summary>
    internal static unsafe int CoMarshalInterThreadInterfaceInStream(_GUID* riid, IUnknown* pUnk, IStream** ppStm)
    {
        if (ppStm != null)
            *ppStm = null;
        return CO_E_NOTINITIALIZED;
    }

    internal static unsafe int CoGetInterfaceAndReleaseStream(IStream* pStm, _GUID* iid, void** ppv)
    {
        if (ppv != null)
            *ppv = null;
        return CO_E_NOTINITIALIZED;
    }

    /// <summary>Proxy security needs the COM runtime, which is not here: COM is not initialised.</summary>
    internal static unsafe int CoSetProxyBlanket(IUnknown* pProxy, uint dwAuthnSvc, uint dwAuthzSvc, char* pServerPrincName, uint dwAuthnLevel, uint dwImpLevel, void* pAuthInfo, uint dwCapabilities)
    {
        return CO_E_NOTINITIALIZED;
    }

    internal static unsafe void* CoTaskMemAlloc(uint cb)
    {
        return (void*)Marshal.AllocCoTaskMem((int)cb);
    }

    internal static unsafe void CoTaskMemFree(void* pv)
    {
        if (pv != null)
            Marshal.FreeCoTaskMem((IntPtr)pv);
    }

    internal static unsafe char* SysAllocString(char* psz)
    {
        if (psz == null)
            return null;
        return (char*)Marshal.StringToBSTR(new string(psz));
    }

    /// <summary>
    /// A BSTR of len bytes, copied from psz when it is given. The length prefix holds the byte count,
    /// so an odd length is kept.
    /// </summary>
    internal static unsafe char* SysAllocStringByteLen(int psz, uint len)
    {
        char* bstr = (char*)Marshal.StringToBSTR(new string('\0', (int)((len + 1) / 2)));
        if (psz != 0)
            Buffer.MemoryCopy((void*)psz, bstr, len, len);
        *((byte*)bstr + len) = 0;
        *((uint*)bstr - 1) = len;
        return bstr;
    }

    internal static unsafe uint SysStringByteLen(int bstr)
    {
        return bstr == 0 ? 0u : *((uint*)bstr - 1);
    }

    internal static unsafe void SysFreeString(char* bstrString)
    {
        if (bstrString != null)
            Marshal.FreeBSTR((IntPtr)bstrString);
    }

    // A VARIANT is the 2-byte type, three reserved words and the value 8 bytes in: 16 bytes, or 24
    // where pointers take 8.
    private static int VariantSize
    {
        get { return IntPtr.Size == 8 ? 24 : 16; }
    }

    internal static unsafe void VariantInit(tagVARIANT* pvarg)
    {
        *(ushort*)pvarg = 0;
    }

    /// <summary>
    /// Frees what the variant owns (a BSTR, an array, an interface reference) and leaves it VT_EMPTY.
    /// By-reference values belong to someone else and are left alone.
    /// </summary>
    internal static unsafe int VariantClear(tagVARIANT* pvarg)
    {
        if (pvarg == null)
            return E_INVALIDARG;
        ushort vt = *(ushort*)pvarg;
        void* value = *(void**)((byte*)pvarg + 8);
        if ((vt & 0x4000) == 0)
        {
            if ((vt & 0x2000) != 0)
                SafeArrayDestroy((tagSAFEARRAY*)value);
            else if (vt == 8)
                SysFreeString((char*)value);
            else if ((vt == 9 || vt == 13) && value != null)
                ComRelease((IUnknown*)value);
        }
        *(ushort*)pvarg = 0;
        return 0;
    }

    /// <summary>Clears the destination, then copies the source deeply: its own BSTR, array or reference.</summary>
    internal static unsafe int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc)
    {
        if (pvargDest == null || pvargSrc == null)
            return E_INVALIDARG;
        if (pvargDest == pvargSrc)
            return 0;
        VariantClear(pvargDest);
        Buffer.MemoryCopy(pvargSrc, pvargDest, VariantSize, VariantSize);
        ushort vt = *(ushort*)pvargSrc;
        void** value = (void**)((byte*)pvargDest + 8);
        if ((vt & 0x4000) == 0 && *value != null)
        {
            if ((vt & 0x2000) != 0)
                return SafeArrayCopy((tagSAFEARRAY*)*value, (tagSAFEARRAY**)value);
            if (vt == 8)
                *value = SysAllocStringByteLen((int)*value, SysStringByteLen((int)*value));
            else if (vt == 9 || vt == 13)
                ComAddRef((IUnknown*)*value);
        }
        return 0;
    }

    /// <summary>
    /// Compares two variants: 0 less, 1 equal, 2 greater, 3 when either is null. Numbers compare by
    /// value, strings by ordinal or, with flags bit 1 (NORM_IGNORECASE), ignoring case.
    /// </summary>
    internal static unsafe int VarCmp(tagVARIANT* pvarLeft, tagVARIANT* pvarRight, int lcid, int dwFlags)
    {
        object left = Marshal.GetObjectForNativeVariant((IntPtr)pvarLeft);
        object right = Marshal.GetObjectForNativeVariant((IntPtr)pvarRight);
        if (left == null || right == null || left is DBNull || right is DBNull)
            return 3;
        int c;
        if (left is string || right is string)
            c = string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture),
                (dwFlags & 1) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        else
            c = Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
        return c < 0 ? 0 : c == 0 ? 1 : 2;
    }

    internal static void _com_issue_error(int hr)
    {
        throw new COMException(null, hr);
    }

    // ---- SAFEARRAY ---------------------------------------------------------------------------
    // The descriptor: cDims (2 bytes), fFeatures (2), cbElements (4), cLocks (4), pvData (a pointer),
    // then one bound (cElements, lLbound) per dimension, the rightmost dimension first. With
    // FADF_HAVEVARTYPE (0x80) the element type sits in the 4 bytes before the descriptor.

    private static unsafe uint* SafeArrayBound(tagSAFEARRAY* psa, int i)
    {
        return (uint*)((byte*)psa + 12 + IntPtr.Size) + 2 * i;
    }

    private static unsafe void** SafeArrayData(tagSAFEARRAY* psa)
    {
        return (void**)((byte*)psa + 12);
    }

    private static unsafe uint SafeArrayCount(tagSAFEARRAY* psa)
    {
        uint n = 1;
        for (int i = 0; i < *(ushort*)psa; i++)
            n *= *SafeArrayBound(psa, i);
        return n;
    }

    internal static unsafe int SafeArrayAllocDescriptor(uint cDims, tagSAFEARRAY** ppsaOut)
    {
        if (ppsaOut == null || cDims == 0 || cDims > 0xFFFF)
            return E_INVALIDARG;
        int size = 12 + IntPtr.Size + 8 * (int)cDims;
        byte* block = (byte*)Marshal.AllocCoTaskMem(size + 16);
        memset(block, 0, (nuint)(size + 16));
        *ppsaOut = (tagSAFEARRAY*)(block + 16);
        *(ushort*)*ppsaOut = (ushort)cDims;
        return 0;
    }

    internal static unsafe int SafeArrayAllocData(tagSAFEARRAY* psa)
    {
        if (psa == null)
            return E_INVALIDARG;
        uint bytes = SafeArrayCount(psa) * *(uint*)((byte*)psa + 4);
        void* data = (void*)Marshal.AllocCoTaskMem((int)Math.Max(bytes, 1u));
        memset(data, 0, bytes);
        *SafeArrayData(psa) = data;
        return 0;
    }

    private static unsafe uint VarTypeSize(ushort vt)
    {
        switch (vt)
        {
            case 16: case 17: case 11: case 2: case 18: return vt == 16 || vt == 17 ? 1u : 2u;
            case 3: case 4: case 10: case 19: case 22: case 23: return 4;
            case 5: case 6: case 7: case 20: case 21: return 8;
            case 14: return 16;
            case 12: return (uint)VariantSize;
            default: return (uint)IntPtr.Size;
        }
    }

    internal static unsafe tagSAFEARRAY* SafeArrayCreate(ushort vt, uint cDims, tagSAFEARRAYBOUND* rgsabound)
    {
        tagSAFEARRAY* psa;
        if (rgsabound == null || SafeArrayAllocDescriptor(cDims, &psa) != 0)
            return null;
        *(ushort*)((byte*)psa + 2) = 0x80;
        *(int*)((byte*)psa - 4) = vt;
        *(uint*)((byte*)psa + 4) = VarTypeSize(vt);
        for (int i = 0; i < cDims; i++)
        {
            uint* bound = SafeArrayBound(psa, (int)cDims - 1 - i);
            bound[0] = *(uint*)((byte*)rgsabound + 8 * i);
            bound[1] = *(uint*)((byte*)rgsabound + 8 * i + 4);
        }
        SafeArrayAllocData(psa);
        return psa;
    }

    internal static unsafe tagSAFEARRAY* SafeArrayCreateVector(ushort vt, int lLbound, uint cElements)
    {
        uint* bound = stackalloc uint[2];
        bound[0] = cElements;
        bound[1] = (uint)lLbound;
        return SafeArrayCreate(vt, 1, (tagSAFEARRAYBOUND*)bound);
    }

    internal static unsafe int SafeArrayGetVartype(tagSAFEARRAY* psa, ushort* pvt)
    {
        if (psa == null || pvt == null)
            return E_INVALIDARG;
        ushort features = *(ushort*)((byte*)psa + 2);
        if ((features & 0x80) != 0)
            *pvt = (ushort)*(int*)((byte*)psa - 4);
        else if ((features & 0x100) != 0)
            *pvt = 8;
        else if ((features & 0x800) != 0)
            *pvt = 12;
        else
            return E_INVALIDARG;
        return 0;
    }

    /// <summary>Releases the elements that own something (BSTRs, variants, references), then the data.</summary>
    internal static unsafe int SafeArrayDestroyData(tagSAFEARRAY* psa)
    {
        if (psa == null)
            return E_INVALIDARG;
        if (*(uint*)((byte*)psa + 8) != 0)
            return DISP_E_ARRAYISLOCKED;
        void* data = *SafeArrayData(psa);
        if (data == null)
            return 0;
        ushort vt;
        if (SafeArrayGetVartype(psa, &vt) == 0)
        {
            uint n = SafeArrayCount(psa);
            for (uint i = 0; i < n; i++)
            {
                if (vt == 8)
                    SysFreeString(((char**)data)[i]);
                else if (vt == 12)
                    VariantClear((tagVARIANT*)((byte*)data + i * VariantSize));
                else if ((vt == 9 || vt == 13) && ((IUnknown**)data)[i] != null)
                    ComRelease(((IUnknown**)data)[i]);
            }
        }
        Marshal.FreeCoTaskMem((IntPtr)data);
        *SafeArrayData(psa) = null;
        return 0;
    }

    internal static unsafe int SafeArrayDestroy(tagSAFEARRAY* psa)
    {
        if (psa == null)
            return 0;
        int hr = SafeArrayDestroyData(psa);
        if (hr == 0)
            Marshal.FreeCoTaskMem((IntPtr)((byte*)psa - 16));
        return hr;
    }

    internal static unsafe uint SafeArrayGetDim(tagSAFEARRAY* psa)
    {
        return psa == null ? 0u : *(ushort*)psa;
    }

    internal static unsafe uint SafeArrayGetElemsize(tagSAFEARRAY* psa)
    {
        return psa == null ? 0u : *(uint*)((byte*)psa + 4);
    }

    /// <summary>nDim counts from 1, leftmost first; the descriptor keeps the bounds the other way round.</summary>
    internal static unsafe int SafeArrayGetLBound(tagSAFEARRAY* psa, uint nDim, int* plLbound)
    {
        if (psa == null || plLbound == null)
            return E_INVALIDARG;
        if (nDim == 0 || nDim > *(ushort*)psa)
            return DISP_E_BADINDEX;
        *plLbound = (int)SafeArrayBound(psa, *(ushort*)psa - (int)nDim)[1];
        return 0;
    }

    internal static unsafe int SafeArrayGetUBound(tagSAFEARRAY* psa, uint nDim, int* plUbound)
    {
        if (psa == null || plUbound == null)
            return E_INVALIDARG;
        if (nDim == 0 || nDim > *(ushort*)psa)
            return DISP_E_BADINDEX;
        uint* bound = SafeArrayBound(psa, *(ushort*)psa - (int)nDim);
        *plUbound = (int)bound[1] + (int)bound[0] - 1;
        return 0;
    }

    internal static unsafe int SafeArrayLock(tagSAFEARRAY* psa)
    {
        if (psa == null)
            return E_INVALIDARG;
        Interlocked.Increment(ref *(int*)((byte*)psa + 8));
        return 0;
    }

    internal static unsafe int SafeArrayUnlock(tagSAFEARRAY* psa)
    {
        if (psa == null)
            return E_INVALIDARG;
        if (*(int*)((byte*)psa + 8) == 0)
            return unchecked((int)0x8000FFFF);
        Interlocked.Decrement(ref *(int*)((byte*)psa + 8));
        return 0;
    }

    internal static unsafe int SafeArrayAccessData(tagSAFEARRAY* psa, void** ppvData)
    {
        if (ppvData == null)
            return E_INVALIDARG;
        int hr = SafeArrayLock(psa);
        *ppvData = hr == 0 ? *SafeArrayData(psa) : null;
        return hr;
    }

    internal static unsafe int SafeArrayUnaccessData(tagSAFEARRAY* psa)
    {
        return SafeArrayUnlock(psa);
    }

    /// <summary>rgIndices holds one index per dimension, leftmost first.</summary>
    internal static unsafe int SafeArrayPtrOfIndex(tagSAFEARRAY* psa, int* rgIndices, void** ppvData)
    {
        if (psa == null || rgIndices == null || ppvData == null)
            return E_INVALIDARG;
        int dims = *(ushort*)psa;
        uint offset = 0;
        for (int d = 0; d < dims; d++)
        {
            uint* bound = SafeArrayBound(psa, dims - 1 - d);
            long i = (long)rgIndices[d] - (int)bound[1];
            if (i < 0 || i >= bound[0])
                return DISP_E_BADINDEX;
            offset = offset * bound[0] + (uint)i;
        }
        *ppvData = (byte*)*SafeArrayData(psa) + offset * *(uint*)((byte*)psa + 4);
        return 0;
    }

    internal static unsafe int SafeArrayGetElement(tagSAFEARRAY* psa, int* rgIndices, void* pv)
    {
        void* element;
        int hr = SafeArrayPtrOfIndex(psa, rgIndices, &element);
        if (hr != 0)
            return hr;
        ushort vt;
        SafeArrayGetVartype(psa, &vt);
        if (vt == 8)
            *(char**)pv = SysAllocStringByteLen((int)*(char**)element, SysStringByteLen((int)*(char**)element));
        else if (vt == 12)
            return VariantCopy((tagVARIANT*)pv, (tagVARIANT*)element);
        else
        {
            uint size = *(uint*)((byte*)psa + 4);
            Buffer.MemoryCopy(element, pv, size, size);
            if ((vt == 9 || vt == 13) && *(IUnknown**)pv != null)
                ComAddRef(*(IUnknown**)pv);
        }
        return 0;
    }

    internal static unsafe int SafeArrayPutElement(tagSAFEARRAY* psa, int* rgIndices, void* pv)
    {
        void* element;
        int hr = SafeArrayPtrOfIndex(psa, rgIndices, &element);
        if (hr != 0)
            return hr;
        ushort vt;
        SafeArrayGetVartype(psa, &vt);
        if (vt == 8)
        {
            SysFreeString(*(char**)element);
            *(char**)element = SysAllocString((char*)pv);
        }
        else if (vt == 12)
            return VariantCopy((tagVARIANT*)element, (tagVARIANT*)pv);
        else if (vt == 9 || vt == 13)
            AtlComPtrAssign((IUnknown**)element, (IUnknown*)pv);
        else
        {
            uint size = *(uint*)((byte*)psa + 4);
            Buffer.MemoryCopy(pv, element, size, size);
        }
        return 0;
    }

    /// <summary>Copies the elements of one array into another of the same shape, deeply.</summary>
    internal static unsafe int SafeArrayCopyData(tagSAFEARRAY* psaSource, tagSAFEARRAY* psaTarget)
    {
        if (psaSource == null || psaTarget == null || SafeArrayCount(psaSource) != SafeArrayCount(psaTarget))
            return E_INVALIDARG;
        ushort vt;
        uint n = SafeArrayCount(psaSource);
        uint size = *(uint*)((byte*)psaSource + 4);
        byte* source = (byte*)*SafeArrayData(psaSource);
        byte* target = (byte*)*SafeArrayData(psaTarget);
        bool typed = SafeArrayGetVartype(psaSource, &vt) == 0;
        for (uint i = 0; i < n; i++)
        {
            if (typed && vt == 8)
                ((char**)target)[i] = SysAllocStringByteLen((int)((char**)source)[i], SysStringByteLen((int)((char**)source)[i]));
            else if (typed && vt == 12)
                VariantCopy((tagVARIANT*)(target + i * size), (tagVARIANT*)(source + i * size));
            else
            {
                Buffer.MemoryCopy(source + i * size, target + i * size, size, size);
                if (typed && (vt == 9 || vt == 13) && ((IUnknown**)target)[i] != null)
                    ComAddRef(((IUnknown**)target)[i]);
            }
        }
        return 0;
    }

    internal static unsafe int SafeArrayCopy(tagSAFEARRAY* psa, tagSAFEARRAY** ppsaOut)
    {
        if (ppsaOut == null)
            return E_INVALIDARG;
        *ppsaOut = null;
        if (psa == null)
            return 0;
        tagSAFEARRAY* copy;
        int dims = *(ushort*)psa;
        int hr = SafeArrayAllocDescriptor((uint)dims, &copy);
        if (hr != 0)
            return hr;
        Buffer.MemoryCopy((byte*)psa - 4, (byte*)copy - 4, 16 + IntPtr.Size + 8 * dims, 16 + IntPtr.Size + 8 * dims);
        *(uint*)((byte*)copy + 8) = 0;
        SafeArrayAllocData(copy);
        hr = SafeArrayCopyData(psa, copy);
        *ppsaOut = copy;
        return hr;
    }

    /// <summary>Changes the count of the leftmost dimension; new elements start zeroed.</summary>
    internal static unsafe int SafeArrayRedim(tagSAFEARRAY* psa, tagSAFEARRAYBOUND* psaboundNew)
    {
        if (psa == null || psaboundNew == null)
            return E_INVALIDARG;
        if (*(uint*)((byte*)psa + 8) != 0)
            return DISP_E_ARRAYISLOCKED;
        uint size = *(uint*)((byte*)psa + 4);
        uint oldBytes = SafeArrayCount(psa) * size;
        uint* bound = SafeArrayBound(psa, *(ushort*)psa - 1);
        bound[0] = *(uint*)psaboundNew;
        bound[1] = *((uint*)psaboundNew + 1);
        uint newBytes = SafeArrayCount(psa) * size;
        void* data = (void*)Marshal.ReAllocCoTaskMem((IntPtr)(*SafeArrayData(psa)), (int)Math.Max(newBytes, 1u));
        if (newBytes > oldBytes)
            memset((byte*)data + oldBytes, 0, newBytes - oldBytes);
        *SafeArrayData(psa) = data;
        return 0;
    }

    // ---- Win32: strings, paths, files --------------------------------------------------------

    /// <summary>The next character; a surrogate pair counts as one, and the terminator is not passed.</summary>
    internal static unsafe char* CharNextW(char* lpsz)
    {
        if (*lpsz == '\0')
            return lpsz;
        if (char.IsHighSurrogate(*lpsz) && char.IsLowSurrogate(lpsz[1]))
            return lpsz + 2;
        return lpsz + 1;
    }

    internal static unsafe int lstrlenA(sbyte* lpString)
    {
        if (lpString == null)
            return 0;
        int n = 0;
        while (lpString[n] != 0)
            n++;
        return n;
    }

    internal static unsafe int lstrlenW(char* lpString)
    {
        return lpString == null ? 0 : (int)wcslen(lpString);
    }

    private static Encoding CodePageEncoding(uint codePage)
    {
        // CP_ACP (0), CP_OEMCP (1) and CP_THREAD_ACP (3) mean the system's own code page.
        if (codePage == 0 || codePage == 1 || codePage == 3)
            return Encoding.Default;
        return Encoding.GetEncoding((int)codePage);
    }

    /// <summary>
    /// cbMultiByte -1 means a terminated source, whose terminator is converted too. With no output
    /// buffer the needed count is returned; a buffer that is too small gives 0 and
    /// ERROR_INSUFFICIENT_BUFFER.
    /// </summary>
    internal static unsafe int MultiByteToWideChar(uint CodePage, uint dwFlags, sbyte* lpMultiByteStr, int cbMultiByte, char* lpWideCharStr, int cchWideChar)
    {
        if (lpMultiByteStr == null || cbMultiByte == 0)
        {
            s_lastError = 87;
            return 0;
        }
        if (cbMultiByte < 0)
            cbMultiByte = lstrlenA(lpMultiByteStr) + 1;
        Encoding encoding = CodePageEncoding(CodePage);
        int needed = encoding.GetCharCount((byte*)lpMultiByteStr, cbMultiByte);
        if (lpWideCharStr == null || cchWideChar == 0)
            return needed;
        if (cchWideChar < needed)
        {
            s_lastError = ERROR_INSUFFICIENT_BUFFER;
            return 0;
        }
        return encoding.GetChars((byte*)lpMultiByteStr, cbMultiByte, lpWideCharStr, cchWideChar);
    }

    private static unsafe int CopyToPathBuffer(char* buffer, string value)
    {
        if (value.Length >= 260)
            return 0;
        fixed (char* p = value)
            Buffer.MemoryCopy(p, buffer, 520, value.Length * 2);
        buffer[value.Length] = '\0';
        return 1;
    }

    /// <summary>Appends with one backslash between; the result must fit MAX_PATH (260).</summary>
    internal static unsafe int PathAppendW(char* pszPath, char* pszMore)
    {
        if (pszPath == null || pszMore == null)
            return 0;
        string path = new string(pszPath);
        string more = new string(pszMore).TrimStart('\\');
        if (path.Length > 0 && more.Length > 0 && !path.EndsWith("\\", StringComparison.Ordinal))
            path += "\\";
        return CopyToPathBuffer(pszPath, path + more);
    }

    /// <summary>Drops the last part and its backslash ("C:\dir\file" → "C:\dir", "C:\file" → "C:\"); non-zero when something went.</summary>
    internal static unsafe int PathRemoveFileSpecW(char* pszPath)
    {
        if (pszPath == null)
            return 0;
        string path = new string(pszPath);
        int last = path.LastIndexOf('\\');
        string rest;
        if (last < 0)
            rest = path.Length > 1 && path[1] == ':' ? path.Substring(0, 2) : string.Empty;
        else if (last == 0 || (last == 2 && path[1] == ':'))
            rest = path.Substring(0, last + 1);
        else
            rest = path.Substring(0, last);
        CopyToPathBuffer(pszPath, rest);
        return rest.Length != path.Length ? 1 : 0;
    }

    /// <summary>Keeps only the file name: what follows the last backslash or drive colon.</summary>
    internal static unsafe void PathStripPathW(char* pszPath)
    {
        if (pszPath == null)
            return;
        string path = new string(pszPath);
        int last = path.LastIndexOfAny(new[] { '\\', ':' });
        if (last >= 0 && last < path.Length - 1)
            CopyToPathBuffer(pszPath, path.Substring(last + 1));
    }

    internal static unsafe uint GetFileAttributesW(char* lpFileName)
    {
        string name = new string(lpFileName);
        if (!File.Exists(name) && !Directory.Exists(name))
        {
            s_lastError = ERROR_FILE_NOT_FOUND;
            return 0xFFFFFFFF;
        }
        return (uint)File.GetAttributes(name);
    }

    internal static unsafe int DeleteFileW(char* lpFileName)
    {
        string name = new string(lpFileName);
        if (!File.Exists(name))
        {
            s_lastError = ERROR_FILE_NOT_FOUND;
            return 0;
        }
        try
        {
            File.Delete(name);
            return 1;
        }
        catch (IOException)
        {
            s_lastError = 32;
            return 0;
        }
        catch (UnauthorizedAccessException)
        {
            s_lastError = 5;
            return 0;
        }
    }

    internal static uint GetLastError()
    {
        return s_lastError;
    }

    /// <summary>The system message table is not here: every message is "not found".</summary>
    internal static unsafe uint FormatMessageW(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
    {
        s_lastError = ERROR_MR_MID_NOT_FOUND;
        return 0;
    }

    internal static unsafe int IsBadReadPtr(void* lp, uint ucb)
    {
        return lp == null && ucb != 0 ? 1 : 0;
    }

    // ---- Win32: synchronisation --------------------------------------------------------------

    // A critical section is a lock keyed by its address.
    private static readonly ConcurrentDictionary<IntPtr, object> s_criticalSections = new ConcurrentDictionary<IntPtr, object>();

    private static unsafe object SectionLock(_RTL_CRITICAL_SECTION* section)
    {
        return s_criticalSections.GetOrAdd((IntPtr)section, _ => new object());
    }

    internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
    {
        Monitor.Enter(SectionLock(lpCriticalSection));
    }

    internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
    {
        Monitor.Exit(SectionLock(lpCriticalSection));
    }

    internal static unsafe int TryEnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
    {
        return Monitor.TryEnter(SectionLock(lpCriticalSection)) ? 1 : 0;
    }

    internal static unsafe int InterlockedIncrement(int* lpAddend)
    {
        return Interlocked.Increment(ref *lpAddend);
    }

    internal static unsafe int InterlockedExchange(int* Target, int Value)
    {
        return Interlocked.Exchange(ref *Target, Value);
    }

    internal static unsafe int InterlockedExchangeAdd(int* Addend, int Value)
    {
        return Interlocked.Add(ref *Addend, Value) - Value;
    }

    /// <summary>No kernel object can have been created here (see WSACreateEvent), so a wait fails.</summary>
    internal static unsafe uint WaitForSingleObject(void* hHandle, uint dwMilliseconds)
    {
        s_lastError = ERROR_INVALID_HANDLE;
        return WAIT_FAILED;
    }

    internal static unsafe uint MsgWaitForMultipleObjects(uint nCount, void** pHandles, int fWaitAll, uint dwMilliseconds, uint dwWakeMask)
    {
        s_lastError = ERROR_INVALID_HANDLE;
        return WAIT_FAILED;
    }

    // ---- Winsock events: Winsock is not started here (WSANOTINITIALISED) ---------------------

    internal static unsafe void* WSACreateEvent()
    {
        s_lastError = WSANOTINITIALISED;
        return null;
    }

    internal static unsafe int WSACloseEvent(void* hEvent)
    {
        s_lastError = WSANOTINITIALISED;
        return 0;
    }

    internal static unsafe int WSAResetEvent(void* hEvent)
    {
        s_lastError = WSANOTINITIALISED;
        return 0;
    }

    internal static unsafe int WSASetEvent(void* hEvent)
    {
        s_lastError = WSANOTINITIALISED;
        return 0;
    }

    internal static unsafe uint WSAWaitForMultipleEvents(uint cEvents, void** lphEvents, int fWaitAll, uint dwTimeout, int fAlertable)
    {
        s_lastError = WSANOTINITIALISED;
        return WAIT_FAILED;
    }

    // ---- Registry and CryptoAPI: neither is here, so no key or handle can have been opened ----

    internal static unsafe int RegCloseKey(HKEY__* hKey)
    {
        return (int)ERROR_INVALID_HANDLE;
    }

    internal static unsafe int RegDeleteValueW(HKEY__* hKey, char* lpValueName)
    {
        return (int)ERROR_INVALID_HANDLE;
    }

    internal static unsafe int RegSetValueExW(HKEY__* hKey, char* lpValueName, int Reserved, uint dwType, byte* lpData, uint cbData)
    {
        return (int)ERROR_INVALID_HANDLE;
    }

    internal static int CryptDestroyKey(uint hKey)
    {
        s_lastError = ERROR_INVALID_HANDLE;
        return 0;
    }

    internal static int CryptReleaseContext(uint hProv, uint dwFlags)
    {
        s_lastError = ERROR_INVALID_HANDLE;
        return 0;
    }

    // ---- C runtime ---------------------------------------------------------------------------

    internal static unsafe void* malloc(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)Math.Max(size, 1u));
    }

    internal static unsafe void free(void* memblock)
    {
        if (memblock != null)
            Marshal.FreeHGlobal((IntPtr)memblock);
    }

    internal static unsafe void free(int memblock)
    {
        free((void*)memblock);
    }

    internal static unsafe void* realloc(void* memblock, uint size)
    {
        if (memblock == null)
            return malloc(size);
        return (void*)Marshal.ReAllocHGlobal((IntPtr)memblock, (IntPtr)Math.Max(size, 1u));
    }

    internal static unsafe void* realloc(int memblock, uint size)
    {
        return realloc((void*)memblock, size);
    }

    internal static unsafe void* memset(void* dest, int c, nuint count)
    {
        System.Runtime.CompilerServices.Unsafe.InitBlockUnaligned(dest, (byte)c, checked((uint)count));
        return dest;
    }

    internal static unsafe void* memset(int dest, int c, uint count)
    {
        return memset((void*)dest, c, count);
    }

    internal static unsafe void* memcpy(void* dest, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dest, count, count);
        return dest;
    }

    internal static unsafe void* memcpy(void* dest, int src, uint count)
    {
        return memcpy(dest, (void*)src, count);
    }

    internal static unsafe void* memcpy(int dest, void* src, uint count)
    {
        return memcpy((void*)dest, src, count);
    }

    internal static unsafe uint wcslen(char* str)
    {
        uint n = 0;
        while (str[n] != '\0')
            n++;
        return n;
    }

    /// <summary>Returns 0, or ERANGE (34) with an empty destination when the source does not fit.</summary>
    internal static unsafe int wcscpy_s(char* strDestination, uint numberOfElements, char* strSource)
    {
        uint n = wcslen(strSource);
        if (n >= numberOfElements)
        {
            if (numberOfElements > 0)
                *strDestination = '\0';
            return 34;
        }
        Buffer.MemoryCopy(strSource, strDestination, numberOfElements * 2, (n + 1) * 2);
        return 0;
    }

    internal static double exp(double x)
    {
        return Math.Exp(x);
    }

    internal static double log(double x)
    {
        return Math.Log(x);
    }

    internal static double log10(double x)
    {
        return Math.Log10(x);
    }

    internal static int iswdigit(char c)
    {
        return c >= '0' && c <= '9' ? 1 : 0;
    }

    internal static int iswlower(char c)
    {
        return char.IsLower(c) ? 1 : 0;
    }

    // The number-to-text functions write into the caller's buffer and return it. A signed value is
    // written with a minus sign only in radix 10; in any other radix its bits count as unsigned.

    private static string ToRadix(ulong value, bool negative, int radix)
    {
        if (radix < 2 || radix > 36)
            return string.Empty;
        var digits = new StringBuilder();
        do
        {
            int d = (int)(value % (uint)radix);
            digits.Insert(0, (char)(d < 10 ? '0' + d : 'a' + d - 10));
            value /= (uint)radix;
        }
        while (value != 0);
        if (negative)
            digits.Insert(0, '-');
        return digits.ToString();
    }

    private static unsafe sbyte* WriteNarrow(string text, sbyte* buffer)
    {
        for (int i = 0; i < text.Length; i++)
            buffer[i] = (sbyte)text[i];
        buffer[text.Length] = 0;
        return buffer;
    }

    private static unsafe char* WriteWide(string text, char* buffer)
    {
        for (int i = 0; i < text.Length; i++)
            buffer[i] = text[i];
        buffer[text.Length] = '\0';
        return buffer;
    }

    private static string SignedToRadix(long value, int radix, int bits)
    {
        if (radix == 10 && value < 0)
            return ToRadix((ulong)(-(value + 1)) + 1, true, radix);
        return ToRadix(bits == 32 ? (uint)value : (ulong)value, false, radix);
    }

    internal static unsafe sbyte* _itoa(int value, sbyte* buffer, int radix) { return WriteNarrow(SignedToRadix(value, radix, 32), buffer); }

    internal static unsafe char* _itow(int value, char* buffer, int radix) { return WriteWide(SignedToRadix(value, radix, 32), buffer); }

    internal static unsafe sbyte* _ltoa(int value, sbyte* buffer, int radix) { return WriteNarrow(SignedToRadix(value, radix, 32), buffer); }

    internal static unsafe char* _ltow(int value, char* buffer, int radix) { return WriteWide(SignedToRadix(value, radix, 32), buffer); }

    internal static unsafe sbyte* _ultoa(uint value, sbyte* buffer, int radix) { return WriteNarrow(ToRadix(value, false, radix), buffer); }

    internal static unsafe char* _ultow(uint value, char* buffer, int radix) { return WriteWide(ToRadix(value, false, radix), buffer); }

    internal static unsafe sbyte* _i64toa(long value, sbyte* buffer, int radix) { return WriteNarrow(SignedToRadix(value, radix, 64), buffer); }

    internal static unsafe char* _i64tow(long value, char* buffer, int radix) { return WriteWide(SignedToRadix(value, radix, 64), buffer); }

    internal static unsafe sbyte* _ui64toa(ulong value, sbyte* buffer, int radix) { return WriteNarrow(ToRadix(value, false, radix), buffer); }

    internal static unsafe char* _ui64tow(ulong value, char* buffer, int radix) { return WriteWide(ToRadix(value, false, radix), buffer); }

    /// <summary>The value with at most digits significant digits, as "%g" writes it.</summary>
    internal static unsafe sbyte* _gcvt(double value, int digits, sbyte* buffer)
    {
        return WriteNarrow(value.ToString("G" + digits.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), buffer);
    }

    /// <summary>The compiler's helper for a throwing constructor in a new-expression: it runs the deleting destructor.</summary>
    internal static unsafe void ___CxxCallUnwindDelDtor(delegate*<void*, void> pDtor, void* pThis)
    {
        pDtor(pThis);
    }
}
