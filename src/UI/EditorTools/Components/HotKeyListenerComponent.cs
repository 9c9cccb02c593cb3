/*
 * Polls the keyboard every frame and runs an action when all keys of a registered combination are
 * held. Each combination fires once per press and rearms only after one of its keys is released.
 * Registering a key set replaces any earlier action for the same set, compared as sets regardless
 * of order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.UI.EditorTools.Components {
    public class HotKeyListenerComponent : MonoBehaviour {

        private abstract class ActionCombinationBase {

            /// <summary>
            /// Latch that stops repeated calls while the keys stay held.
            /// </summary>
            private bool isInvoked;

            public abstract void Invoke();

            
            private readonly HashSet<KeyCode> keyCodes = new HashSet<KeyCode>();

            protected ActionCombinationBase(IEnumerable<KeyCode> keyCodes) {
                this.keyCodes = new HashSet<KeyCode>(keyCodes);
            }

            public virtual void CheckKeys() {
                // An empty key set matches at once, since All on an empty set is true.
                var isMatch = keyCodes.All(UnityEngine.Input.GetKey);
                if (isMatch) {
                    if (!isInvoked) {
                        isInvoked = true;
                        Invoke();
                    }
                } else {
                    isInvoked = false;
                }
            }

            /// <summary>
            /// True when both sides are non-empty and hold the same keys. Counts are compared
            /// first, so a list with a repeated key such as [A, A] does not match the set {A}.
            /// </summary>
            public bool Match(IEnumerable<KeyCode> combination) {
                
                if (combination == null || !combination.Any()) {
                    return false;
                }

                if (keyCodes == null || !keyCodes.Any()) {
                    return false;
                }

                if (combination.Count() != keyCodes.Count) {
                    return false;
                }
                
                return keyCodes.All(x => combination.Contains(x));
            }

        }

        private class ActionCombination : ActionCombinationBase {

            private readonly Action action;

            public ActionCombination(IEnumerable<KeyCode> keyCodes, Action action) : base(keyCodes) {
                this.action = action;
            }

            public override void Invoke() {
                if (this.action != null) {
                    this.action();
                }
            }
        }

        private readonly List<ActionCombinationBase> keyCombinations = new List<ActionCombinationBase>();
        
        public void AddCombination(IEnumerable<KeyCode> keyCodes, Action action) {
            RemoveCombination(keyCodes);
            var combination = new ActionCombination(keyCodes, action);
            keyCombinations.Add(combination);
        }

        public void RemoveCombination(IEnumerable<KeyCode> keyCodes) {
            keyCombinations.RemoveAll(x => x.Match(keyCodes));
        }

        public void Clear() {
            keyCombinations.Clear();
        }

        /// <summary>
        /// Unity calls this every frame; each combination checks its own keys separately, so
        /// overlapping combinations can all fire on the same frame.
        /// </summary>
        private void Update() {
            foreach (var keyCombination in keyCombinations) {
                keyCombination.CheckKeys();
            }
        }

    }
}
