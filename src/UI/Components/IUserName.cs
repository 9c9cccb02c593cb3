/*
 * A UI element that holds a user name, which can be set and read back.
 */
namespace BRINOLIO.UI.Components {
    public interface IUserName {

        void SetName(string name);

        string GetName();

    } // IUserName

}
