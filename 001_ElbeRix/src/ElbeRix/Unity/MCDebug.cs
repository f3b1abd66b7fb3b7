using System;
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;


namespace ElbeRix.Unity
{
    static public class MCDebug
    {
        //============================================
        // プロパティ.
        //============================================
#if _MC_ENABLE_CONSOLE_LOG_
        public static readonly bool IsEnable = true;
#else   // _MC_ENABLE_CONSOLE_LOG_
        public static readonly bool IsEnable = false;
#endif      // _MC_ENABLE_CONSOLE_LOG_
        public static Action<string> DidAssertEvent = (message) => { throw new Exception("ASSERT!! : " + message); };
        public static Action<string, string> DidUncatchedExceptionEvent;


        //============================================
        // 初期化
        //============================================
        public static void Init()
        {
            if (!IsEnable) {
                return;
            }

            //イベントリスナ登録.
            Application.logMessageReceived += LogCallbackDelegate;
        }

        //============================================
        // アサートを発行.
        //============================================
        [Conditional("_MC_ENABLE_CONSOLE_LOG_")]
        static public void Assert(bool condition, string message = null)
        {
            if (IsEnable == false)
                return;

            if(condition == false)
            {
                if(DidAssertEvent != null)
                {
                    DidAssertEvent(message);
                }else{
                    throw new Exception("ASSERT!! : " + message);
                }
            }
        }


        //============================================
        // log を発行.
        //============================================
        [Conditional("_MC_ENABLE_CONSOLE_LOG_")]
        static public void Log(string message)
        {
            Debug.Log(message);
        }


        //============================================
        // 警告を発行.
        //============================================
        [Conditional("_MC_ENABLE_CONSOLE_LOG_")]
        static public void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }


        //============================================
        // エラーを発行.
        //============================================
        [Conditional("_MC_ENABLE_CONSOLE_LOG_")]
        static public void LogError(string message)
        {
            Debug.LogError(message);
        }


        //============================================
        // エラーを発行.
        //============================================
        [Conditional("_MC_ENABLE_CONSOLE_LOG_")]
        static public void LogError(string message, UnityEngine.Object context)
        {
            Debug.LogError(message, context);
        }


        //============================================
        // キャッチされなかった例外.
        //============================================
        static private void LogCallbackDelegate(string _logString, string _stackTrace, LogType _type)
        {
            if (_type == LogType.Exception && DidUncatchedExceptionEvent != null) {
                DidUncatchedExceptionEvent(_logString, _stackTrace);
            }
        }
    }
}
