namespace BRINOLIO.Database.Skills {

    /// <summary>
    /// Generic base whose type parameter is constrained to another element type; CreateInstance has
    /// an empty body and creates nothing.
    /// </summary>
    public class SkillInfoElement<T> : SkillInfoElementBase where T : SkillInfoElementBase {

        public static void CreateInstance() {

        }

    }

}
