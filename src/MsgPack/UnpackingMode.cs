/*
 * Unpacking either reads each entry or skips the whole current subtree.
 */
namespace MsgPack {

    internal enum UnpackingMode {

        PerEntry = 0,
        SkipSubtree = 1

    } // UnpackingMode

}
