/*
 * A retry-or-title dialog opened from prefab 4 above the UI layer without hiding the dialog
 * beneath. It closes with Retry or Title for the caller's OnCloseEvent to act on.
 */
using UnityEngine;


public class RetryDialog : Dialog
{
    public static RetryDialog Open()
    {
        return Dialog.Open<RetryDialog>(4, false, false);
    }

    public void OnTapButtonRetry()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        Close(ButtonTypes.Retry);
    }

    public void OnTapButtonTitle()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        Close(ButtonTypes.Title);
    }
}
