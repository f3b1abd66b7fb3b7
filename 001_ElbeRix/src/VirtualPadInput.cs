/// <summary>
/// The on-screen pad that would stand for the DS pad. Nothing shows or reads one, so there is no
/// input to stop and no lock to count.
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
