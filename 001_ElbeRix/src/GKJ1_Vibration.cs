/*
 * Vibrates the device only if saved settings allow it and the hardware supports it.
 */
using UnityEngine;

public class GKJ1_Vibration {

	public static void DoVibrate()
	{
		var bVibration = SaveData.System.EnabledViblation;
		
		if( !SystemInfo.supportsVibration )
		{
			bVibration = false;
		}
		
		if( bVibration )
		{
			Handheld.Vibrate();
		}
	}

}
