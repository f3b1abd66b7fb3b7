/// <summary>
/// The DS pad (NitroSDK.Components.pad bits). The phone has no pad and nothing reads one, so there
/// is no state to reset.
/// </summary>
public static class PadInput
{
	public static void Initialize()
	{
	}
}
