// Stand-in for the OPC DA SDK's interface and data types (opcda.h, opccomn.h) that the native engine
// (Module1) names. The OPC DA server and its SDK are not on these machines; the engine reaches these
// types through pointers, so each gets only what code names: the enums their members.
using System.Runtime.InteropServices;

internal struct IOPCBrowse { }
internal struct IOPCBrowseServerAddressSpace { }
internal struct IOPCCommon { }
internal struct IOPCDataCallback { }
internal struct IOPCItemIO { }
internal struct IOPCItemMgt { }
internal struct IOPCItemProperties { }
internal struct IOPCServer { }
internal struct IOPCServerList { }
internal struct IOPCServerPublicGroups { }
internal struct IOPCShutdown { }
internal struct tagOPCBROWSEELEMENT { }
internal enum tagOPCBROWSEFILTER
{
    OPC_BROWSE_FILTER_ALL = 1,
    OPC_BROWSE_FILTER_BRANCHES = 2,
    OPC_BROWSE_FILTER_ITEMS = 3,
}
internal struct tagOPCBROWSETYPE { }
internal enum tagOPCDATASOURCE
{
    OPC_DS_CACHE = 1,
    OPC_DS_DEVICE = 2,
}
internal struct tagOPCITEMATTRIBUTES { }
internal struct tagOPCITEMDEF { }
internal struct tagOPCITEMPROPERTIES { }
internal struct tagOPCITEMPROPERTY { }
internal struct tagOPCITEMRESULT { }
internal struct tagOPCITEMSTATE { }
internal struct tagOPCITEMVQT { }
internal enum tagOPCSERVERSTATE
{
    OPC_STATUS_FAILED = 2,
}
internal struct tagOPCSERVERSTATUS { }
