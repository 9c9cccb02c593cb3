/*
 * Values run from 0 to 3 in sequence, and 0x03 equals 0x01 | 0x02, so they cannot be combined as
 * flags.
 */
namespace MsgPack.Serialization {
    internal enum PolymorphismSchemaChildrenType {

        None = 0x00,
        
        CollectionItems = 0x01,
        DictionaryKeyValues = 0x02,
        TupleItems = 0x03,
        
    } // PolymorphismSchemaChildrenType
}
