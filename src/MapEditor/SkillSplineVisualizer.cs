/*
 * Empty MonoBehaviour type in the map editor, with no members.
 */
namespace BRINOLIO.MapEditor
{
    using BRINOLIO.Gameplay.Modules.Routes;
    using UnityEngine;
    using BRINOLIO.Extensions;
    public class SkillSplineVisualizer : MonoBehaviour
    {
    }
}
