/*
 * Provides empty static, instance and type initialization hooks that do no work of their own.
 */
namespace InterconnectMapper.Runtime
{
    using System.Runtime.CompilerServices;

    internal class RuntimeInitializer
    {
        private static bool initialized;

        /// <summary>
        /// NoInlining keeps calls to these empty members from being inlined away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeInitializer() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeInitializer() { }
    }
}
