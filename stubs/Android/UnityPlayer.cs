// Stand-in for the Android Java class com.unity3d.player.UnityPlayer: the player's current
// activity, which plug-ins are handed.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static object currentActivity = new object();
	}
}
