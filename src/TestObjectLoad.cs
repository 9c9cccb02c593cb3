/*
 * Times loading a named Resources prefab and a scene loaded additively, once, a hundred times, or
 * asynchronously, from on-screen buttons. Each load path starts a new stopwatch. The prefab paths
 * log their time themselves. The scene paths wait for OnAwake to be called later with a game
 * object, and OnAwake sends it to LoadSceneCallback on the last instance that ran Awake. The
 * make100 flag and make100Index counter, set by whichever path ran last, decide whether that
 * callback logs every arrival or only the hundredth.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestObjectLoad : MonoBehaviour {

    public string prefab;
    public string scene;
    
    private System.Diagnostics.Stopwatch stopwatch;
    /// <summary>
    /// Set in Awake so the static OnAwake can reach an instance; with several instances, the last
    /// one to wake is used.
    /// </summary>
    private static TestObjectLoad instance;
    
    public void Awake() {

        instance = this;

    }

    public void OnGUI() {

        if (GUILayout.Button("Unload")) {
            Resources.UnloadUnusedAssets();
        }

        if (GUILayout.Button("Load Prefab (100)")) {
            this.LoadPrefab100();
        }

        if (GUILayout.Button("Load Scene (100)")) {
            this.LoadScene100();
        }

        if (GUILayout.Button("Load Prefab")) {
            this.LoadPrefab();
        }

        if (GUILayout.Button("Load Scene")) {
            this.LoadScene();
        }

        if (GUILayout.Button("Load Prefab Async")) {
            this.StartCoroutine(this.LoadPrefabAsync());
        }

        if (GUILayout.Button("Load Scene Async")) {
            this.StartCoroutine(this.LoadSceneAsync());
        }

    }

    /// <summary>
    /// True while a batch of 100 is counted; LoadSceneCallback then logs once at the hundredth call
    /// instead of on each call.
    /// </summary>
    private bool make100 = false;
    private int make100Index = 0;
    private void LoadPrefab100() {

        this.make100 = true;
        this.make100Index = 0;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();

        // Loads and instantiates synchronously on each pass, so the logged time covers all 100
        // loads and copies.
        for (int i = 0; i < 100; ++i) {
            var source = Resources.Load<GameObject>(this.prefab);
            var copy = GameObject.Instantiate(source);
        }

        Debug.Log(string.Format("Done in {0} ms", this.stopwatch.ElapsedMilliseconds));
        this.stopwatch.Stop();

    }

    private void LoadScene100() {

        this.make100 = true;
        this.make100Index = 0;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();

        // Queues 100 additive loads; the total is logged by LoadSceneCallback once make100Index
        // reaches 100, not here.
        for(int i = 0; i < 100; ++i) {
            SceneManager.LoadScene(this.scene, LoadSceneMode.Additive);
        }

    }

    private void LoadPrefab() {

        this.make100 = false;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();

        var source = Resources.Load<GameObject>(this.prefab);
        var copy = GameObject.Instantiate(source);

        Debug.Log(string.Format("{0} got in {1} ms", copy, this.stopwatch.ElapsedMilliseconds));
        this.stopwatch.Stop();

    }

    private void LoadScene() {

        this.make100 = false;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();
        
        // Additive mode keeps the current scene loaded; the time is logged and the stopwatch
        // stopped in LoadSceneCallback.
        SceneManager.LoadScene(this.scene, LoadSceneMode.Additive);
        
    }

    /// <summary>
    /// Coroutine that yields one frame per loop until the asynchronous load is done, then casts the
    /// asset to GameObject and copies it.
    /// </summary>
    private System.Collections.Generic.IEnumerator<byte> LoadPrefabAsync() {

        this.make100 = false;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();

        var source = Resources.LoadAsync(this.prefab);
        while (source.isDone == false) yield return 0;

        var copy = GameObject.Instantiate(source.asset as GameObject);
        Debug.Log(string.Format("{0} got in {1} ms", copy, this.stopwatch.ElapsedMilliseconds));
        this.stopwatch.Stop();

    }

    private System.Collections.Generic.IEnumerator<byte> LoadSceneAsync() {

        this.make100 = false;

        this.stopwatch = new System.Diagnostics.Stopwatch();
        this.stopwatch.Start();

        // Polls each frame until the load is done; the elapsed time is reported by
        // LoadSceneCallback.
        var source = SceneManager.LoadSceneAsync(this.scene, LoadSceneMode.Additive);
        while (source.isDone == false) yield return 0;

        yield return 0;
        
    }

    private void LoadSceneCallback(GameObject copy) {

        // Example: after LoadScene100, calls 1 to 99 only count, and the 100th logs the total and
        // stops the stopwatch; later calls push the count past 100 and log nothing.
        if (this.make100) {
            this.make100Index++;
            if (this.make100Index == 100) {
                Debug.Log(string.Format("Done in {0} ms", this.stopwatch.ElapsedMilliseconds));
                this.stopwatch.Stop();
            }
        } else {
            Debug.Log(string.Format("{0} got in {1} ms", copy, this.stopwatch.ElapsedMilliseconds));
            this.stopwatch.Stop();
        }
    
    }

    /// <summary>
    /// Needs an instance to have run Awake first; otherwise instance is null when this is called.
    /// </summary>
    public static void OnAwake(GameObject copy) {
        TestObjectLoad.instance.LoadSceneCallback(copy);
    }

}
