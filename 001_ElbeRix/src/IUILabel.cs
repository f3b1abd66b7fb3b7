/*
 * A text label with settable text, font name and GameObject.
 */
using UnityEngine;

public interface IUILabel {
	string Text { get; set; }       // ラベルの文字列
	string FontName { get; }        // フォント名
    GameObject gameObject { get; }  // ゲームオブジェクト
}
