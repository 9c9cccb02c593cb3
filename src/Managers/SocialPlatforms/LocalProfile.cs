/*
 * Re-exposes LocalUser's binData, chests and shop as concrete types; a mismatched stored type
 * yields null.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
	public class LocalProfile : LocalUser
	{
		new public BinDataEditable binData { get { return base.binData as BinDataEditable; } }

		new public ProfileChests chests { get { return base.chests as ProfileChests; } }

		new public ProfileShop shop { get { return base.shop as ProfileShop; } }
	}
}
