using ElbeRix.Unity;
using System.Collections;
using UnityEngine;

/// <summary>
/// UI input lock. The lock is TouchInput's nested lock counter.
/// </summary>
public class MCUIManager : MonoBehaviour
{
	private static MCUIManager instance;

	// ForceUnlockInput bumps this so timed unlocks started before it don't unlock again.
	private int unlockGeneration;

	//シーン上に存在しない場合作る
	public static MCUIManager SharedInstance
	{
		get { return MCService.Get(ref instance); }
	}

	/// <summary>
	/// Nested like TouchInput.IsLock: each true needs a false.
	/// </summary>
	public bool LockInput
	{
		set { TouchInput.IsLock = value; }
	}

	public void ForceUnlockInput()
	{
		++unlockGeneration;
		TouchInput.Initialize();
	}

	public void LockInputFor(float seconds)
	{
		LockInput = true;
		StartCoroutine(UnlockAfter(seconds, unlockGeneration));
	}

	private IEnumerator UnlockAfter(float seconds, int generation)
	{
		yield return new WaitForSeconds(seconds);
		if (generation == unlockGeneration)
		{
			LockInput = false;
		}
	}
}
