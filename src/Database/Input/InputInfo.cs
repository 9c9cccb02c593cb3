/*
 * Platform-filtered database item with no data beyond the platform mask it inherits.
 */
using UnityEngine;

namespace BRINOLIO.Database.Input {
    public class InputInfo : InputPlatformInfo<InputInfo> {

    }
}
