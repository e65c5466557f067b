/*
 * Checks how ValueResult is built from a pointer to a native VARIANT: a readable variant yields
 * its value with no exception, while a null pointer yields a null value and a stored exception
 * that ThrowIfFailed throws.
 */
using System;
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
            // 24 bytes holds a VARIANT on 64-bit as well as on 32-bit, where it is 16.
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
            // Assert.Same requires ThrowIfFailed to throw the very exception object kept in
            // Exception.
            Assert.Same(result.Exception, Record.Exception(() => result.ThrowIfFailed()));
        }
    }
}
