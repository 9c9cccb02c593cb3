// Stand-in for Unity UI Extensions (UIFlippable): written from the game's calls; not the library's code.
namespace UnityEngine.UI {

    /// <summary>Flips the graphic on its object horizontally and/or vertically.</summary>
    [DisallowMultipleComponent]
    public class UIFlippable : MonoBehaviour {

        [SerializeField] private bool m_Horizontal = false;
        [SerializeField] private bool m_Vertical = false;

        public bool horizontal {
            get { return this.m_Horizontal; }
            set { this.m_Horizontal = value; }
        }

        public bool vertical {
            get { return this.m_Vertical; }
            set { this.m_Vertical = value; }
        }

    }

}
