using UnityEngine;
using NitroSDK;

/// <summary>
/// The DS display registers of the two 2D engines, handed to the screens once a logic step, and
/// the 3D models.
/// </summary>
public class Graphics
{
	/// <summary>
	/// 20.12 fixed-point number, as the DS's fx32.
	/// </summary>
	public struct Fx32
	{
		private int raw;

		public int Int { get { return raw >> 12; } }

		public void AddInt(int n)
		{
			raw += n << 12;
		}

		public static implicit operator float(Fx32 f)
		{
			return f.raw / 4096f;
		}
	}

	public struct Vector3
	{
		public Fx32 x;
		public Fx32 y;
		public Fx32 z;

		public static implicit operator UnityEngine.Vector3(Vector3 v)
		{
			return new UnityEngine.Vector3(v.x, v.y, v.z);
		}
	}

	/// <summary>
	/// One engine's registers; a new one holds the reset values (all layers off, no blend, no
	/// fade, BG2/BG3 affine at identity).
	/// </summary>
	public class Register
	{
		public uint DISPCNT;
		public ushort[] BGCNT = new ushort[4];
		public ushort BLDCNT;
		public ushort BLDALPHA;
		public ushort BLDY;
		public short MASTER_BRIGHT;
		// BG2 and BG3: PA..PD in signed 8.8, X and Y the reference point in signed 20.8
		public ushort[] PA = { 0x100, 0x100 };
		public ushort[] PB = { 0, 0 };
		public ushort[] PC = { 0, 0 };
		public ushort[] PD = { 0x100, 0x100 };
		public uint[] X = { 0, 0 };
		public uint[] Y = { 0, 0 };
	}

	public static Register Main = new Register();
	public static Register Sub = new Register();

	public static void Initialize()
	{
		Main = new Register();
		Sub = new Register();
		G3DModel.Initialize();
	}

	public void OnUpdate()
	{
		// Until the boot has made the game there are no screens.
		var gkj = AppCore.SharedInstance.Gkj1;
		if (gkj == null)
		{
			return;
		}
		Hand(gkj.G2, Main);
		Hand(gkj.G2S, Sub);
		AppCore.SharedInstance.NitroGraphic3D.IsEnableOutline = g3.EdgeMarking;
	}

	private static void Hand(NitroGraphic2D g2, Register reg)
	{
		g2.UpdateDISPCNT(reg.DISPCNT);
		g2.UpdateBG01CNT(0, reg.BGCNT[0], reg.DISPCNT);
		g2.UpdateBG01CNT(1, reg.BGCNT[1], reg.DISPCNT);
		for (int i = 0; i < 2; i++)
		{
			g2.UpdateBG23CNT((uint)(2 + i), reg.BGCNT[2 + i], reg.DISPCNT);
			g2.UpdateAffine((uint)(2 + i), reg.DISPCNT, reg.PA[i], reg.PB[i], reg.PC[i], reg.PD[i], reg.X[i], reg.Y[i]);
		}
		g2.UpdateBlend(reg.BLDCNT, reg.BLDALPHA, reg.BLDY);
		g2.UpdateBRIGHT(reg.MASTER_BRIGHT);
	}

	/// <summary>
	/// The model of that FileList entry, made under the 3D screen's model root.
	/// </summary>
	public static G3DModel.Work LoadModel(int modelFileID)
	{
		var wk = new OBJ3D_WORK();
		var prefab = Resources.Load<GameObject>(FileList.GetModelFileName(modelFileID));
		wk.mesh = (GameObject)Object.Instantiate(prefab, AppCore.SharedInstance.NitroGraphic3D.ModelRoot);
		return new G3DModel.Work(wk, modelFileID);
	}
}
