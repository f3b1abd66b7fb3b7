/// <summary>
/// Holds one display flag, set by the second constructor or left at zero.
/// </summary>
public class REMARK_DATA
{
	// ==============================================
	//!	@brief	備考情報
	//==============================================
	public uint type;             // 表示フラグ

	public REMARK_DATA() {}
	public REMARK_DATA(uint type) { this.type = type; }
}
