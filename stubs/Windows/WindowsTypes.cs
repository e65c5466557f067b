// Stand-in for the Windows SDK's C/C++ types that the native engine (Module1) names: Win32, COM/OLE,
// ATL, MFC and the C++ standard library. These machines have no Windows headers; the engine reaches
// these types through pointers and byte offsets, so each gets only the fields that code names.
using System.Runtime.InteropServices;

internal struct __POSITION { }
internal struct _ATL_INTMAP_ENTRY { }
internal unsafe struct _bstr_t
{
    internal Data_t* m_Data;
    [StructLayout(LayoutKind.Explicit)] internal struct Data_t { [FieldOffset(8)] internal int m_RefCount; }
}
internal struct _FILETIME { }
internal struct _GUID { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct _variant_t { }
internal struct AFX_CLASSINIT { }
internal struct CArchive { }
internal struct CComAutoDeleteCriticalSection { }
internal struct CComCriticalSection { }
internal struct CComObjectRootBase { }
internal struct CComSafeDeleteCriticalSection { }
internal struct CComVariant { }
internal struct CDumpContext { }
internal struct CMapStringToString { }
internal struct CObject { }
internal struct CPlex { }
internal struct CRuntimeClass { }
[StructLayout(LayoutKind.Explicit)]
internal struct CStringList
{
    [FieldOffset(12)] internal int m_nCount;
    internal struct CNode { }
}
internal struct HKEY__ { }
internal struct IAdviseSink { }
internal struct ICatRegister { }
internal struct IConnectionPoint { }
internal struct IConnectionPointContainer { }
internal struct ICreateErrorInfo { }
internal struct IEnumGUID { }
internal struct IEnumString { }
internal struct IErrorInfo { }
internal struct IMultiQI { }
internal struct IPersistFile { }
internal struct IPersistStream { }
internal struct IStream { }
internal struct IUnknown { }
internal struct tagSAFEARRAY { }
internal struct tagSAFEARRAYBOUND { }
internal struct tagVARIANT { }

namespace ATL
{
    internal struct CComTypeInfoHolder
    {
        internal struct stringdispid { }
    }
    internal struct CFileTimeSpan { }
    internal struct COleDateTime
    {
        internal enum DateTimeStatus { }
    }
    internal struct CRegKey { }
}

namespace std
{
    internal struct ba
    {
        internal struct sentry { }
    }
    internal struct ios_base { }
}
