/*
 * Declares three empty, serializable marker attributes in the Serialization namespace; they carry
 * no data.
 */
using BRINOLIO.Managers.Replays;

#pragma warning disable 0886


namespace Serialization
{
    using System;

    [Serializable]
    public class SerializationSceneLinkAttribute : Attribute
    {
    }

    [Serializable]
    public class SerializationLinkAttribute : Attribute
    {
    }

    [Serializable]
    public class SerializationSkipAttribute : Attribute
    {
    }
}
