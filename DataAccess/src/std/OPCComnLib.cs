internal partial class Module1
{
    /// <summary>
    /// Waits on the handle stored 8 bytes into the object, and also wakes for window messages that
    /// match WakeMask. A null object or a stored value of zero raises the invalid-argument
    /// exception before any wait starts. The wait call's return code comes back unchanged.
    /// </summary>
    internal static unsafe uint MsgWaitOnSynObject(CSynObject* syncObject, uint Milliseconds, uint WakeMask)
    {
        if (syncObject == null)
        {
            AfxThrowInvalidArgException();
        }
        // A stored value of zero means there is nothing to wait on, so it is rejected here before
        // it can reach the wait call.
        if (*((int*)((long)syncObject + 8L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        // The address of the stored value is passed, not the value itself, because
        // MsgWaitForMultipleObjects takes an array of handles; with a count of 1 this single slot
        // is the array. The 0 asks for a wait-any, which with one handle is the same as waiting
        // for that handle.
        return MsgWaitForMultipleObjects(1, (void**)((long)syncObject + 8L), 0, Milliseconds, WakeMask);
    }

    /// <summary>
    /// Makes the same two checks as MsgWaitOnSynObject, then blocks on the stored handle alone
    /// without waking for messages. It returns WaitForSingleObject's code, so the caller tells a
    /// signal from a timeout.
    /// </summary>
    internal static unsafe uint WaitOnSynObject(CSynObject* syncObject, uint Milliseconds)
    {
        if (syncObject == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*((int*)((long)syncObject + 8L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return WaitForSingleObject((void*)*((int*)((long)syncObject + 8L)), Milliseconds);
    }

    /// <summary>
    /// Returns the stored value without checking it. Unlike the wait helpers, a zero value goes
    /// back to the caller instead of raising an exception.
    /// </summary>
    internal static unsafe void* GetSynObjectHandle(CSynObject* syncObject)
    {
        if (syncObject == null)
        {
            AfxThrowInvalidArgException();
        }
        return (void*)*((int*)((long)syncObject + 8L));
    }

    /// <summary>
    /// Enters the critical section embedded 4 bytes into the wrapper and blocks until the calling
    /// thread owns it. Each successful entry must be matched by LeaveCriticalSectionOf on the same
    /// thread, or other threads stay blocked.
    /// </summary>
    internal static unsafe void EnterCriticalSectionOf(CSynCriticalSection* section)
    {
        if (section == null)
        {
            AfxThrowInvalidArgException();
        }
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((long)section + 4L));
    }

    /// <summary>
    /// Leaves the section at the same offset that EnterCriticalSectionOf and
    /// TryEnterCriticalSectionOf use. Only the thread that entered may call this.
    /// </summary>
    internal static unsafe void LeaveCriticalSectionOf(CSynCriticalSection* section)
    {
        if (section == null)
        {
            AfxThrowInvalidArgException();
        }
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((long)section + 4L));
    }

    /// <summary>
    /// Enters without blocking. It returns nonzero when the section was entered, and that entry
    /// must then be left; it returns zero when another thread holds it.
    /// </summary>
    internal static unsafe int TryEnterCriticalSectionOf(CSynCriticalSection* section)
    {
        if (section == null)
        {
            AfxThrowInvalidArgException();
        }
        return TryEnterCriticalSection((_RTL_CRITICAL_SECTION*)((long)section + 4L));
    }

    /// <summary>
    /// Reads the 32-bit value 12 bytes into the wrapper, which falls inside the section structure
    /// that starts at offset 4. No section is entered for the read, so the value can change right
    /// after it is taken.
    /// </summary>
    internal static unsafe int ReadSectionCounter(CSynCriticalSection* section)
    {
        if (section == null)
        {
            AfxThrowInvalidArgException();
        }
        return *((int*)((long)section + 12L));
    }

    /// <summary>
    /// Writes the section pointer into the lock's first word and then enters that section. The
    /// order matters: EnterCriticalSectionOf reads the pointer back from the lock, and ReleaseLock
    /// later uses it to leave the same section. A null pCS is stored first and then raises the
    /// invalid-argument exception on entry. The lock pointer is returned to the caller.
    /// </summary>
    internal static unsafe CSynLock* AcquireLock(CSynLock* synLock, CSynCriticalSection* pCS)
    {
        *((int*)synLock) = (int)pCS;
        EnterCriticalSectionOf((CSynCriticalSection*)*((int*)synLock));
        return synLock;
    }

    /// <summary>
    /// Leaves the section that AcquireLock recorded in the lock's first word. If that word is null,
    /// the invalid-argument exception is raised.
    /// </summary>
    internal static unsafe void ReleaseLock(CSynLock* synLock)
    {
        LeaveCriticalSectionOf((CSynCriticalSection*)*((int*)synLock));
    }

    /// <summary>
    /// Runs the event teardown and then the object teardown, both on the address 8 bytes into the
    /// object. There is no null check here, unlike the other helpers.
    /// </summary>
    internal static unsafe void DisposeWsaEvent(CWSAEvent* wsaEvent)
    {
        DestroyWsaEvent((CWSAEvent*)((long)wsaEvent + 8L));
        DestroyObject((CObject*)((long)wsaEvent + 8L));
    }

    /// <summary>
    /// Closes the event handle stored 4 bytes in and returns WSACloseEvent's result, which is
    /// nonzero on success. An empty slot raises the invalid-argument exception instead of calling
    /// Winsock.
    /// </summary>
    internal static unsafe int CloseWsaEvent(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        int closed;
        if (*((int*)((long)wsaEvent + 4L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        closed = WSACloseEvent((void*)*((int*)((long)wsaEvent + 4L)));
        *((int*)((long)wsaEvent + 4L)) = 0;
        return closed;
    }

    /// <summary>
    /// A close that can be repeated. An empty slot counts as success and returns 1 without calling
    /// Winsock. For example, two calls in a row give the close result and then 1.
    /// </summary>
    internal static unsafe int CloseWsaEventIfOpen(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        int result;
        if (*((int*)((long)wsaEvent + 4L)) == 0)
        {
            result = 1;
        }
        else
        {
            result = CloseWsaEvent(wsaEvent);
        }
        return result;
    }

    /// <summary>
    /// Fills an empty slot with a new event. A slot that already holds a handle raises the
    /// invalid-argument exception, so an existing handle is never overwritten.
    /// </summary>
    internal static unsafe int CreateWsaEvent(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*((int*)((long)wsaEvent + 4L)) != 0)
        {
            AfxThrowInvalidArgException();
        }
        *((int*)((long)wsaEvent + 4L)) = (int)WSACreateEvent();
        // Returns 1 when WSACreateEvent produced a nonzero handle and 0 otherwise. In the 0 case
        // the slot stays zero and later calls treat the object as not created.
        int created;
        if (*((int*)((long)wsaEvent + 4L)) != 0)
        {
            created = 1;
        }
        else
        {
            created = 0;
        }
        return created;
    }

    /// <summary>
    /// Puts the stored event into the nonsignaled state. A null object or an empty slot raises
    /// before Winsock is called, and WSAResetEvent's result is returned.
    /// </summary>
    internal static unsafe int ResetWsaEvent(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*((int*)((long)wsaEvent + 4L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return WSAResetEvent((void*)*((int*)((long)wsaEvent + 4L)));
    }

    /// <summary>
    /// Puts the stored event into the signaled state, with the same null and empty-slot checks as
    /// ResetWsaEvent.
    /// </summary>
    internal static unsafe int SetWsaEvent(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*((int*)((long)wsaEvent + 4L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        return WSASetEvent((void*)*((int*)((long)wsaEvent + 4L)));
    }

    /// <summary>
    /// Treats State as a flag: any nonzero value sets the event, and zero resets it. For example,
    /// State 5 behaves exactly like 1. The called helper repeats the null check and also checks the
    /// handle slot.
    /// </summary>
    internal static unsafe int SetWsaEventState(CWSAEvent* wsaEvent, int State)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        int changed;
        if (State != 0)
        {
            changed = SetWsaEvent(wsaEvent);
        }
        else
        {
            changed = ResetWsaEvent(wsaEvent);
        }
        return changed;
    }

    internal static unsafe uint WaitWsaEvent(CWSAEvent* wsaEvent, uint Milliseconds)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        if (*((int*)((long)wsaEvent + 4L)) == 0)
        {
            AfxThrowInvalidArgException();
        }
        // The slot's address serves as a one-element event array. With a single event, wait-all
        // set to 1 is the same as wait-any, and the final 0 makes the wait non-alertable. The
        // result is the Winsock wait code: the first-event code when signaled, or the timeout
        // code.
        return WSAWaitForMultipleEvents(1, (void**)((long)wsaEvent + 4L), 1, Milliseconds, 0);
    }

    /// <summary>
    /// Returns the slot without a zero check; zero means the event was never created or has been
    /// closed.
    /// </summary>
    internal static unsafe void* GetWsaEventHandle(CWSAEvent* wsaEvent)
    {
        if (wsaEvent == null)
        {
            AfxThrowInvalidArgException();
        }
        return (void*)*((int*)((long)wsaEvent + 4L));
    }
}

namespace std
{
    /// <summary>
    /// Holds no managed fields. AssignFrom passes both pointers straight to the module's copy
    /// routine, with no null checks.
    /// </summary>
    internal struct NativeAssignable
    {
        public static unsafe void AssignFrom(NativeAssignable* target, NativeAssignable* source)
        {
            Module1.CopyNativeAssignable(target, source);
        }
    }
}

namespace ATL
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The layout is fixed at 4 bytes even though no fields are declared, so sizeof gives 4 and
    /// pointers to this struct step by 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct NativeResource
    {
        /// <summary>
        /// Passes both pointers to the module's copy routine without checking them.
        /// </summary>
        public static unsafe void AssignFrom(NativeResource* target, NativeResource* source)
        {
            Module1.CopyNativeResource(target, source);
        }

        /// <summary>
        /// Passes the pointer to the module's release routine without checking it.
        /// </summary>
        public static unsafe void Release(NativeResource* resource)
        {
            Module1.ReleaseNativeResource(resource);
        }
    }
}

namespace BriviNex.EasyOpc
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;

    /// <summary>
    /// Carries a caller-supplied state object. Equality is by value on that state, so two separate
    /// instances holding equal states compare equal. The type converter lets property editors
    /// expand the instance to show State.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class OperationArguments
    {
        private object stateValue;

        /// <summary>
        /// Copies only the State reference; the state object itself is shared. A null args throws
        /// NullReferenceException when State is read.
        /// </summary>
        public OperationArguments(OperationArguments args)
        {
            stateValue = args.State;
        }

        public OperationArguments(object state)
        {
            stateValue = state;
        }

        public OperationArguments()
        {
            stateValue = null;
        }

        /// <summary>
        /// Both references equal, including both null, gives true; exactly one null gives false.
        /// Otherwise object.Equals compares the states, so two separately boxed 5s compare equal.
        /// </summary>
        public static bool operator ==(OperationArguments args1, OperationArguments args2)
        {
            bool result;
            if (object.ReferenceEquals(args1, args2))
            {
                result = true;
            }
            else
            {
                // This check must come before the states are read, or a single null operand would
                // throw.
                if (object.ReferenceEquals(args1, null) || object.ReferenceEquals(args2, null))
                {
                    result = false;
                }
                else
                {
                    result = object.Equals(args1.stateValue, args2.stateValue);
                }
            }
            return result;
        }

        public static bool operator !=(OperationArguments args1, OperationArguments args2) 
        {
            return !(args1 == args2);
        }

        public object State
        {
            get
            {
                return stateValue;
            }
            set 
            {
                stateValue = value;
            }
        }

        /// <summary>
        /// Requires the exact runtime type, so a HandleArguments never equals an OperationArguments
        /// through this method, even with the same state.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result;
            OperationArguments other = null;
            if (obj == null || GetType() != obj.GetType())
            {
                result = false;
            }
            else
            {
                other = obj as OperationArguments;
                result = object.Equals(other.stateValue, stateValue);
            }
            return result;
        }

        /// <summary>
        /// A null state hashes to 0. This agrees with Equals, which treats two null states as
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            int hash;
            if (object.Equals(stateValue, null))
            {
                hash = 0;
            }
            else
            {
                hash = stateValue.GetHashCode();
            }
            return hash;
        }
    }

    /// <summary>
    /// Adds an integer handle to the state. Two instances are equal only when both the state and
    /// the handle match.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HandleArguments : OperationArguments
    {
        private int handleValue;

        /// <summary>
        /// The base constructor copies the state and this one copies the handle. A null args throws
        /// NullReferenceException in the base constructor before this body runs.
        /// </summary>
        public HandleArguments(HandleArguments args)
            : base(args)
        {
            handleValue = args.Handle;
        }

        public HandleArguments(int handle, object state)
            : base(state)
        {
            handleValue = handle;
        }

        /// <summary>
        /// The state stays null through the base parameterless constructor.
        /// </summary>
        public HandleArguments(int handle)
        {
            handleValue = handle;
        }

        public static bool operator ==(HandleArguments args1, HandleArguments args2)
        {
            bool result;
            if (object.ReferenceEquals(args1, args2))
            {
                result = true;
            }
            else
            {
                if (object.ReferenceEquals(args1, null) || object.ReferenceEquals(args2, null))
                {
                    result = false;
                }
                else
                {
                    // The casts make the compiler pick the base operator, which compares only the
                    // states. Without them this call would resolve to this same operator and
                    // recurse without end.
                    result = ((OperationArguments)args1 == (OperationArguments)args2) && args1.handleValue == args2.handleValue;
                }
            }
            return result;
        }

        public static bool operator !=(HandleArguments args1, HandleArguments args2)
        {
            return !(args1 == args2);
        }

        public int Handle
        {
            get
            {
                return handleValue;
            }
            set 
            {
                handleValue = value;
            }
        }

        public override bool Equals(object obj)
        {
            HandleArguments other = null;
            bool result;
            if (obj == null || GetType() != obj.GetType())
            {
                result = false;
            }
            else
            {
                other = obj as HandleArguments;
                // The same casts as in operator ==, so the states are compared by the base
                // operator instead of recursing through Equals.
                result = ((OperationArguments)other == (OperationArguments)this) && other.handleValue == handleValue;
            }
            return result;
        }

        /// <summary>
        /// Combines the state hash and the handle with XOR. For example, a null state (hash 0) with
        /// handle 7 gives 7.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ handleValue;
        }
    }

    /// <summary>
    /// Pairs a state with an optional exception; a null Exception means the operation succeeded.
    /// Derived results add their own payload.
    /// </summary>
    public class OperationResult
    {
        private Exception exceptionValue;
        private object stateValue;

        /// <summary>
        /// The link demand requires the immediate caller to hold permission for unmanaged code.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public OperationResult(object state, int errorCode, IntPtr errorInfo)
        {
            this.stateValue = state;
            // GetExceptionForHR returns null for a success code, so errorCode 0 produces a
            // successful result. A failure code maps to a matching exception and uses errorInfo
            // when one is supplied.
            this.exceptionValue = Marshal.GetExceptionForHR(errorCode, errorInfo);
        }

        /// <summary>
        /// A null exception is rejected, so a result built this way always reports a failure.
        /// </summary>
        public OperationResult(object state, Exception exception)
        {
            this.stateValue = state;
            if (object.Equals(exception, null))
            {
                throw new ArgumentNullException("exception");
            }
            this.exceptionValue = exception;
        }

        /// <summary>
        /// Leaves the exception null, which marks the result as successful.
        /// </summary>
        public OperationResult(object state)
        {
            this.stateValue = state;
        }

        public object State
        {
            get
            {
                return stateValue;
            }
            protected set
            {
                stateValue = value;
            }
        }

        public Exception Exception
        {
            get
            {
                return exceptionValue;
            }
            protected set 
            {
                exceptionValue = value;
            }
        }

        /// <summary>
        /// Returns quietly on success; otherwise it throws the stored exception object itself.
        /// </summary>
        public void ThrowIfFailed()
        {
            if (!object.Equals(exceptionValue, null))
            {
                throw exceptionValue;
            }
        }
    }

    /// <summary>
    /// Adds a handle to the result, with -1 used by the failure constructors.
    /// </summary>
    public sealed class HandleResult : OperationResult
    {
        private int handleValue;

        /// <summary>
        /// Builds a successful result that carries the handle.
        /// </summary>
        public HandleResult(object state, int handle)
            : base(state)
        {
            handleValue = handle;
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
        public HandleResult(object state, int errorCode, IntPtr errorInfo)
            : base(state, errorCode, errorInfo)
        {
            // The handle is -1 here whatever errorCode holds.
            this.handleValue = -1;
        }

        public HandleResult(object state, Exception exception)
            : base(state, exception)
        {
            // The exception is non-null because the base constructor rejects null, and the handle
            // is -1.
            handleValue = -1;
        }

        public int Handle
        {
            get
            {
                return handleValue;
            }
        }
    }

    /// <summary>
    /// Holds 18 category flags. Equality and hashing cover all 18, while ToString reports only the
    /// four data-access flags.
    /// </summary>
    public struct ServerCategories
    {
        private bool opcAlarmsAndEvents10Value;
        private bool opcAlarmsAndEventsAuto10Value;
        private bool opcBatch10Value;
        private bool opcBatchAuto10Value;
        private bool opcBatch20Value;
        private bool opcCommands10Value;
        private bool opcComplexData10Value;
        private bool opcDataAccess10Value;
        private bool opcDataAccessAuto10Value;
        private bool opcDataAccess20Value;
        private bool opcDataAccessAuto20Value;
        private bool opcDataAccess30Value;
        private bool opcDataExchange10Value;
        private bool opcHistoricalDataAccess10Value;
        private bool opcHistoricalDataAccessAuto10Value;
        private bool opcSecurity10Value;
        private bool opcUnifiedArchitectureValue;
        private bool opcXmlDataAccess10Value;

        /// <summary>
        /// For this struct, equality comes down to the flag-by-flag comparison, which is true only
        /// when all 18 flags match.
        /// </summary>
        public static bool operator ==(ServerCategories sc1, ServerCategories sc2)
        {
            bool result;
            if (object.ReferenceEquals(sc1, sc2))
            {
                result = true;
            }
            else
            {
                if (object.ReferenceEquals(sc1, null) || object.ReferenceEquals(sc2, null))
                {
                    result = false;
                }
                else
                {
                    result = ((sc1.opcAlarmsAndEvents10Value == sc2.opcAlarmsAndEvents10Value) && (sc1.opcAlarmsAndEventsAuto10Value == sc2.opcAlarmsAndEventsAuto10Value)) && ((((sc1.opcBatch10Value == sc2.opcBatch10Value) && (sc1.opcBatchAuto10Value == sc2.opcBatchAuto10Value)) && ((sc1.opcBatch20Value == sc2.opcBatch20Value) && (sc1.opcCommands10Value == sc2.opcCommands10Value))) && ((((sc1.opcComplexData10Value == sc2.opcComplexData10Value) && (sc1.opcDataAccess10Value == sc2.opcDataAccess10Value)) && ((sc1.opcDataAccessAuto10Value == sc2.opcDataAccessAuto10Value) && (sc1.opcDataAccess20Value == sc2.opcDataAccess20Value))) && ((((sc1.opcDataAccessAuto20Value == sc2.opcDataAccessAuto20Value) && (sc1.opcDataAccess30Value == sc2.opcDataAccess30Value)) && ((sc1.opcDataExchange10Value == sc2.opcDataExchange10Value) && (sc1.opcHistoricalDataAccess10Value == sc2.opcHistoricalDataAccess10Value))) && ((((sc1.opcHistoricalDataAccessAuto10Value == sc2.opcHistoricalDataAccessAuto10Value) && (sc1.opcSecurity10Value == sc2.opcSecurity10Value)) && ((sc1.opcUnifiedArchitectureValue == sc2.opcUnifiedArchitectureValue) && (sc1.opcXmlDataAccess10Value == sc2.opcXmlDataAccess10Value)))))));
                }
            }
            return result;
        }

        public static bool operator !=(ServerCategories sc1, ServerCategories sc2)
        {
            return !(sc1 == sc2);
        }

        public bool OpcDataAccess10
        {
            get
            {
                return opcDataAccess10Value;
            }
        }

        public bool OpcDataAccess20
        {
            get
            {
                return opcDataAccess20Value;
            }
        }

        public bool OpcDataAccess30
        {
            get
            {
                return opcDataAccess30Value;
            }
        }

        /// <summary>
        /// Packs each flag into its own bit, 0 through 17, in field order, so equal values hash
        /// equal and distinct flag sets never collide. For example, with only DataAccess10 and
        /// DataAccess20 set, the hash is bit 7 plus bit 9, which is 128 + 512 = 640.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((((((((((((((opcAlarmsAndEvents10Value ? 1 : 0) | ((opcAlarmsAndEventsAuto10Value ? 1 : 0) << 1)) | ((opcBatch10Value ? 1 : 0) << 2)) | ((opcBatchAuto10Value ? 1 : 0) << 3)) | ((opcBatch20Value ? 1 : 0) << 4)) | ((opcCommands10Value ? 1 : 0) << 5)) | ((opcComplexData10Value ? 1 : 0) << 6)) | ((opcDataAccess10Value ? 1 : 0) << 7)) | ((opcDataAccessAuto10Value ? 1 : 0) << 8)) | ((opcDataAccess20Value ? 1 : 0) << 9)) | ((opcDataAccessAuto20Value ? 1 : 0) << 10)) | ((opcDataAccess30Value ? 1 : 0) << 11)) | ((opcDataExchange10Value ? 1 : 0) << 12)) | ((opcHistoricalDataAccess10Value ? 1 : 0) << 13)) | ((opcHistoricalDataAccessAuto10Value ? 1 : 0) << 14)) | ((opcSecurity10Value ? 1 : 0) << 15)) | ((opcUnifiedArchitectureValue ? 1 : 0) << 16)) | ((opcXmlDataAccess10Value ? 1 : 0) << 17);
        }

        /// <summary>
        /// Names only the DataAccess 1.0, 2.0 and 3.0 flags and the XML DataAccess flag,
        /// comma-separated inside parentheses. For example, DA20 and DA30 set gives
        /// "(OpcDataAccess20, OpcDataAccess30)"; none of the four set gives "()".
        /// </summary>
        public override string ToString()
        {
            StringCollection names = null;
            StringBuilder builder = null;
            StringEnumerator enumerator = null;
            object[] formatArgs;
            IDisposable disposable;
            string name = null;
            names = new StringCollection();
            if (this.opcDataAccess10Value)
            {
                names.Add("OpcDataAccess10");
            }
            if (this.opcDataAccess20Value)
            {
                names.Add("OpcDataAccess20");
            }
            if (this.opcDataAccess30Value)
            {
                names.Add("OpcDataAccess30");
            }
            if (this.opcXmlDataAccess10Value)
            {
                names.Add("OpcXmlDataAccess10");
            }
            builder = new StringBuilder();
            enumerator = names.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    name = enumerator.Current;
                    // Because of the length check, a separator goes only between names, never
                    // before the first one.
                    if (builder.Length != 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(name);
                }
            }
            finally
            {
                // Disposes the enumerator only when it supports IDisposable.
                disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            formatArgs = new object[1];
            formatArgs[0] = builder;
            // The builder is formatted through its ToString, and the invariant culture keeps the
            // output the same on every locale.
            return string.Format(CultureInfo.InvariantCulture, "({0})", formatArgs);
        }

        /// <summary>
        /// Converts the native GUID with Module1.ToGuid, then looks it up with Collection.Contains,
        /// which compares by Guid equality.
        /// </summary>
        private unsafe static bool ContainsCategory(Collection<Guid> categoryCollection, _GUID* guid)
        {
            Guid managedGuid = Module1.ToGuid(guid);
            return categoryCollection.Contains(managedGuid);
        }
    }

    /// <summary>
    /// Pairs a machine name with a server class; neither is ever null. Constructors that take no
    /// machine name store an empty string.
    /// </summary>
    public sealed class ServerDescriptor
    {
        private string machineNameValue;
        private string serverClassValue;

        /// <summary>
        /// Copies both strings. A null serverDescriptor throws NullReferenceException.
        /// </summary>
        public ServerDescriptor(ServerDescriptor serverDescriptor)
        {
            Construct(serverDescriptor.MachineName, serverDescriptor.ServerClass);
        }

        /// <summary>
        /// Takes the class from the element's ServerClass, which falls back from ProgId to the
        /// version-independent ProgId and then to the braced CLSID.
        /// </summary>
        public ServerDescriptor(ServerElement serverElement)
        {
            if (object.Equals(serverElement, null))
            {
                throw new ArgumentNullException("serverElement");
            }
            Construct("", serverElement.ServerClass);
        }

        public ServerDescriptor(string machineName, ServerElement serverElement)
        {
            if (object.Equals(serverElement, null))
            {
                throw new ArgumentNullException("serverElement");
            }
            Construct(machineName, serverElement.ServerClass);
        }

        public ServerDescriptor()
        {
            Construct("", "");
        }

        public ServerDescriptor(string serverClass)
        {
            Construct("", serverClass);
        }

        public ServerDescriptor(string machineName, string serverClass)
        {
            Construct(machineName, serverClass);
        }

        /// <summary>
        /// Compares both strings with string ==, which is ordinal and case-sensitive, so "Srv.A"
        /// and "srv.a" are different descriptors.
        /// </summary>
        public static bool operator ==(ServerDescriptor sd1, ServerDescriptor sd2)
        {
            bool result;
            if (object.ReferenceEquals(sd1, sd2))
            {
                result = true;
            }
            else if (object.ReferenceEquals(sd1, null) || object.ReferenceEquals(sd2, null))
            {
                result = false;
            }
            else
            {
                result = sd1.machineNameValue == sd2.machineNameValue && sd1.serverClassValue == sd2.serverClassValue;
            }
            return result;
        }

        public static bool operator !=(ServerDescriptor sd1, ServerDescriptor sd2)
        {
            return !(sd1 == sd2);
        }

        /// <summary>
        /// Lets a plain string be used where a descriptor is expected. A null string throws
        /// ArgumentNullException instead of producing a null descriptor.
        /// </summary>
        public static implicit operator ServerDescriptor(string serverClass)
        {
            return FromString(serverClass);
        }

        public static ServerDescriptor FromString(string serverClass)
        {
            if (object.Equals(serverClass, null))
            {
                throw new ArgumentNullException("serverClass");
            }
            return new ServerDescriptor(serverClass);
        }

        public string MachineName
        {
            get {
                return machineNameValue;
            }
            set {
                if (object.Equals(value, null))
                {
                    throw new ArgumentNullException("value");
                }
                machineNameValue = value;
            }
        }

        public string ServerClass
        {
            get {
                return serverClassValue;
            }
            set {
                if (object.Equals(value, null))
                {
                    throw new ArgumentNullException("value");
                }
                serverClassValue = value;
            }
        }

        /// <summary>
        /// After the exact-type check, it defers to operator ==, so both ways of comparing give the
        /// same answer.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            bool result;
            if (obj == null || GetType() != obj.GetType())
            {
                result = false;
            }
            else
            {
                result = (obj as ServerDescriptor) == this;
            }
            return result;
        }

        /// <summary>
        /// Never throws, because Construct and both setters keep the two strings non-null.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return machineNameValue.GetHashCode() ^ serverClassValue.GetHashCode();
        }

        /// <summary>
        /// Every constructor routes through here, so the non-null rule for both fields is enforced
        /// in one place. The machine name is checked first, so it is the one reported when both are
        /// null.
        /// </summary>
        private void Construct(string machineName, string serverClass)
        {
            if (object.Equals(machineName, null))
            {
                throw new ArgumentNullException("machineName");
            }
            if (object.Equals(serverClass, null))
            {
                throw new ArgumentNullException("serverClass");
            }
            machineNameValue = machineName;
            serverClassValue = serverClass;
        }
    }

    /// <summary>
    /// Describes one registered server: its CLSID, its ProgIds, description, vendor and categories.
    /// ServerClass picks the name used to address it.
    /// </summary>
    public sealed class ServerElement
    {
        private Guid clsidValue;
        private string descriptionValue;
        private ServerCategories categoriesValue;
        private string progIdValue;
        private string versionIndependentProgIdValue;
        private string vendorValue;

        /// <summary>
        /// The CLSID and categories are value types and need no check. The four strings must be
        /// non-null because ServerClass reads their Length.
        /// </summary>
        public ServerElement(Guid clsid, string progId, string versionIndependentProgId, string description, string vendor, ServerCategories categories)
        {
            if (object.Equals(progId, null))
            {
                throw new ArgumentNullException("progId");
            }
            if (object.Equals(versionIndependentProgId, null))
            {
                throw new ArgumentNullException("versionIndependentProgId");
            }
            if (object.Equals(description, null))
            {
                throw new ArgumentNullException("description");
            }
            if (object.Equals(vendor, null))
            {
                throw new ArgumentNullException("vendor");
            }
            clsidValue = clsid;
            progIdValue = progId;
            versionIndependentProgIdValue = versionIndependentProgId;
            descriptionValue = description;
            vendorValue = vendor;
            categoriesValue = categories;
        }

        /// <summary>
        /// A null element converts to an empty string, not null, so it is never a null string that
        /// reaches ServerDescriptor's checks.
        /// </summary>
        public static implicit operator string(ServerElement serverElement)
        {
            string serverClass;
            if (object.Equals(serverElement, null))
            {
                serverClass = "";
            }
            else
            {
                serverClass = serverElement.ServerClass;
            }
            return serverClass;
        }

        public Guid Clsid
        {
            get {
                return clsidValue;
            }
        }

        public string ProgId
        {
            get {
                return progIdValue;
            }
        }

        public string Description
        {
            get {
                return descriptionValue;
            }
        }

        public string Vendor
        {
            get {
                return vendorValue;
            }
        }

        public ServerCategories Categories
        {
            get {
                return categoriesValue;
            }
        }

        public string VersionIndependentProgId
        {
            get {
                return versionIndependentProgIdValue;
            }
        }

        /// <summary>
        /// Prefers the ProgId, then the version-independent ProgId, and only when both are empty
        /// falls back to the CLSID. Guid.ToString gives no braces, so they are added here.
        /// </summary>
        public string ServerClass
        {
            get
            {
                string serverClass;
                if (progIdValue.Length != 0)
                {
                    serverClass = progIdValue;
                }
                else if (versionIndependentProgIdValue.Length != 0)
                {
                    serverClass = versionIndependentProgIdValue;
                }
                else
                {
                    serverClass = "{" + clsidValue.ToString() + "}";
                }
                return serverClass;
            }
        }

        /// <summary>
        /// Compares all six fields, with the categories compared through the struct's == operator.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            ServerElement other = null;
            bool result;
            if (obj == null || GetType() != obj.GetType())
            {
                result = false;
            }
            else
            {
                other = obj as ServerElement;
                result = (((((other.clsidValue == clsidValue) && (other.progIdValue == progIdValue)) && (other.versionIndependentProgIdValue == versionIndependentProgIdValue)) && (other.descriptionValue == descriptionValue)) && (other.vendorValue == vendorValue)) && (other.categoriesValue == categoriesValue);
            }
            return result;
        }

        /// <summary>
        /// Hashes only the CLSID. This agrees with Equals, since equal elements always have equal
        /// CLSIDs.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return clsidValue.GetHashCode();
        }

        public sealed override string ToString()
        {
            return ServerClass;
        }
    }

    /// <summary>
    /// A result that carries a value. Value stays null when a failure constructor is used.
    /// </summary>
    public sealed class ValueResult : OperationResult
    {
        private object valueValue;

        /// <summary>
        /// Module1.VariantToObject fills both the value and the exception by reference, and the
        /// exception goes through the protected setter. A conversion that reports an exception
        /// therefore yields a failed result from a single constructor.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
        public ValueResult(object state, IntPtr nativeVariant)
            : base(state)
        {
            Exception exception = null;
            Module1.VariantToObject(nativeVariant, ref valueValue, ref exception);
            base.Exception = exception;
        }

        public ValueResult(object state, object value)
            : base(state)
        {
            valueValue = value;
        }

        /// <summary>
        /// The value stays null; the exception comes from the error code, and a success code leaves
        /// it null.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public ValueResult(object state, int errorCode, IntPtr errorInfo)
            : base(state, errorCode, errorInfo)
        {
        }

        public ValueResult(object state, Exception exception)
            : base(state, exception)
        {
        }

        public object Value
        {
            get {
                return valueValue;
            }
        }
    }
}
