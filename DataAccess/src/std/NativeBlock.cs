/*
 * Defines a NativeBlock type whose static unsafe CopyBlock passes two NativeBlock pointers
 * straight to Module1.bww.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Security;

namespace std
{
    [MiscellaneousBits(64), NativeCppClass]
    [DebugInfoInPDB]
    internal struct NativeBlock
    {
        [SpecialName]
        public static unsafe void CopyBlock(NativeBlock* param0, NativeBlock* param1)
        {
            Module1.bww(param0, param1);
        }
    }
}
