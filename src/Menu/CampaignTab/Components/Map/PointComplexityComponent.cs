/*
 * Shows difficulty markers for a completed mission point. Init enables each assigned marker whose
 * level is at or below the given complexity; this relies on the enum ordering Easy < Normal < Hard
 * < Expert. For example, Hard turns on easy, normal and hard and leaves expert off.
 * GetMaxComplexity returns the highest level whose marker object is assigned.
 */
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class PointComplexityComponent : WindowComponent {
        [Header("Point Complexity Component")]
        public GameObject easy;
        public GameObject normal;
        public GameObject hard;
        public GameObject expert;

        public void Init(AIComplexity complexity) {
            if (this.easy != null) this.easy.SetActive(complexity >= AIComplexity.Easy);
            if (this.normal != null) this.normal.SetActive(complexity >= AIComplexity.Normal);
            if (this.hard != null) this.hard.SetActive(complexity >= AIComplexity.Hard);
            if (this.expert != null) this.expert.SetActive(complexity >= AIComplexity.Expert);
        }

        public AIComplexity GetMaxComplexity() {
            // If no marker is assigned, Any is returned; with easy and normal assigned and hard
            // missing, the result is Normal.
            AIComplexity complexity = AIComplexity.Any;
            if (this.easy != null) complexity = AIComplexity.Easy;
            if (this.normal != null) complexity = AIComplexity.Normal;
            if (this.hard != null) complexity = AIComplexity.Hard;
            if (this.expert != null) complexity = AIComplexity.Expert;
            return complexity;
        }
    }
}
