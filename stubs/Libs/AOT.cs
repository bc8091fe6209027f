// Stand-in for Mono's AOT.MonoPInvokeCallbackAttribute: marks a static method that native code calls back.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public Type type;

        public MonoPInvokeCallbackAttribute(Type type)
        {
            this.type = type;
        }
    }
}
