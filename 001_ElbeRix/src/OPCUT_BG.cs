// opcut_bg(背景表示)
public class OPCUT_BG : IStorable
{
	public uint Plane;		// 表示面(BG ON Control)
	public uint type;		// BG描画モード (動きあり/なし)
	public uint ncg;		// 開始CG
	public uint nsc;		// 開始SC
	public uint ncl;		// 開始CL
	public uint fadespd;	// フェード処理スピード
	public int fadenow;		// 現フェード値
	public short mx;		// 移動最大値
	public short my;		// 移動最大値(Y)
	public uint movespd;	// 動き
	public int dx;			// 移動値
	public int dy;			// 移動値(縦)
	public int px;			// 位置X
	public int py;		// 位置Y
	public bool wait;		// wait関数
	public bool move;		// 動き有り無し
	
	/// <summary>
	/// Leaves every field at zero or false, the same values that Clear sets.
	/// </summary>
	public OPCUT_BG() 
	{
	}

	public void Clear() 
	{
		Plane = 0;
		type = 0;
		ncg = 0;
		nsc = 0;
		ncl = 0;
		fadespd = 0;
		fadenow = 0;
		mx = 0;
		my = 0;
		movespd = 0;
		dx = 0;
		dy = 0;
		px = 0;
		py = 0;
		wait =false;
		move =false;
	}

	/// <summary>
	/// The layout is six uints, an int, two 2-byte shorts, a uint, four ints and two 1-byte bools,
	/// 54 bytes per entry. Load reads the same widths in the same order, so a type change on either
	/// side shifts every later field.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		writer.Write(Plane);
		writer.Write(type);
		writer.Write(ncg);
		writer.Write(nsc);
		writer.Write(ncl);
		writer.Write(fadespd);
		writer.Write(fadenow);
		writer.Write(mx);
		writer.Write(my);
		writer.Write(movespd);
		writer.Write(dx);
		writer.Write(dy);
		writer.Write(px);
		writer.Write(py);
		writer.Write(wait);
		writer.Write(move);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		Plane = reader.ReadUInt32();
		type = reader.ReadUInt32();
		ncg = reader.ReadUInt32();
		nsc = reader.ReadUInt32();
		ncl = reader.ReadUInt32();
		fadespd = reader.ReadUInt32();
		fadenow = reader.ReadInt32();
		mx = reader.ReadInt16();
		my = reader.ReadInt16();
		movespd = reader.ReadUInt32();
		dx = reader.ReadInt32();
		dy = reader.ReadInt32();
		px = reader.ReadInt32();
		py = reader.ReadInt32();
		wait = reader.ReadBoolean();
		move = reader.ReadBoolean();
		return true;
	}

	/// <summary>
	/// This method is named Copy, not CopyFrom; GAMESET_DATA.CopyFrom calls it for each of its two
	/// entries.
	/// </summary>
	public void Copy(OPCUT_BG src)
	{
		Plane = src.Plane;
		type = src.type;
		ncg = src.ncg;
		nsc = src.nsc;
		ncl = src.ncl;
		fadespd = src.fadespd;
		fadenow = src.fadenow;
		mx = src.mx;
		my = src.my;
		movespd = src.movespd;
		dx = src.dx;
		dy = src.dy;
		px = src.px;
		py = src.py;
		wait = src.wait;
		move = src.move;
	}
}
