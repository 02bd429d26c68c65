// Stand-in for cs_net_lib's CSLocalization, the maker's translation of texts into the user's
// language. The stand-in has no message files: a text comes back as it is.
namespace cs_net_lib
{
	public class CSLocalization
	{
		public CSLocalization(string MessageFile)
		{
		}

		public string GetText(string Text)
		{
			return Text;
		}
	}
}
