using System;

namespace BRINOLIO.Gameplay.Modules {

    /// <summary>
    /// A battle module as the battle drives it, in the battle's module order: loading with its
    /// progress, the start, ticks scaled by the module's group, frames, pause and unloading.
    /// </summary>
    public interface IModule {

        ModuleBase.ModuleGroup group { get; }

        void OnLoadBegin(Action callback);

        void OnLoadEnd();

        void OnBattleStarted();

        void OnUnload(Action callback);

        void AdvanceTick(float deltaTime);

        void Update(float deltaTime);

        void OnPreRender();

        void SetPause(bool paused);

        int GetLoadingFrames();

        void LoadingRegisterCallback(Action onProgressChanged);

        float GetLoadingProgress();

    }

}
