/*
 * Starts a tagged tween on a button press and logs when it completes or is cancelled.
 */
using UnityEngine;

public class TweenerTest : MonoBehaviour {

    public void OnGUI() {
        
        if (GUILayout.Button("Test")) {

            // Clears tweens that match this object and the test tag before adding a new tween
            // under that same tag.
            var tag = new ME.Tweener.MultiTag() { tag1 = this, tag2 = "test" };
            TweenerGlobal.instance.removeTweens(tag);

            TweenerGlobal.instance.addTween(this, 3f, 0f, 1f).tag(tag, null).onComplete(() => {
                
                Debug.Log("Complete");

            }).onCancel(() => {
                
                Debug.Log("Cancelled");

            });

        }

    }

}
