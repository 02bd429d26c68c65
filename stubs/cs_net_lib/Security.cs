// Stand-in for cs_net_lib's Security, the maker's licence check. It stands for a licence server
// that always refuses: ObtainPermission returns false every time and says so on standard error.
using System;

namespace cs_net_lib
{
	public class Security
	{
		private static Security _Instance;

		public string SecretProgramNameString;
		public string SecretVersionNumberString;

		public static Security GetInstance()
		{
			if (_Instance == null)
			{
				_Instance = new Security();
			}
			return _Instance;
		}

		public bool ObtainPermission(bool Interactive)
		{
			Console.Error.WriteLine("The licence for " + SecretProgramNameString + " " + SecretVersionNumberString + " was refused.");
			return false;
		}
	}
}
