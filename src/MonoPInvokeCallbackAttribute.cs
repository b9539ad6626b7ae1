/*
 * Attribute whose constructor discards the given type, so only its presence on a method carries
 * meaning.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
