/*
 * Runs a license check through a Java library on Android as a coroutine. LicenseCheck starts a
 * check, then polls IsLicenseed each frame until the value leaves 0 or TimeOut seconds pass. Any
 * result that is not positive shows a network failure dialog and starts the check again, so the
 * coroutine ends only once the result is positive. Off Android it returns at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class LicenseVerification
{
    private static readonly float TimeOut = 5.0f;
	
    private AndroidJavaObject lvlObj;
    private static AndroidJavaClass detectAndroidJNI = null;

    private float mTimeCount = 0f;

    public static bool RunningOnAndroid()
    {
        if (detectAndroidJNI == null) detectAndroidJNI = new AndroidJavaClass("android.os.Build");
        // The AndroidJavaClass is created once and kept in a static field; a non-zero raw class
        // pointer counts as running on Android.
        return detectAndroidJNI.GetRawClass() != IntPtr.Zero;
    }

    private AndroidJavaObject GetJavalvlObj()
    {
        if (lvlObj == null)
        {
            lvlObj = new AndroidJavaObject("com.lvl.LicenseVerificationLibrary");
        }
        return lvlObj;
    }

    public IEnumerator LicenseCheck(PreBoot prepareController)
    {
        if (!LicenseVerification.RunningOnAndroid()) yield break;

        var isRetry = true;
        while (isRetry)
        {
            LicenseCheckStart();

            // ライセンス認証中かタイムアウト時間経過を待つ
            while (IsLicenseed() == 0)
            {
                this.mTimeCount += Time.deltaTime;
                // LicenseCheckStart resets mTimeCount, so each retry gets a full TimeOut.
                if (TimeOut <= this.mTimeCount) break;
                yield return null;
            }

            if (0 < IsLicenseed())
            {
                isRetry = false;
            }
            else
            {
                // 通信失敗
                yield return prepareController.ShowDialog("DIALOG_NETWORK_FAILED");
            }
        }
    }

    // ライセンス認証状態を取得
    private int IsLicenseed()
    {
        return GetJavalvlObj().Call<int>("IsLicenseed");
    }

    // ライセンス認証を開始
    private void LicenseCheckStart()
    {
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        GetJavalvlObj().Call("LicenseCheckStart", activity, ClientDefine.GOOGLEPLAY_RSA_PUBLICKEY);

        mTimeCount = 0f;
    }
}
