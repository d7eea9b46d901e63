/*
 * Attribute that marks static methods for native callbacks; its constructor stores nothing.
 */
using System;

/// <summary>
/// 标记供原生代码回调的静态方法
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
