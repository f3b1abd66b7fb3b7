using System;
using UnityEngine;

using Unity.Widget;


/// <summary>
/// Base for modal dialogs stacked in DialogDataHolder. Opening one pauses the main loop and
/// disposing one resumes it.
/// </summary>
public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Flags, so values combine with OR; YesNo is Yes | No.
    /// </summary>
    [Flags]
    public enum ButtonTypes
    {
        None    = 0, //!< ボタンなし
        OK      = 1, //!< OKボタン
        Yes     = 2, //!< Yesボタン
        No      = 4, //!< Noボタン
        Back    = 8, //!< Backボタン

        Title   = 256, //!< タイトルボタン
        Option  = 512, //!< オプションダイアログ
        Retry   = 1024, //!< リトライダイアログ
        Purchase  = 2048, //!< 課金ダイアログ

        YesNo = Yes | No,
    };

    /// <summary>
    /// Prefab indices in DialogDataHolder. Load (2), Option (3) and Retry (4) are opened by number.
    /// </summary>
    public enum Type
    {
        SYSTEM  = 0, //!< システムダイアログ
        FULL    = 1, //!< 全画面ダイアログ（セーブ）
    };


    [SerializeField]
    protected UISprite fullScreenCover;

    protected static DialogDataHolder   dataHolder;
    protected               UIPanel     uiPanel;


    // プロパティ
    public static bool Exists { get { return dataHolder.DataCount > 0; } }

    // A dialog closed this frame still gets its Update, with the stack maybe empty.
    public bool IsCurrent { get { return Exists && dataHolder.Peek() == this; } }

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }


    // イベント
    public event Action<ButtonTypes> OnCloseEvent;


    // 保有オブジェクト
    public static void Initialize( DialogDataHolder dialogData )
    {
        dataHolder = dialogData;
    }


    /// @brief ダイアログを開く
    /// @param ダイアログ種の定数 ダイアログ種の定数
    /// @param isUnderFade レイヤーを指定。   true = フェード未満 / false = UI以上
    /// @param isHideCurrent 現在のダイアログを非アクティブにするか
    protected static T Open<T>( int dialogID, bool isUnderFade = true, bool isHideCurrent = true, float inputLockTime = 0.5f ) where T : Dialog
    {
        // dialogID indexes the holder's prefab array. The prefab needs both a T component and a
        // UIPanel.
        T dialog = Instantiate(dataHolder.GetDialogPrefab(dialogID)).GetComponent<T>();

        dataHolder.Push(dialog, isHideCurrent);

        GKJ1Core.IsNitroMainLoopPause = true;
         
        dialog.uiPanel  = dialog.gameObject.GetComponent<UIPanel>();
        // Push has already counted this dialog. For example, a second dialog gets depth 200 under
        // the fade and 1200 above the UI.
        dialog.uiPanel.depth = ( isUnderFade ? 0 : 1000 ) + 100 * dataHolder.DataCount;

        dialog.OnCreate();

        // Locks input and the back key briefly so the tap that opened the dialog can't reach it.
        MCUIManager.SharedInstance.LockInputFor( inputLockTime );
        AndroidBackKey.Block(1f);
        return dialog;
    }

    public static float GetCurrentDialogPosZ()
    {
        return dataHolder.Peek().transform.localPosition.z;
    }

    /// @brief ダイアログを閉じる
    public virtual void Close( ButtonTypes tapButton )
    {
        // Handlers run after the pop, so a dialog they open stacks on the one beneath this.
        dataHolder.Pop();

        if( OnCloseEvent != null )
        {
            OnCloseEvent( tapButton );
        }
        AndroidBackKey.Block(1f);
    }


    /// @brief ダイアログが生成された時に発生
    public virtual void OnCreate()
    {
    }


    /// @brief 直前のダイアログに閉じられるのを隠れるのをサポートするデリゲートメソッド
    /// @param isHide 表示を隠れているかどうか
    public virtual void OnOverlap( bool isHide )
    {
        // Hiding turns off the whole dialog; otherwise only its full-screen cover goes.
        if( isHide )
        {
            IsActive = false;
        }
        else
        {
            // 無い値を渡したら無視するようにした。
            if ( fullScreenCover != null )
                fullScreenCover.gameObject.SetActive( false );
        }
    }


    /// @brief 直前のダイアログに閉じられたのをサポートするデリゲートメソッド
    public virtual void OnCurrent()
    {
        if( !IsActive ) IsActive = true;

        // 無い値を渡したら無視するようにした。
        if ( fullScreenCover != null )
            fullScreenCover.gameObject.SetActive( true );
    }


    public virtual void OnDispose()
    {
        GKJ1Core.IsNitroMainLoopPause = false;
    }
}
