/*
 * Describes one thing by id, type string, ms value, caption, description, icon and a data string.
 */
namespace BRINOLIO.ServerApi
{
    public class ThingTO : ModelTO
    {
        public long id;
        public string type;
        public long ms;
        public string caption;
        public string description;
        public int icon;
        public string data;
    }
}
