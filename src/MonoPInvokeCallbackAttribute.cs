/*
 * Marker attribute whose constructor takes a type and discards it, so the attribute holds no data.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) {}
}
