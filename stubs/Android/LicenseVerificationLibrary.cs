// Stand-in for the licence verification Java plug-in (com.lvl.LicenseVerificationLibrary) and
// the licence server behind it. The server is not reached: every check it starts is refused.
namespace com.lvl
{
	public class LicenseVerificationLibrary
	{
		// As the plug-in answers: 0 while checking, positive when licensed, negative when refused.
		private int status;

		public void LicenseCheckStart(object activity, string publicKey)
		{
			status = -1;
			UnityEngine.Debug.Log("LicenseVerificationLibrary: licence check refused");
		}

		public int IsLicenseed()
		{
			return status;
		}
	}
}
