// Stand-in for the ads service: it never has an ad to show.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady() => false;
	}
}
