/*
 * Owns the stack of open dialogs and the prefab table they are created from. Awake registers this
 * holder with Dialog.Initialize and OnDestroy clears it, so Dialog's static members work only
 * while one holder is alive. Dialog.Open pushes each new dialog and Dialog.Close pops it. Push
 * tells the covered dialog to hide or dim, and Pop destroys the top dialog and shows the one
 * beneath again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DialogDataHolder : MonoBehaviour
{
    [SerializeField]
    private GameObject[] dialogPrefabs;

    private Stack<Dialog> stack;

    public int DataCount { get { return stack.Count; } }

    private void Awake()
    {
        stack = new Stack<Dialog>(4);

        Dialog.Initialize(this);
    }

    private void OnDestroy()
    {
        Dialog.Initialize(null);
    }

    /// @brief スタックにプッシュする
    ///        プッシュの前に、現ダイアログの表示/スクリーンカバーを整理・設定する。
    /// @param dialog        プッシュのダイアログ
    /// @param isHideCurrent 現ダイアログを隠すか
    public void Push(Dialog dialog, bool isHideCurrent)
    {
        // 現ダイアログのインフォメーションメソッドを実行。
        if (stack.Count > 0)
        {
            var current = stack.Peek();
            current.OnOverlap(isHideCurrent);
        }
        
        // ヒエラルキーに設定
        dialog.transform.SetParent(transform, false);

        // 「網」「暗幕」の描画順と隠しの表示処理
        Vector3 pos = dialog.transform.localPosition;
        // The z offset is taken from the count before the push: the first dialog gets 0, the
        // second -100 and the third -200, so each newer dialog sits in front.
        pos.z = -100 * stack.Count;
        dialog.transform.localPosition = pos;

        stack.Push(dialog);
    }


    /// @brief スタックからポップする
    ///        ポップした後に、現ダイアログの表示/スクリーンカバーを整理・設定する。
    public void Pop()
    {
        var dialog = stack.Pop();
        dialog.OnDispose();
        Destroy(dialog.gameObject);

        // When the last dialog is popped, no dialog is left to restore.
        if (stack.Count == 0) {
            return;
        };

        var current = stack.Peek();
        // Reactivated before OnCurrent, because OnOverlap(true) may have deactivated it when it
        // was covered.
        current.IsActive = true;
        current.OnCurrent();
    }


    /// @brief 最上端のダイアログを取得する
    public Dialog Peek()
    {
        // Stack.Peek throws on an empty stack, which is why Dialog.IsCurrent checks Exists first.
        return stack.Peek();
    }


    public GameObject GetDialogPrefab(int index)
    {
        // The index is the dialog number passed to Dialog.Open: 2 for LoadDialog, 3 for
        // OptionDialog and 4 for RetryDialog.
        return dialogPrefabs[index];
    }
}
