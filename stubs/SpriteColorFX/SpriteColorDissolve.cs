// Stand-in for SpriteColorFX (SpriteColorFX.SpriteColorDissolve): written from the game's calls; not the library's code.
using UnityEngine;

namespace SpriteColorFX {

    /// <summary>Dissolve effect of a sprite: dissolveAmount 0 shows the whole sprite, 1 none of it.</summary>
    public class SpriteColorDissolve : MonoBehaviour {

        [Range(0f, 1f)]
        public float dissolveAmount = 0f;

    }

}
