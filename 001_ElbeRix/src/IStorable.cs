using System.IO;

/// <summary>
/// 保存可能インターフェイス
/// </summary>
public interface IStorable {
    /// <summary>
    /// データのクリア
    /// </summary>
    void Clear();

    /// <summary>
    /// データを保存する
    /// </summary>
    bool Save(BinaryWriter writer);

    /// <summary>
    /// データを読み込む
    /// </summary>
    bool Load(BinaryReader reader);
}
