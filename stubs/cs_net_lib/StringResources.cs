// Stand-in for cs_net_lib's StringResources, where the maker's code keeps its own strings behind
// numbers. None is decoded: the number comes back as text, so each string stays distinct.
using System.Globalization;

namespace cs_net_lib
{
	public static class StringResources
	{
		public static string GetStringResource(int Number)
		{
			return Number.ToString(CultureInfo.InvariantCulture);
		}
	}
}
