// エラーのタイプ
public enum AppErrorType {
    /// <summary>
    /// None is value 0, so a default-initialized AppErrorType means no error.
    /// </summary>
    None,
    Fatal,						// 致命的
    LackOfLocalStorage,			// ローカルストレージ容量不足
}
