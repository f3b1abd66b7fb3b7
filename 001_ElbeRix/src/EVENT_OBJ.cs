/// <summary>
///	イベントオブジェクト（視点用）
/// It holds no field and saves no bytes.
/// </summary>
public class EVENT_OBJ
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(EVENT_OBJ src)
	{
	}
}
