/*
 * Empty container type that the skill tip screen derives from, adding no members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Other.SkillTipWindow {
	public class SkillTipWindowScreenBase : UnityEngine.UI.Windows.Types.Container {
	}
}
