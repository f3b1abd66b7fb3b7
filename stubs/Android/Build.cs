// Stand-in for the Android Java class android.os.Build, reached through AndroidJavaClass by name.
// The game only asks whether the class exists (it exists on Android), so it holds nothing.
namespace android.os
{
	public class Build
	{
	}
}
