/*
 * An internal enum listing five flavors of serializer emitter: context, field, expression, CodeDom
 * and reflection based.
 */
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;

namespace MsgPack.Serialization {
    /// <summary>
    /// Internal use only.
    /// </summary>
    internal enum EmitterFlavor {

        ContextBased,
        FieldBased,
        ExpressionBased,
        CodeDomBased,
        ReflectionBased,

    }
}
