/*
 * Turns the Unity application callbacks on a scene component into static events, so code without a
 * MonoBehaviour can react to pause, focus, quit and per-frame updates. Handlers on OnUpdateOnce
 * run in the next Update and are then dropped.
 */
using System;
using UnityEngine;

public class LifecycleEvent : MonoBehaviour
{
    public static event System.Action OnUpdate;
    public static event System.Action OnUpdateOnce;
    public static event System.Action OnSuspend;
    public static event System.Action OnResume;
    public static event System.Action OnFocus;
    public static event System.Action OnBlur;
    public static event System.Action OnQuit;

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (OnSuspend != null)
            {
                OnSuspend.Invoke();
            }
        }
        else
        {
            if (OnResume != null)
            {
                OnResume.Invoke();
            }
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            if (OnFocus != null)
            {
                OnFocus.Invoke();
            }
        }
        else
        {
            if (OnBlur != null)
            {
                OnBlur.Invoke();
            }
        }
    }

    void OnApplicationQuit()
    {
        if (OnQuit != null)
        {
            OnQuit.Invoke();
        }
    }

    void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate.Invoke();
        }

        if (OnUpdateOnce != null)
        {
            OnUpdateOnce.Invoke();
            // The event is cleared after it is invoked, which also drops any handler added to
            // OnUpdateOnce during this invocation.
            OnUpdateOnce = null;
        }
    }
}
