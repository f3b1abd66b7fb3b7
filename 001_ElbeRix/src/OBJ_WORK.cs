/*
 * Keeps the state of one game object as plain fields plus a 16-byte free_ buffer. Several view
 * classes read and write that buffer as bytes, shorts or uints. Each view holds the owning work
 * and works on its buffer directly, and a new view is made on every property access. The views
 * overlap, so bytes 0–3 are at once free32[0], udewa_y, seal's two ushorts and expl's first four
 * bytes. Clear zeroes everything, and CopyTo copies every field into another work.
 */
using UnityEngine;
using System;

/// <summary>
/// gs_obj_work.cs [Windows_Debug]から移植
/// </summary>

[Serializable]
public class OBJ_WORK
{
	public class union_free32
	{
		private OBJ_WORK pObjWk;
		public union_free32( OBJ_WORK pObj )
		{
			pObjWk = pObj;
		}

    	/// <summary>
    	/// Slot index covers bytes index·4 to index·4+3, so only 0–3 fit the 16-byte buffer, and
    	/// any other index throws. Values use BitConverter's machine byte order.
    	/// </summary>
    	public uint this[int index]
    	{
        	get { return BitConverter.ToUInt32(pObjWk.free_ , index*4); }
        	set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , index*4 , 4); }
    	}
	}

	/// <summary>
	/// Bytes 0–7 are single-byte fields, and bytes 8–15 are four shorts.
	/// </summary>
	public class union_EXPL_WK
	{
		private OBJ_WORK pObjWk;
		public union_EXPL_WK( OBJ_WORK pObj )
		{
			pObjWk = pObj;
		}

		// フラグ
		public byte status
		{
			get { return pObjWk.free_[0]; }
			set { pObjWk.free_[0] = value; }
		}
		public byte id
		{
			get { return pObjWk.free_[1]; }
			set { pObjWk.free_[1] = value; }
		}
		public byte dir
		{
			get { return pObjWk.free_[2]; }
			set { pObjWk.free_[2] = value; }
		}
		public byte speed
		{
			get { return pObjWk.free_[3]; }
			set { pObjWk.free_[3] = value; }
		}
		public byte dot
		{
			get { return pObjWk.free_[4]; }
			set { pObjWk.free_[4] = value; }
		}
		public byte angle
		{
			get { return pObjWk.free_[5]; }
			set { pObjWk.free_[5] = value; }
		}
		public byte angle0
		{
			get { return pObjWk.free_[6]; }
			set { pObjWk.free_[6] = value; }
		}
		public byte speed_r
		{
			get { return pObjWk.free_[7]; }
			set { pObjWk.free_[7] = value; }
		}
		public short posX
		{
			// posX covers bytes 8–9, which is also the low half of free32[2] and udewa_pltt_size.
			get {return BitConverter.ToInt16(pObjWk.free_ , 8); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 8 , 2); }
		}
		public short posY
		{
			get { return BitConverter.ToInt16(pObjWk.free_ , 10); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 10 , 2); }
		}
		public short posX_old
		{
			get { return BitConverter.ToInt16(pObjWk.free_ , 12); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 12 , 2); }
		}
		public short posY_old
		{
			get { return BitConverter.ToInt16(pObjWk.free_ , 14); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 14 , 2); }
		}
	}
	/// <summary>
	/// seqPl and seqId cover bytes 0–1 and 2–3, the same bytes as free32[0] and udewa_y.
	/// </summary>
	public class union_SEAL_WK 
	{
		private OBJ_WORK pObjWk;
		public union_SEAL_WK( OBJ_WORK pObj )
		{
			pObjWk = pObj;
		}

		public ushort seqPl
		{
			get { return BitConverter.ToUInt16(pObjWk.free_ , 0); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 0 , 2); }
		}
		public ushort seqId
		{
			get { return BitConverter.ToUInt16(pObjWk.free_ , 2); }
			set { Array.Copy(BitConverter.GetBytes(value) , 0 , pObjWk.free_ , 2 , 2); }
		}
	}

	// オブジェクト種類
	public byte				ot_level; // オートレベル
	public byte				kind;	  // アプリ側での
	public byte				id;
	public uint 			be_flag;			// オブジェをアニメ可能にするフラグ
	public readonly GS_CellAnimCtrl	pCellAnim		= new GS_CellAnimCtrl();		// セルアニメコントローラ
	public object			pPrt;				// 親ワーク
	public object			pTgt;				// 汎用

	public byte 		rno0;				// ルーチン＿ナンバー０
	public byte 		rno1;				// ルーチン＿ナンバー１
	public byte 		cnt0;				// カウンター０
	public byte 		cnt1;				// カウンター１
	public uint 		timer;				// カウンター

	public ushort 			obj_id;				// オブジェクトＩＤ
	public ushort 			seq_no;				// シーケンスナンバー
	public byte			player_id;			// プレイヤで操作せが参照される 0:プレイヤー1 1:プレイヤー2
	public byte			hv_flip;			// 反転指定
	public byte			effect_type;		///< エフェクトタイプ
	public byte			effect_level;		///< エフェクト種類

	public short			pos_x;				// X座標
	public short			pos_y;				// Y座標

	// リメイク版で追加分
	public ushort			Bg_no;				// ワークが所属してるレイヤー(BGor画面下のプレイヤー操作するとこ)
	public ushort			Room;				// ワークが所属している該当するBG	(とんかちに必要)

	// ユニオン
	// 32bit型
	// gs_udewa.cより
	public union_free32 free
	{
		// free and free32 both return a new view over the same buffer, so they are
		// interchangeable.
		get { return new union_free32(this); }
	}
	public union_free32 free32
	{
		get { return new union_free32(this); }
	}
	public union_SEAL_WK seal
	{
		get{ return new union_SEAL_WK(this); }
	}
	public union_EXPL_WK expl
	{
		get{ return new union_EXPL_WK(this); }
	}

	protected byte[] free_ = new byte[16];		///< ワーク全体
	
	public uint udewa_y
	{
		// The four udewa properties map to slots 0–3, which are bytes 0–3, 4–7, 8–11 and 12–15.
		get{ return free[0]; }
		set{ free[0] = value; }
	}
	public uint udewa_click
	{
		get{ return free[1]; }
		set{ free[1] = value; }
	}
	public uint udewa_pltt_size
	{
		get{ return free[2]; }
		set{ free[2] = value; }
	}
	public uint udewa_pltt_stat
	{
		get{ return free[3]; }
		set{ free[3] = value; }
	}

	public void ResetEffectFunc()
	{
		// Shader parameters are reset only when the cell animation controller has an animCtrl.
		if(pCellAnim.animCtrl != null)
		{
			pCellAnim.animCtrl.ResetShaderParameter(true);
		}
	}

	public void Clear()
	{
		ot_level	= 0;
		kind		= 0;
		id			= 0;
		be_flag		= 0;
		// pCellAnim is readonly, so it is cleared in place rather than replaced.
		pCellAnim.Clear();
		pPrt		= null;
		pTgt		= null;
		rno0		= 0;
		rno1		= 0;
		cnt0		= 0;
		cnt1		= 0;
		timer		= 0;
		obj_id		= 0;
		seq_no		= 0;
		player_id	= 0;
		hv_flip		= 0;							// 反転指定
		effect_type	= 0;
		effect_level= 0;
		pos_x		= 0;
		pos_y		= 0;
		Bg_no		= 0;							// ワークが所属してるレイヤー(BGor画面下のプレイヤー操作するとこ)
		Room		= 0;							// ワークが所属している該当するBG	(とんかちに必要)
		Array.Clear(free_ ,0 ,free_.Length);
	}
	/// <summary>
	/// pPrt and pTgt copy only the reference. The cell animation state and the free_ bytes are
	/// copied into the objects dst already owns, so views made on dst read the same values.
	/// </summary>
	public void CopyTo(OBJ_WORK dst)
	{
		dst.ot_level	 = ot_level;
		dst.kind		 = kind;
		dst.id			 = id;
		dst.be_flag		 = be_flag;
		pCellAnim.CopyTo(dst.pCellAnim);
		dst.pPrt		 = pPrt;
		dst.pTgt		 = pTgt;
		dst.rno0		 = rno0;
		dst.rno1		 = rno1;
		dst.cnt0		 = cnt0;
		dst.cnt1		 = cnt1;
		dst.timer		 = timer;
		dst.obj_id		 = obj_id;
		dst.seq_no		 = seq_no;
		dst.player_id	 = player_id;
		dst.hv_flip		 = hv_flip;
		dst.effect_type	 = effect_type;
		dst.effect_level = effect_level;
		dst.pos_x		 = pos_x;
		dst.pos_y		 = pos_y;
		dst.Bg_no		 = Bg_no;
		dst.Room		 = Room;
		free_.CopyTo(dst.free_ , 0);
	}
};
