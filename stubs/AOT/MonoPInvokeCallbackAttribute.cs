// Stand-in for Unity's AOT helpers (AOT.MonoPInvokeCallbackAttribute): written from the game's calls; not Unity's code.
using System;

namespace AOT {

    /// <summary>Marks a static method that native code calls back through a delegate of the given type.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

}
