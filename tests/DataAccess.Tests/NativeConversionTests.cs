using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using BriviNex.EasyOpc;
using Xunit;

namespace DataAccess.Tests
{
    public class NativeConversionTests
    {
        [Fact]
        public void ValueResultTakesTheValueOfTheNativeVariant()
        {
            IntPtr variant = Marshal.AllocHGlobal(24);
            try
            {
                Marshal.GetNativeVariantForObject("21.5 m3", variant);
                var result = new ValueResult("state", variant);
                Assert.Equal("21.5 m3", result.Value);
                Assert.Null(result.Exception);
                Assert.Equal("state", result.State);
            }
            finally
            {
                Marshal.FreeHGlobal(variant);
            }
        }

        [Fact]
        public void ValueResultReportsAFailedConversionThroughItsException()
        {
            var result = new ValueResult("state", IntPtr.Zero);
            Assert.Null(result.Value);
            Assert.NotNull(result.Exception);
            Assert.Same(result.Exception, Record.Exception(() => result.ThrowIfFailed()));
        }

        [Fact]
        public unsafe void ToGuidKeepsTheNativeFieldOrder()
        {
            // Data1 0x01020304, Data2 0x0506, Data3 0x0708, Data4 09 0A 0B 0C 0D 0E 0F 10, as a
            // little-endian native GUID lays them out.
            byte[] native = { 4, 3, 2, 1, 6, 5, 8, 7, 9, 10, 11, 12, 13, 14, 15, 16 };
            MethodInfo toGuid = typeof(ValueResult).Assembly.GetType("Module1")
                .GetMethod("ToGuid", BindingFlags.Static | BindingFlags.NonPublic);
            // Module1 is internal and takes a _GUID*, so the call goes through a small IL shim.
            var shim = new DynamicMethod("ToGuid", typeof(Guid), new[] { typeof(IntPtr) }, typeof(NativeConversionTests).Module, true);
            ILGenerator il = shim.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, toGuid);
            il.Emit(OpCodes.Ret);
            var convert = (Func<IntPtr, Guid>)shim.CreateDelegate(typeof(Func<IntPtr, Guid>));
            fixed (byte* p = native)
            {
                Assert.Equal(new Guid("01020304-0506-0708-090a-0b0c0d0e0f10"), convert((IntPtr)p));
            }
        }
    }
}
