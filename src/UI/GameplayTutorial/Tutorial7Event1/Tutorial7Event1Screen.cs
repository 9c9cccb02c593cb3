/*
 * A tutorial screen that completes when the battle AI raises onShowNextTutorialPanel. The listener
 * is added at show begin and removed at hide end, and both steps are skipped when no battle is
 * current.
 */
namespace BRINOLIO.UI.GameplayTutorial.Tutorial7Event1
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;

    public class Tutorial7Event1Screen : TutorialScreenBase
    {
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            if (Battle.current == null)
                return;

            Battle.current.ai.onShowNextTutorialPanel.AddListener(this.OnEvent);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current == null)
                return;

            Battle.current.ai.onShowNextTutorialPanel.RemoveListener(this.OnEvent);
        }

        private void OnEvent()
        {
            this.Complete();
        }
    }
}
