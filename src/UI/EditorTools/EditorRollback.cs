/*
 * Global undo and redo history for the editor, with both lists used last-in, first-out. Each undo
 * entry, when run, performs the undo and returns the action that redoes it, and Undo keeps that
 * action for Redo. A new Register discards the redo history, because it starts a new branch.
 */
using System;
using System.Collections.Generic;

namespace BRINOLIO.UI.EditorTools {
    public static class EditorRollback {
        private static List<Func<Action>> undoHistory = new List<Func<Action>>();
        private static List<Action> redoHistory = new List<Action>();

        public static void Register(Func<Action> action) {
            redoHistory.Clear();
            undoHistory.Add(action);
        }

        public static void Undo() {
            var index = undoHistory.Count - 1;
            if (index >= 0) {
                var action = undoHistory[index];
                undoHistory.RemoveAt(index);
                if (action != null) {
                    // A null return leaves nothing to redo for this step.
                    var originalAction = action();
                    if (originalAction != null) {
                        redoHistory.Add(originalAction);
                    }
                }
            }
        }

        public static void Redo() {
            var index = redoHistory.Count - 1;
            if (index >= 0) {
                var action = redoHistory[index];
                redoHistory.RemoveAt(index);
                if (action != null) {
                    action();
                }
            }
        }

        public static void Reset() {
            redoHistory.Clear();
            undoHistory.Clear();
        }
    }

}
