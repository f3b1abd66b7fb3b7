/// <summary>
/// The on-screen pad that stands for the DS pad. None is shown, so there is no input to stop and no
/// lock to count.
/// </summary>
public static class VirtualPadInput
{
	public static void StopInput()
	{
	}

	public static void ClearLockCount()
	{
	}
}
