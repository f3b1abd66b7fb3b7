/*
 * Wraps a loaded 3D object work in Work, whose trans, scale and rot setters keep their own copy
 * and push each value into the OBJ3D_WORK. LoadModel sets all three on a newly loaded model, and
 * Dispose hands the work back through GS_PutObj3d. Initialize only turns edge marking off, and
 * G3Ddraw does nothing.
 */
using UnityEngine;
using NitroSDK;
using NitroSDK.Components;
using CS_Vector3 = Graphics.Vector3;

public class G3DModel
{
	public class Work
	{
		public OBJ3D_WORK Obj3DWork{ get; private set; }
		public readonly GameObject Model;
		public readonly Animation Animation;
		public readonly uint FileID;

		public Work(OBJ3D_WORK wk, int fileID)
		{
			Obj3DWork = wk;
			Model = wk.mesh;
			FileID = (uint)fileID;
			// Animation comes from the first Animation component found on the mesh or its
			// children.
			Animation = Model.GetComponentInChildren<Animation>();
		}

		CS_Vector3 trans_property;
		CS_Vector3 scale_property;
		CS_Vector3 rot_property;

		public CS_Vector3 trans
		{
			get { return trans_property; }
			set
			{
				trans_property = value;
				Obj3DWork.pos = trans_property;
			}
		}
		public CS_Vector3 scale
		{
			get { return scale_property; }
			set
			{
				scale_property = value;
				// The stored scale is an offset from unit size, so (0,0,0) draws at normal size
				// and (0.5,0,0) stretches x to 1.5.
				Obj3DWork.scale = Vector3.one + scale_property;
			}
		}
		public CS_Vector3 rot
		{
			get { return rot_property; }
			set
			{
				if(value.x < 0) value.x.AddInt(360);
				if(value.y < 0) value.y.AddInt(360);
				if(value.z < 0) value.z.AddInt(360);
				if(360 <= value.x.Int) value.x.AddInt(-360);
				if(360 <= value.y.Int) value.y.AddInt(-360);
				if(360 <= value.z.Int) value.z.AddInt(-360);

				rot_property = value;
				Obj3DWork.angle = rot_property;
			}
		}

		public void Dispose()
		{
			if (Obj3DWork != null)
				AppCore.SharedInstance.Gkj1.GS_PutObj3d(Obj3DWork);
		}
	}

	public static void Initialize()
	{
		g3.G3X_EdgeMarking(false);
	}

	public static Work LoadModel(int modelFileID, CS_Vector3 scale, CS_Vector3 trans, CS_Vector3 rot)
	{
		var wk	  = Graphics.LoadModel(modelFileID);
		wk.trans  = trans;
		wk.scale  = scale;
		wk.rot	  = rot;

		return wk;
	}

	public static void G3Ddraw() {}
}
