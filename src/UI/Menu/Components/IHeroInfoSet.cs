/*
 * A UI component that is given a HeroInfo to show.
 */
using BRINOLIO.Database;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components {
    public interface IHeroInfoSet : IComponent {
        
        void SetInfo(HeroInfo info);
        
    } // IHeroInfoSet

}
