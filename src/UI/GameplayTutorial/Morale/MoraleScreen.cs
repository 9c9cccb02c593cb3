/*
 * A tutorial screen that completes once a reported morale value reaches minValue. It listens to
 * the gameplay onMoraleChanged event only between show begin and hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.Morale
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.UI.GameplayTutorial;

    public class MoraleScreen : TutorialScreenBase
    {
        private Player player;
        /// <summary>
        /// This is the threshold compared with &gt;=. Calling OnParametersPass without a minValue
        /// sets it to 0, not 1000.
        /// </summary>
        public float minValue = 1000f;

        public void OnParametersPass(Player player = null, float minValue = 0f)
        {
            this.player = player;
            this.minValue = minValue;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.player = Battle.current.players.me;
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.player = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.gameplay.onMoraleChanged.AddListener(this.OnMoraleChanged);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.gameplay.onMoraleChanged.RemoveListener(this.OnMoraleChanged);
        }

        private void OnMoraleChanged(Player player, float value)
        {
            if (value >= this.minValue)
            {
                // A null player accepts a change from any player; otherwise only the stored player
                // counts. For example, with minValue 1000 a change to 999 is ignored and a change
                // to 1000 completes.
                if (this.player == null || this.player == player)
                    this.Complete();
            }
        }
    }
}
