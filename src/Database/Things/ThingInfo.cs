namespace BRINOLIO.Database.Things
{
    using UnityEngine.UI.Windows;

    /// <summary>
    /// Database entry of a trophy type: the type name the server sends, the full names of the
    /// payload class (classTypeTO) and of the data class built from it (classType), and the view
    /// shown for it.
    /// </summary>
    public class ThingInfo : DatabaseItem<ThingInfo>
    {
        public string type;
        public string classTypeTO;
        public string classType;
        public ResourceAuto view;
    }
}
