/*
 * Static Show entry point whose body is empty, so calls do nothing.
 */
namespace ME.iOS
{
	public class MEUnityRateUs
	{
		public static void Show()
		{
		}
	}
}
