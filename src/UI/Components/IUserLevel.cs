/*
 * A UI element updated from a raw experience value.
 */
namespace BRINOLIO.UI.Components {
    public interface IUserLevel {

        void SetExperience(int experience);

    } // IUserLevel

}
