/*
 * Declares a scene object with no behavior of its own, only two byte-backed enums: a fire mode and
 * an effect type.
 */
using System;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene.Animations;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene {

    public class Special : SceneObject {

        public enum FireMode : byte {
            NotSet,
            OnceEffect,
            SceneObject,
        }

        public enum Type : byte {

            Freeze,
            Kill,
            Slow,

        }

    }

}
