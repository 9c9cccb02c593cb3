/*
 * Creates and initializes the game's singleton managers. Reading any BaseManager<T>.instance
 * creates a scene-persistent GameObject with that component, and every manager except the root
 * Managers is parented under the root and added to its list. The root then drives three phases
 * over that list. Initialize and InitializeLate start all managers at once, report progress and
 * wait until each has called its callback; InitializeAfterAuth runs them one after another. A
 * manager's phase methods must invoke the callback they receive, as the defaults here do, or the
 * root keeps waiting.
 */
namespace BRINOLIO.Managers {

using System.Collections;
using ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows.Plugins.Localization;

public class Managers : BaseManager<Managers>, IBaseManager {
    
    public static bool IsRegistered<T>() where T : IManager {
        
        // Reading instance creates the root if needed; for T = Managers this returns false, since
        // the root is never put in its own list.
        if (BaseManager<Managers>.instance == null) return false;

        var managers = BaseManager<Managers>.instance.list;
        for (int i = 0; i < managers.Count; ++i) {

            if (managers[i] is T) return true;

        }

        return false;

    }

    /// <summary>
    /// Set through SetCallback by the static Init and InitLate; receives each manager with the
    /// phase's progress before that manager starts.
    /// </summary>
    public System.Action<IManager, float> onManager;

    public void SetCallback(System.Action<IManager, float> onManager) {
        
        this.onManager = onManager;
        
    }

    public override void OnCreate() {
        
        this.list.Clear();
        
    }

    private System.Collections.Generic.List<IManager> list = new System.Collections.Generic.List<IManager>();

    public void OnCreateManager(IManager manager) {

        this.list.Add(manager);
        
    }

    public override IEnumerator Initialize(System.Action callback) {

        int loadedCount = 0;
        int count = this.list.Count;
        // Counts completions; a manager that finishes in the same frame still counts, since all
        // are started before the wait loop checks.
        System.Action itemCallback = () => {

            ++loadedCount;

        };

        var timer = ME.Utilities.StartWatch();
        timer.Start();
        
        const float StepProgress = 0.5f;
        float progress = 0f;
        for (int i = 0; i < count; ++i) {
            
            var manager = this.list[i];

            // Initialize covers progress 0 to 0.5 and InitializeLate 0.5 to 1; with 4 managers the
            // third (i = 2) reports 0.25 here and 0.75 in the late phase.
            progress = (i / (float)count) * StepProgress;
            Debug.Log("[ Initialize ] Loading " + manager.GetType().FullName);
            
            if (this.onManager != null) {

                this.onManager(manager, progress);
                
            }

            // Started without waiting, so all managers initialize concurrently.
            this.StartCoroutine(manager.Initialize(itemCallback));
            Debug.Log("[ Initialize ] Loaded " + manager.GetType().FullName);

        }
		
        while (loadedCount != count) {
            
            yield return 0;
            
        }
        
        Debug.Log("[ Initialize ] Loaded in " + (timer.Elapsed.TotalMilliseconds / 1000f) + " seconds");
        timer.Stop();
        
        // The base implementation waits one frame and then invokes callback.
        yield return base.Initialize(callback);

    }

    public override IEnumerator InitializeLate(System.Action callback) {
        
        int loadedCount = 0;
        int count = this.list.Count;
        System.Action itemCallback = () => {

            ++loadedCount;

        };

        var timer = ME.Utilities.StartWatch();
        timer.Start();
        
        float progress = 0f;
        const float StepProgress = 0.5f;
        for (int i = 0; i < this.list.Count; ++i) {

            var manager = this.list[i];

            progress = 0.5f + (i / (float)this.list.Count) * StepProgress;
            Debug.Log("[ InitializeLate ] Loading " + manager.GetType().FullName);
            
            if (this.onManager != null) {

                this.onManager(manager, progress);
                
            }

            this.StartCoroutine(manager.InitializeLate(itemCallback));
            Debug.Log("[ InitializeLate ] Loaded " + manager.GetType().FullName);

        }
		
        while (loadedCount != count) {
            
            yield return 0;
            
        }
        
        Debug.Log("[ InitializeLate ] Loaded in " + (timer.Elapsed.TotalMilliseconds / 1000f) + " seconds");
        timer.Stop();
        
        if (callback != null) callback();

    }

    public override IEnumerator InitializeAfterAuth(System.Action callback) {

        int loadedCount = 0;
        int count = this.list.Count;
        System.Action itemCallback = () => {

            ++loadedCount;

        };

        var timer = ME.Utilities.StartWatch();
        timer.Start();
        
        for (int i = 0; i < this.list.Count; ++i) {
            
            var item = this.list[i];
            
            Debug.Log("[ InitializeAfterAuth ] Loading " + item.GetType().FullName);
            // Here each manager is awaited before the next starts, so after-auth steps run in list
            // order.
            yield return this.StartCoroutine(item.InitializeAfterAuth(itemCallback));
            Debug.Log("[ InitializeAfterAuth ] Loaded " + item.GetType().FullName);

        }
		
        while (loadedCount != count) {
            
            yield return 0;
            
        }
        
        Debug.Log("[ InitializeAfterAuth ] Loaded in " + (timer.Elapsed.TotalMilliseconds / 1000f) + " seconds");
        timer.Stop();
        
        if (callback != null) callback();
        
    }

}

public class BaseManager<T> : MonoBehaviour, IManager where T : IManager {
    
    /// <summary>
    /// Backing field, filled lazily by Register.
    /// </summary>
    private static T _instance;

    public static T instance {

        get {

            BaseManager<T>.Register();
            return BaseManager<T>._instance;

        }

    }

    public static bool IsRegistered() {
        
        return BRINOLIO.Managers.Managers.IsRegistered<T>();

    }

    public static T1 Create<T1>() where T1 : IManager {

        var name = typeof(T1).FullName;

        // Created with the component already attached, named "[M]" plus the type's full name, and
        // kept across scene loads.
        var go = new UnityEngine.GameObject(string.Format("[M]{0}", name), typeof(T1));
        DontDestroyOnLoad(go);
        var managerComp = go.GetComponent<T1>();
        // Reading the root's instance here creates it first if needed, so the root always exists
        // before any other manager registers with it.
        if (typeof(T1) != typeof(Managers)) {
            var managers = BaseManager<Managers>.instance;
            go.transform.SetParent(managers, true, true);
            ((IBaseManager)managers).OnCreateManager(managerComp);
        }

        // OnCreate runs after registration with the root.
        managerComp.OnCreate();

        return managerComp;

    }

    public static void Register() {

        if (BaseManager<T>._instance == null) {

            BaseManager<T>._instance = BaseManager<T>.Create<T>();

        }

    }

    public static IEnumerator Init(System.Action<IManager, float> onManager, System.Action callback = null) {

        var instance = BaseManager<T>.instance;
        if (instance == null) yield break;
        
        // The progress callback is handed only to managers that implement IBaseManager, such as
        // the root.
        if (instance is IBaseManager) (instance as IBaseManager).SetCallback(onManager);

        // Runs the phase as a coroutine on the instance's own MonoBehaviour, so it lives as long
        // as the manager object.
        yield return (instance as MonoBehaviour).StartCoroutine(instance.Initialize(callback));

    }

    public static IEnumerator InitLate(System.Action<IManager, float> onManager, System.Action callback = null) {

        var instance = BaseManager<T>.instance;
        if (instance == null) yield break;
        
        if (instance is IBaseManager) (instance as IBaseManager).SetCallback(onManager);

        yield return (instance as MonoBehaviour).StartCoroutine(instance.InitializeLate(callback));
        
    }

    public static IEnumerator InitAfterAuth(System.Action callback = null) {

        var instance = BaseManager<T>.instance;
        if (instance == null) yield break;

        yield return (instance as MonoBehaviour).StartCoroutine(instance.InitializeAfterAuth(callback));

    }

    public virtual LocalizationKey GetCaption() {

        return default(LocalizationKey);

    }

    /// <summary>
    /// Default phase: waits one frame, then reports done; overrides that skip this must still
    /// invoke callback themselves.
    /// </summary>
    public virtual IEnumerator Initialize(System.Action callback) {

        yield return 0;
        
        if (callback != null) callback();

    }

    public virtual IEnumerator InitializeLate(System.Action callback) {

        yield return 0;
        
        if (callback != null) callback();

    }

    public virtual IEnumerator InitializeAfterAuth(System.Action callback) {

        yield return 0;
        
        if (callback != null) callback();

    }

    public virtual void OnCreate() {
        
    }

}

}
