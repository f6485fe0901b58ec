/*
 * Declares an internal helper whose Initialize, instance constructor and static constructor all
 * have empty bodies. It also declares a SuppressIldasmAttribute in System.Runtime.CompilerServices
 * whose constructor calls Initialize. NoInlining keeps each of these as a separate call.
 */
using System;
using System.Runtime.CompilerServices;

namespace ProtectionRuntime
{
    internal class ProtectionHelper
    {
        private static bool isInitialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProtectionHelper() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProtectionHelper() { }
    }
}

namespace System.Runtime.CompilerServices
{
    public sealed class SuppressIldasmAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuppressIldasmAttribute() => ProtectionRuntime.ProtectionHelper.Initialize();
    }
}
