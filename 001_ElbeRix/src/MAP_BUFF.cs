/// <summary>
///	クリック移動の経路
/// It holds no field and saves no bytes.
/// </summary>
public class MAP_BUFF
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(MAP_BUFF src)
	{
	}
}
