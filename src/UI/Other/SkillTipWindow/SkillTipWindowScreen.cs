/*
 * Concrete skill tip screen that adds nothing to its base class.
 */
namespace BRINOLIO.UI.Other.SkillTipWindow {
	public class SkillTipWindowScreen : SkillTipWindowScreenBase {}
}
