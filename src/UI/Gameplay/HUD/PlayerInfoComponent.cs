using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.Components;
using BRINOLIO.UI.Character.Chooser;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// HUD entry for one player: flag, name or stat log, skills, ally and crown markers, and the
    /// defeat overlays.
    /// </summary>
    public class PlayerInfoComponent : WindowComponent, IUserName
    {
        [Header("Player Info")]
        public LinkerComponent playerFlagLink;
        public LinkerComponent playerNameLink;
        public LinkerComponent playerSkillsLink;
        public ImageComponent playerAlly;
        public ImageComponent playerCrown;
        public ImageComponent deadSurrender;
        public ImageComponent deadDisconnected;
        public Animator onSkillUsedContainer;
        public Image skillUsedColored;
        public Image skillUsedColoredAdd;
        public ME.ParticleSystemCached psColored;

        private ImageComponent playerFlag;
        private UserNameComponent playerName;
        private HeroSkillsComponent playerSkills;

        private Player player;
        private bool _logVisible;
        /// <summary>
        /// While true, LateUpdate overwrites the name every frame with a stat line; turning it off
        /// puts the player's real name back.
        /// </summary>
        public bool logVisible
        {
            get { return this._logVisible; }
            set
            {
                this._logVisible = value;
                if (value == false && this.player != null)
                {
                    this.SetName(this.player.name);
                }
            }
        }

        /// <summary>
        /// The flag and name links are used without a null check, so both must be set; the skills
        /// link is optional.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            this.playerFlagLink.Get(ref this.playerFlag);
            this.playerNameLink.Get(ref this.playerName);

            if (this.playerSkillsLink != null)
            {
                this.playerSkillsLink.Get(ref this.playerSkills);
            }
        }

        /// <summary>
        /// Only the death listener is removed here; the skill-used listener added in SetPlayer
        /// stays on the player.
        /// </summary>
        public override void OnDeinit(System.Action callback)
        {
            if (this.player != null)
            {
                this.player.onDeadChanged.RemoveListener(this.UpdateDeath);
            }

            base.OnDeinit(callback);
        }

        /// <summary>
        /// Each part stays visible unless its "No" flag is set, except that the "ShowMy" flag keeps
        /// it for a local human player. Needs SetPlayer first, and playerSkills is not null-checked
        /// here.
        /// </summary>
        public void ApplyBattleFlags(BRINOLIO.Gameplay.BattleFlags prefs)
        {
            this.playerSkills.ShowHide(!prefs.ContainsMask(BRINOLIO.Gameplay.BattleFlags.NoSkills) || (prefs.ContainsMask(BRINOLIO.Gameplay.BattleFlags.ShowMySkills) && this.player.isLocal && !this.player.isBot));
            this.ShowHide(!prefs.ContainsMask(BRINOLIO.Gameplay.BattleFlags.NoHeroes) || (prefs.ContainsMask(BRINOLIO.Gameplay.BattleFlags.ShowMyHero) && this.player.isLocal && !this.player.isBot));
        }

        /// <summary>
        /// Expects the links to be resolved by OnInit already. Each call adds listeners again
        /// without removing the old ones, so call it once per player.
        /// </summary>
        public void SetPlayer(Player player)
        {
            const bool defaultAlliance = true;
            this.player = player;
            this.player.onDeadChanged.AddListener(this.UpdateDeath);
            this.player.onSkillUsed.AddListener(OnSkillUsed);

            if (skillUsedColored != null) skillUsedColored.color = this.player.GetBackgroundColor();
            if (skillUsedColoredAdd != null) skillUsedColoredAdd.color = this.player.GetBackgroundColor();
            if (psColored != null) psColored.startColor = this.player.GetBackgroundColor();

            this.playerFlag.SetImage(this.player.info.flag);
            this.SetName(player.name);

            if (this.playerSkills != null) this.playerSkills.Init(this.player);
            // The ally marker shows only in COOP mode and only when this player is allied with the
            // local player.
            this.playerAlly.ShowHide((Battle.current.parameters.common.mode == BRINOLIO.Database.Map.Mode.COOP &&
                BRINOLIO.Gameplay.Battle.current.players.InAlliance(player, BRINOLIO.Gameplay.Battle.current.players.me) == defaultAlliance));
            this.playerCrown.ShowHide(BRINOLIO.Gameplay.Battle.current.HasWinMode(BRINOLIO.Gameplay.Modules.Mods.ModType.KingOfTheHill));
            this.playerCrown.SetColor(this.player.GetBackgroundColor());
            // Sets the defeat overlays right away, since onDeadChanged only reports later changes.
            this.UpdateDeath();
        }

        private void OnSkillUsed(Player player, SkillItem skillItem)
        {
            this.onSkillUsedContainer.Play("SkillUse");
        }

        /// <summary>
        /// A dead player shows exactly one overlay: disconnected if the defeat status is
        /// Disconnect, surrender for any other status.
        /// </summary>
        public void UpdateDeath()
        {
            if (this.player.dead)
            {
                this.deadSurrender.ShowHide(this.player.defeatStatus != Battle.Results.DefeatStatus.Disconnect);
                this.deadDisconnected.ShowHide(this.player.defeatStatus == Battle.Results.DefeatStatus.Disconnect);
            }
            else
            {
                this.deadSurrender.Hide();
                this.deadDisconnected.Hide();
            }
        }

        public void SetName(string name)
        {
            this.playerName.SetName(name);
        }

        public string GetName()
        {
            return this.playerName.GetName();
        }

        public virtual void LateUpdate()
        {
            this.ShowLog();
        }

        /// <summary>
        /// Debug line, updated only while the battle has started. Stars is the whole star count
        /// plus the partial progress, so 2 stars at 0.4 prints 2.4.
        /// </summary>
        private void ShowLog()
        {
            if (!this.logVisible || this.player == null) return;
            if (BRINOLIO.Gameplay.Battle.current == null || BRINOLIO.Gameplay.Battle.current.status != BRINOLIO.Gameplay.Battle.Status.Started) return;

            var shield = this.player.GetShieldCoefficient(null);
            var damage = this.player.GetDamageCoefficient();
            var speed = this.player.GetSpeedCoefficient(false);
            var morale = this.player.GetMoralePoints();

            int starCount;
            float starProgress;
            this.player.GetMoraleProgress(out starCount, out starProgress);

            var fmt = string.Format("<color=white>Attack: {0:0.##}</color> <color=orange>Defence: {1:0.##}</color> <color=cyan>Speed: {2:0.##}</color> <color=yellow>Morale: {3:0.##}</color> <color=Red>Stars: {4:0.##}</color>", damage, shield, speed, morale, (starCount + starProgress));
            this.SetName(fmt);
        }

        public HeroSkillsComponent GetPlayerSkills()
        {
            return this.playerSkills;
        }
    }
}
