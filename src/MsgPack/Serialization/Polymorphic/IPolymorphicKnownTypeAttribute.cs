using System;

namespace MsgPack.Serialization.Polymorphic {

    /// <summary>
    /// Internal use only.
    /// </summary>
    internal interface IPolymorphicKnownTypeAttribute : IPolymorphicHelperAttribute {

        /// <summary>
        /// Gets the type which will be bound with <see cref="TypeCode"/>.
        /// </summary>
        /// <value>
        /// The type which will be bound with <see cref="TypeCode"/>.
        /// </value>
        Type BindingType { get; }

        /// <summary>
        /// Gets the key of the type which will be bound with specified <see cref="BindingType"/>.
        /// </summary>
        /// <value>
        /// The key of the type which will be bound with specified <see cref="BindingType"/>.
        /// This value cannot be <c>null</c>.
        /// </value>
        string TypeCode { get; }

    } // IPolymorphicKnownTypeAttribute

}
