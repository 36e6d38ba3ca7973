/*
 * Delegate type for calls passing four arguments plus one by reference.
 */
namespace InterconnectMapper.Delegates
{
    internal delegate TRet ProxyFunc<T0, T1, T2, T3, T4, TRet>(T0 p0, T1 p1, T2 p2, T3 p3, ref T4 p4);
}
