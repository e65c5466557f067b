// The engine's parameter blocks as the facade's wrappers reach them: the getters and setters of each
// block's fields, and the defaults of the blocks for which no other code sets them. A block keeps its
// fields in 4-byte words from offset 4 on, as every block of the engine does; where Module1 already
// reads or copies a field, its offset is kept.

internal partial class Module1
{
    /// <summary>
    /// The field at an offset of a parameter block. A null block throws, as in every accessor of the
    /// engine.
    /// </summary>
    private static unsafe ref T ParameterField<T>(void* a, int offset) where T : unmanaged
    {
        if (a == null)
            AfxThrowInvalidArgException();
        return ref *(T*)((byte*)a + offset);
    }

    // ---- Group parameters (DAGroupParameters owns its block of 20 bytes) ------------------------
    // +8 locale, +12 requested update rate, +16 percent deadband.

    internal static unsafe uint GroupParameters_GetLocale(COPCGroupParameters* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe void GroupParameters_SetLocale(COPCGroupParameters* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe uint GroupParameters_GetRequestedUpdateRate(COPCGroupParameters* a)
        { return ParameterField<uint>(a, 12); }
    internal static unsafe void GroupParameters_SetRequestedUpdateRate(COPCGroupParameters* a, uint b)
        { ParameterField<uint>(a, 12) = b; }
    internal static unsafe float GroupParameters_GetPercentDeadband(COPCGroupParameters* a)
        { return ParameterField<float>(a, 16); }
    internal static unsafe void GroupParameters_SetPercentDeadband(COPCGroupParameters* a, float b)
        { ParameterField<float>(a, 16) = b; }

    // ---- Mode (CEDAMode: the COCKMode part, whose mode parameters are at +8..+27, then the settings
    // block at +32) ------------------------------------------------------------------------------
    // Settings, reached through CEDAModeSettings_Get<Field> and CEDAModeSettings_Set<Field>: +0 pyt
    // (float), +4 AutomaticReadRate and +8 AutomaticReadRate2 (the two automatic read rates), +12
    // AutomaticWriteRate (automatic write rate), +16 TopicReadHold (topic read hold), +20
    // ServerDetachHold (server detach hold), +24 ItemDetachHold (item detach hold), +28
    // TopicWriteHold (topic write hold); the setters follow the getters' order. +32 and +33: the
    // server and property scope isolation flags, one byte each.

    internal static unsafe void SetDataSource(COCKModeParameters* a, tagOPCDATASOURCE b)
        { ParameterField<tagOPCDATASOURCE>(a, 8) = b; }
    internal static unsafe uint CEDAModeSettings_GetAutomaticReadRate(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe uint CEDAModeSettings_GetAutomaticReadRate2(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe uint CEDAModeSettings_GetAutomaticWriteRate(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 12); }
    internal static unsafe uint CEDAModeSettings_GetTopicReadHold(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 16); }
    internal static unsafe uint CEDAModeSettings_GetServerDetachHold(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 20); }
    internal static unsafe uint CEDAModeSettings_GetItemDetachHold(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 24); }
    internal static unsafe uint CEDAModeSettings_GetTopicWriteHold(CEDAModeSettings* a)
        { return ParameterField<uint>(a, 28); }
    internal static unsafe void CEDAModeSettings_SetAutomaticReadRate(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe void CEDAModeSettings_SetAutomaticReadRate2(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe void CEDAModeSettings_SetAutomaticWriteRate(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 12) = b; }
    internal static unsafe void CEDAModeSettings_SetTopicReadHold(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 16) = b; }
    internal static unsafe void CEDAModeSettings_SetServerDetachHold(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 20) = b; }
    internal static unsafe void CEDAModeSettings_SetItemDetachHold(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 24) = b; }
    internal static unsafe void CEDAModeSettings_SetTopicWriteHold(CEDAModeSettings* a, uint b)
        { ParameterField<uint>(a, 28) = b; }
    internal static unsafe bool IsServerScopeIsolated(CEDAModeSettings* a)
        { return ParameterField<byte>(a, 32) != 0; }
    internal static unsafe bool IsPropertyScopeIsolated(CEDAModeSettings* a)
        { return ParameterField<byte>(a, 33) != 0; }
    internal static unsafe void SetServerScopeIsolated(CEDAModeSettings* a, bool b)
        { ParameterField<byte>(a, 32) = (byte)(b ? 1 : 0); }
    internal static unsafe void SetPropertyScopeIsolated(CEDAModeSettings* a, bool b)
        { ParameterField<byte>(a, 33) = (byte)(b ? 1 : 0); }

    /// <summary>
    /// The settings' defaults, which no document states: no write progress, automatic reads and writes
    /// every 1000 ms (the desired value age that ResetModeParameters sets), each hold 60000 ms, and
    /// no isolation.
    /// </summary>
    internal static unsafe void InitializeDefaults(CEDAModeSettings* a)
    {
        ParameterField<float>(a, 0) = 0f;
        CEDAModeSettings_SetAutomaticReadRate(a, 1000);
        CEDAModeSettings_SetAutomaticReadRate2(a, 1000);
        CEDAModeSettings_SetAutomaticWriteRate(a, 1000);
        CEDAModeSettings_SetTopicReadHold(a, 60000);
        CEDAModeSettings_SetServerDetachHold(a, 60000);
        CEDAModeSettings_SetItemDetachHold(a, 60000);
        CEDAModeSettings_SetTopicWriteHold(a, 60000);
        SetServerScopeIsolated(a, false);
        SetPropertyScopeIsolated(a, false);
    }

    // ---- Engine parameters (CEDAEngineParameters) ----------------------------------------------
    // +4 max client age, +8 max topic age, +12 client LRU size, +16 topic LRU size, +20 garbage
    // collection period, +24 auto adjustment period, +28 worker sleep delay, +32 default event queue
    // size. uint.MaxValue stands for -1 ("infinity").

    internal static unsafe uint CEDAEngineParameters_GetMaxClientAge(CEDAEngineParameters* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe void CEDAEngineParameters_SetMaxClientAge(CEDAEngineParameters* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe uint CEDAEngineParameters_GetMaxTopicAge(CEDAEngineParameters* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe void CEDAEngineParameters_SetMaxTopicAge(CEDAEngineParameters* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe int CEDAEngineParameters_GetClientLruSize(CEDAEngineParameters* a)
        { return ParameterField<int>(a, 12); }
    internal static unsafe void CEDAEngineParameters_SetClientLruSize(CEDAEngineParameters* a, int b)
        { ParameterField<int>(a, 12) = b; }
    internal static unsafe int CEDAEngineParameters_GetTopicLruSize(CEDAEngineParameters* a)
        { return ParameterField<int>(a, 16); }
    internal static unsafe void CEDAEngineParameters_SetTopicLruSize(CEDAEngineParameters* a, int b)
        { ParameterField<int>(a, 16) = b; }
    internal static unsafe uint CEDAEngineParameters_GetGarbageCollectionPeriod(CEDAEngineParameters* a)
        { return ParameterField<uint>(a, 20); }
    internal static unsafe void CEDAEngineParameters_SetGarbageCollectionPeriod(CEDAEngineParameters* a, uint b)
        { ParameterField<uint>(a, 20) = b; }
    internal static unsafe uint CEDAEngineParameters_GetAutoAdjustmentPeriod(CEDAEngineParameters* a)
        { return ParameterField<uint>(a, 24); }
    internal static unsafe void CEDAEngineParameters_SetAutoAdjustmentPeriod(CEDAEngineParameters* a, uint b)
        { ParameterField<uint>(a, 24) = b; }
    internal static unsafe uint CEDAEngineParameters_GetWorkerSleepDelay(CEDAEngineParameters* a)
        { return ParameterField<uint>(a, 28); }
    internal static unsafe void CEDAEngineParameters_SetWorkerSleepDelay(CEDAEngineParameters* a, uint b)
        { ParameterField<uint>(a, 28) = b; }
    internal static unsafe int CEDAEngineParameters_GetDefaultEventQueueSize(CEDAEngineParameters* a)
        { return ParameterField<int>(a, 32); }
    internal static unsafe void CEDAEngineParameters_SetDefaultEventQueueSize(CEDAEngineParameters* a, int b)
        { ParameterField<int>(a, 32) = b; }

    /// <summary>
    /// The engine parameters' defaults, which no document states: clients and topics are kept 60000
    /// ms after their last use, 100 of each at most, the caches are collected every 10000 ms, update
    /// rates adjusted every 60000 ms, an idle worker sleeps 100 ms, and an event queue holds 10000.
    /// </summary>
    internal static unsafe void InitializeDefaults(CEDAEngineParameters* a)
    {
        CEDAEngineParameters_SetMaxClientAge(a, 60000);
        CEDAEngineParameters_SetMaxTopicAge(a, 60000);
        CEDAEngineParameters_SetClientLruSize(a, 100);
        CEDAEngineParameters_SetTopicLruSize(a, 100);
        CEDAEngineParameters_SetGarbageCollectionPeriod(a, 10000);
        CEDAEngineParameters_SetAutoAdjustmentPeriod(a, 60000);
        CEDAEngineParameters_SetWorkerSleepDelay(a, 100);
        CEDAEngineParameters_SetDefaultEventQueueSize(a, 10000);
    }

    // ---- Client parameters (COCKClientParameters) ----------------------------------------------
    // The fields that CopyClientParameters copies and ResetClientParameters sets, in the facade's
    // order, whose types they match: +4 topic processing interval timeout (50), +8 total timeout
    // (1000), +12 percent deadband and +16 update rate buckets per decade (6 each), +20 server failed
    // and +24 server shutdown reconnect delay (60000 each), +28 element name case sensitive (0), +32
    // topic request queue (10000), +36 link callback queue (2000), +40 topic response queue (50000),
    // +44 browse nodes chunk (100). +48 is the engine's client timeout (GetClientTimeout).

    internal static unsafe uint COCKClientParameters_GetTopicProcessingIntervalTimeout(COCKClientParameters* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe void COCKClientParameters_SetTopicProcessingIntervalTimeout(COCKClientParameters* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe uint COCKClientParameters_GetTopicProcessingTotalTimeout(COCKClientParameters* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe void COCKClientParameters_SetTopicProcessingTotalTimeout(COCKClientParameters* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe float COCKClientParameters_GetPercentDeadbandBucketsPerDecade(COCKClientParameters* a)
        { return ParameterField<float>(a, 12); }
    internal static unsafe void COCKClientParameters_SetPercentDeadbandBucketsPerDecade(COCKClientParameters* a, float b)
        { ParameterField<float>(a, 12) = b; }
    internal static unsafe float COCKClientParameters_GetUpdateRateBucketsPerDecade(COCKClientParameters* a)
        { return ParameterField<float>(a, 16); }
    internal static unsafe void COCKClientParameters_SetUpdateRateBucketsPerDecade(COCKClientParameters* a, float b)
        { ParameterField<float>(a, 16) = b; }
    internal static unsafe uint COCKClientParameters_GetServerFailedReconnectDelay(COCKClientParameters* a)
        { return ParameterField<uint>(a, 20); }
    internal static unsafe void COCKClientParameters_SetServerFailedReconnectDelay(COCKClientParameters* a, uint b)
        { ParameterField<uint>(a, 20) = b; }
    internal static unsafe uint COCKClientParameters_GetServerShutdownReconnectDelay(COCKClientParameters* a)
        { return ParameterField<uint>(a, 24); }
    internal static unsafe void COCKClientParameters_SetServerShutdownReconnectDelay(COCKClientParameters* a, uint b)
        { ParameterField<uint>(a, 24) = b; }
    internal static unsafe int COCKClientParameters_GetElementNameCaseSensitive(COCKClientParameters* a)
        { return ParameterField<int>(a, 28); }
    internal static unsafe void COCKClientParameters_SetElementNameCaseSensitive(COCKClientParameters* a, bool b)
        { ParameterField<int>(a, 28) = b ? 1 : 0; }
    internal static unsafe int COCKClientParameters_GetTopicRequestQueueSize(COCKClientParameters* a)
        { return ParameterField<int>(a, 32); }
    internal static unsafe void COCKClientParameters_SetTopicRequestQueueSize(COCKClientParameters* a, int b)
        { ParameterField<int>(a, 32) = b; }
    internal static unsafe int COCKClientParameters_GetLinkCallbackQueueSize(COCKClientParameters* a)
        { return ParameterField<int>(a, 36); }
    internal static unsafe void COCKClientParameters_SetLinkCallbackQueueSize(COCKClientParameters* a, int b)
        { ParameterField<int>(a, 36) = b; }
    internal static unsafe int COCKClientParameters_GetTopicResponseQueueSize(COCKClientParameters* a)
        { return ParameterField<int>(a, 40); }
    internal static unsafe void COCKClientParameters_SetTopicResponseQueueSize(COCKClientParameters* a, int b)
        { ParameterField<int>(a, 40) = b; }
    internal static unsafe int COCKClientParameters_GetBrowseNodesChunk(COCKClientParameters* a)
        { return ParameterField<int>(a, 44); }
    internal static unsafe void COCKClientParameters_SetBrowseNodesChunk(COCKClientParameters* a, int b)
        { ParameterField<int>(a, 44) = b; }

    // ---- Topic parameters ----------------------------------------------------------------------
    // COCKTopicParameters: +4 topic retrial delay, +8 negative and +12 positive update rate
    // hysteresis. CEDATopicParameters: the fields that CopyTopicParameters copies and
    // InitializeDefaults sets, +8 abandon interval minimum, +16 abandon rate multiplier, +24 speedup
    // weight (then the slowdown weight and the rates of Module1.AbstractClient.cs).

    internal static unsafe uint COCKTopicParameters_GetTopicRetrialDelay(COCKTopicParameters* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe void COCKTopicParameters_SetTopicRetrialDelay(COCKTopicParameters* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe float COCKTopicParameters_GetUpdateRateNegativeHysteresis(COCKTopicParameters* a)
        { return ParameterField<float>(a, 8); }
    internal static unsafe void COCKTopicParameters_SetUpdateRateNegativeHysteresis(COCKTopicParameters* a, float b)
        { ParameterField<float>(a, 8) = b; }
    internal static unsafe float COCKTopicParameters_GetUpdateRatePositiveHysteresis(COCKTopicParameters* a)
        { return ParameterField<float>(a, 12); }
    internal static unsafe void COCKTopicParameters_SetUpdateRatePositiveHysteresis(COCKTopicParameters* a, float b)
        { ParameterField<float>(a, 12) = b; }

    /// <summary>
    /// The OCK topic parameters' defaults, which no document states: a failed topic is retried after
    /// 60000 ms, as a failed server is reconnected, and the update rate has no hysteresis.
    /// </summary>
    internal static unsafe void InitializeDefaults(COCKTopicParameters* a)
    {
        COCKTopicParameters_SetTopicRetrialDelay(a, 60000);
        COCKTopicParameters_SetUpdateRateNegativeHysteresis(a, 0f);
        COCKTopicParameters_SetUpdateRatePositiveHysteresis(a, 0f);
    }

    internal static unsafe uint CEDATopicParameters_GetAbandonIntervalMinimum(CEDATopicParameters* a)
        { return ParameterField<uint>(a, 8); }
    internal static unsafe void CEDATopicParameters_SetAbandonIntervalMinimum(CEDATopicParameters* a, uint b)
        { ParameterField<uint>(a, 8) = b; }
    internal static unsafe double CEDATopicParameters_GetAbandonRateMultiplier(CEDATopicParameters* a)
        { return ParameterField<double>(a, 16); }
    internal static unsafe void CEDATopicParameters_SetAbandonRateMultiplier(CEDATopicParameters* a, double b)
        { ParameterField<double>(a, 16) = b; }
    internal static unsafe double CEDATopicParameters_GetSpeedupWeight(CEDATopicParameters* a)
        { return ParameterField<double>(a, 24); }
    internal static unsafe void CEDATopicParameters_SetSpeedupWeight(CEDATopicParameters* a, double b)
        { ParameterField<double>(a, 24) = b; }

    // ---- Machine and COM instantiation parameters ----------------------------------------------
    // CMachineParameters: +4 the machine reconnect delay (AssignParameters copies it, SetDefaultTimeout
    // sets 30000). CComInstantiationParameters, which begins the client parameters (CClientParameters)
    // and the OCK machine parameters (whose browse flags follow at +12 and +16): +4 the COM execution
    // context, +8 the proxy blanket callback, a pointer in one 4-byte word like every pointer of the
    // engine.

    internal static unsafe uint CMachineParameters_GetMachineReconnectDelay(CMachineParameters* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe void CMachineParameters_SetMachineReconnectDelay(CMachineParameters* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe uint CComInstantiationParameters_GetExecutionContext(CComInstantiationParameters* a)
        { return ParameterField<uint>(a, 4); }
    internal static unsafe void CComInstantiationParameters_SetExecutionContext(CComInstantiationParameters* a, uint b)
        { ParameterField<uint>(a, 4) = b; }
    internal static unsafe void* CComInstantiationParameters_GetCoSetProxyBlanketCallback(CComInstantiationParameters* a)
        { return (void*)ParameterField<int>(a, 8); }
    internal static unsafe void CComInstantiationParameters_SetCoSetProxyBlanketCallback(CComInstantiationParameters* a, void* b)
        { ParameterField<int>(a, 8) = (int)b; }

    /// <summary>
    /// The defaults: servers of any kind (CLSCTX_SERVER), and COM's own activation security.
    /// </summary>
    internal static unsafe void ResetInstantiationParameters(CComInstantiationParameters* a)
    {
        CComInstantiationParameters_SetExecutionContext(a, 21);
        CComInstantiationParameters_SetCoSetProxyBlanketCallback(a, null);
    }

    internal static unsafe void CopyInstantiationParameters(CComInstantiationParameters* a, CComInstantiationParameters* b)
    {
        CComInstantiationParameters_SetExecutionContext(a, CComInstantiationParameters_GetExecutionContext(b));
        CComInstantiationParameters_SetCoSetProxyBlanketCallback(a, CComInstantiationParameters_GetCoSetProxyBlanketCallback(b));
    }

    /// <summary>
    /// The callback that turns activation security off: the engine hands it the proxy of each server
    /// it instantiates, and it sets the proxy's blanket to no authentication, with impersonation.
    /// </summary>
    internal static unsafe void* oledb_CoSetProxyBlanketPatch()
        { return (delegate*<IUnknown*, int>)&SetProxyBlanketWithoutSecurity; }

    private static unsafe int SetProxyBlanketWithoutSecurity(IUnknown* pProxy)
    {
        // RPC_C_AUTHN_NONE, RPC_C_AUTHZ_NONE, RPC_C_AUTHN_LEVEL_NONE, RPC_C_IMP_LEVEL_IMPERSONATE,
        // EOAC_NONE.
        return CoSetProxyBlanket(pProxy, 0, 0, null, 1, 3, null, 0);
    }
}
