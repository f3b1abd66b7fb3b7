/*
 * Maps packed display-control words onto Unity objects for one screen engine. UpdateDISPCNT shows
 * or hides the four BG drawers and the OBJ root. The BG control setters place each BG in depth and
 * set its texture wrap. UpdateBlend and UpdateBRIGHT turn brightness and fade values into
 * per-layer brightness, camera background colours and the MasterFade overlay colour. UpdateBlend
 * then uses BGBlendType to decide whether alpha blending is applied. Start waits one frame and
 * then resets everything to a blank state, with all layers off and no fade.
 */
using System;
using UnityEngine;
using System.Collections;
using NitroSDK;
using ElbeRix.Unity;
using ElbeRix.Unity.Nitro;

public class NitroGraphic2D : MonoBehaviour {

    public enum EngineType
    {
        A, B
    }
    public enum BlendType
    {
        DISABLE,
        ONLY_1ST,
        ENABLE,
        RESET
    }

    public EngineType Type;
    public Camera Camera;
	public Camera BackDrop;
    public UITexture MasterFade;
	public Color	MasterFadeWhiteOverride = new Color(1,1,1,1);
    public GameObject ObjRoot;
    public NitroBgDrawer[] BG = new NitroBgDrawer[4];
    public NitroBgDrawer BGExtra;
    public BlendType BGBlendType { get; set; }
    /// <summary>
    /// This searches the children again on every access, including inactive ones, and returns a new
    /// array each time.
    /// </summary>
    public NitroCellDrawer[] CellObjList { get { return ObjRoot.GetComponentsInChildren<NitroCellDrawer>(true); } }
    public float ObjBrightnessValue { get; private set; }
	
	
	public void Init()
	{
		if (BG != null)
		{
			foreach(var bgDrawer in BG)
			{
				bgDrawer.ClearBgExtra();
			}
		}
		
		if(BGExtra != null)
			BGExtra.ClearBgExtra();
	}

    private IEnumerator Start()
    {
        yield return null;
        // Passing a DISPCNT of 0 hides every BG and the OBJ root, and control words of 0 give
        // every BG priority 0. A clear colour on the white texture leaves the fade invisible.
        BGBlendType = BlendType.DISABLE;
        UpdateDISPCNT(0);
        UpdateBG01CNT(0, 0, 0);
        UpdateBG01CNT(1, 0, 0);
        UpdateBG23CNT(2, 0, 0);
        UpdateBG23CNT(3, 0, 0);
        BGExtra.Reset();
        MasterFade.mainTexture = Texture2D.whiteTexture;
        MasterFade.color = Color.clear;
    }
    public NitroCellDrawer CreateCellObj(Ipnce nce)
    {
        var go = NitroCellDrawer.CreateFrom(nce, Type);
        var drawer = go.GetComponent<NitroCellDrawer>();
        // When the created object has no NitroCellDrawer of its own, the drawer is taken from this
        // engine's off-screen renderer instead.
        if (drawer == null)
        {
            var renderer = OffScreenRendererManager.SharedInstance.GetRendererFromEngine(Type);
            drawer = renderer.GetDrawerFromGameObject(go);
        }

        ObjRoot.AddChild(go);
        return drawer;
    }
    public void ClearCellObj()
    {
        foreach (var i in CellObjList) i.Dispose();
    }

    /// <summary>
    /// Bits 8–11 switch BG0–BG3, and bit 12 switches the OBJ root. Bit 3 chooses 3D or 2D setup for
    /// BG0. For example, 0x1108 shows BG0 in 3D and the OBJ root, and hides BG1–BG3.
    /// </summary>
    public void UpdateDISPCNT(uint dispcnt)
    {
		BG[0].gameObject.SetActive( (dispcnt & 0x00000100) != 0);
		BG[1].gameObject.SetActive( (dispcnt & 0x00000200) != 0);
		BG[2].gameObject.SetActive( (dispcnt & 0x00000400) != 0);
		BG[3].gameObject.SetActive( (dispcnt & 0x00000800) != 0);
        
		BGExtra.UpdateActivity_BgExtraOnly();
		ObjRoot.SetActive( (dispcnt & 0x00001000) != 0);
		
        if ( ( (dispcnt & 0x08) >> 3 ) != 0)
        {
			BG[0].Setup3D();
        }
        else
        {
			BG[0].Setup2D();
        }
    }
    public void UpdateBG01CNT(uint no, ushort bgcnt, uint dispcnt)
    {
        SetBGMosaic(no, (bgcnt & 0x0040) != 0);
        SetBGPriority(no, bgcnt);
    }
    /// <summary>
    /// Wrapping repeats unless this BG is affine in the current mode and bit 13 of bgcnt is clear,
    /// in which case it clamps. A non-affine BG always repeats.
    /// </summary>
    public void UpdateBG23CNT(uint no, ushort bgcnt, uint dispcnt)
    {
        bool bOver = true;
        if (IsAffineBG(no, dispcnt))
        {
            if ((bgcnt & 0x2000) == 0)
            {
                bOver = false;
            }
        }
        SetBGAreaOver(no, bOver);
        SetBGMosaic(no, (bgcnt & 0x0040) != 0);
        SetBGPriority(no, bgcnt);
    }

    private void SetBGMosaic(uint no, bool bOn)
    {
    }

    private void SetBGPriority(uint no, uint bgcnt)
    {
        uint priority = (bgcnt & 0x0003) >> 0;
        // The priority comes from bits 0–1. Priority 2 gives (3·150−1)·10 = 4490 on engine A and
        // 4500 on engine B, so at equal priority the layers of engine A sit 10 units lower in z.
        float z = (1 + priority) * 150 - (Type == EngineType.A ? 1 : 0);
        BG[no].transform.localPosition = new Vector3(BG[no].transform.localPosition.x, BG[no].transform.localPosition.y, z * 10);
    }

    private void SetBGAreaOver(uint no, bool bOn)
    {
        if (bOn)
            BG[no].SetWrapMode(TextureWrapMode.Repeat);
        else
            BG[no].SetWrapMode(TextureWrapMode.Clamp);
    }

    public void UpdateBlend(ushort BLDCNT, ushort BLDALPHA, ushort BLDY)
    {
        BLDY = (ushort)Mathf.Clamp(BLDY, 0, 16);

        ushort blt1st;
        float val;
        // Bits 6–7 pick the mode. Mode 0x80 adds +BLDY/16 and mode 0xC0 adds −BLDY/16 to the
        // layers chosen in BLDCNT. Any other mode sets 0x1F, which gives 0 to BG0–BG3 and the OBJs
        // and leaves the backdrop black. For example, BLDCNT 0xA1 with BLDY 8 gives BG0 0.5,
        // backdrop grey 0.5, and OBJ brightness 0.
        switch (BLDCNT & 0xC0)
        {
            case 0x40:
                blt1st = 0x1F;
                val = 0;
                break;
            case 0x80:
                blt1st = BLDCNT;
                val = BLDY / 16f;
                break;
            case 0xC0:
                blt1st = BLDCNT;
                val = -BLDY / 16f;
                break;
            default:
                blt1st = 0x1F;
                val = 0;
                break;
        }
        for (int i = 0; i < 4; i++)
        {
            if ((blt1st & (0x0001 << i)) != 0)
            {
                BG[i].SetBrightnessVal(val);
            }
            else
            {
                BG[i].SetBrightnessVal(0f);
            }
        }
        var bgColor = Color.black;
        if ((blt1st & (0x0020)) != 0) bgColor.r = bgColor.g = bgColor.b = val;
		if (BackDrop != null) BackDrop.backgroundColor = bgColor;
		Camera.backgroundColor = bgColor;
        /* ObjBrightnessValue */{
			/*obj*/if ((blt1st & (0x0010)) != 0) ObjBrightnessValue = val;
				else ObjBrightnessValue = 0f;
        }
        switch (BGBlendType)
        {
            case BlendType.DISABLE:
                break;
            case BlendType.ONLY_1ST:
                UpdateBGBlend(BLDCNT, BLDALPHA, BLDY);
                break;
            case BlendType.ENABLE:
                UpdateBGBlend2(BLDCNT, BLDALPHA, BLDY);
                break;
            // RESET is one-shot: after restoring the defaults it falls back to DISABLE, so later
            // calls skip blending.
            case BlendType.RESET:
                ResetBGBlend();
                BGBlendType = BlendType.DISABLE;
                break;
            default:
                break;
        }
    }

    public void UpdateBRIGHT(short BRIGHT , bool FLASH = false)
    {
        // A positive value fades towards white, or towards the override colour with its alpha
        // scaled in when FLASH is set. Zero or a negative value fades towards black. For example,
        // −8 gives black at alpha 0.5, and 0 gives a transparent overlay.
        BRIGHT = (short)Mathf.Clamp(BRIGHT, -16, 16);
        var color = new Color();
        if (0 < BRIGHT)
        {
			if (FLASH == false)
			{
	            color = Color.white;
	            color.a = BRIGHT / 16f;
			}
			else
			{
				color = MasterFadeWhiteOverride;
				color.a = BRIGHT / 16f * MasterFadeWhiteOverride.a;
			}
        }
        else
        {
            color = Color.black;
            color.a = -BRIGHT / 16f;
        }
        MasterFade.color = color;
    }

    /// <summary>
    /// The mode is the low three bits of DISPCNT. Only BG2 in modes 2, 4 and 5, and BG3 in modes
    /// 2–5, count as affine. A value of no above 3 throws an index exception.
    /// </summary>
    public bool IsAffineBG(uint no, uint DISPCNT)
    {
        bool[,] affineFlag = new bool[4, 8]
        {
            {false, false, false, false, false, false, false, false}, 
			{false, false, false, false, false, false, false, false},
			{false, false, true, false, true, true, false, false},
			{false, false, true, true, true, true, false, false}
        };
        uint mode = (DISPCNT & 0x00000007) >> 0;
        return affineFlag[no, mode];
    }

    public void UpdateAffine(uint no, uint DISPCNT, ushort PA, ushort PB, ushort PC, ushort PD, uint X, uint Y)
    {
        if (!IsAffineBG(no, DISPCNT))
            return;
        UpdateAffine(BG[no], PA, PB, PC, PD, X, Y);
    }
    /// <summary>
    /// PA–PD are read as signed values with 8 fraction bits, by casting to short and dividing by
    /// 256, and they build the quad's UV corners with corner 1 fixed at (0,1). The identity matrix
    /// PA=PD=0x100 with PB=PC=0 gives corners (0,0), (0,1), (1,0) and (1,1). X and Y become offsets
    /// with 8 fraction bits in the same way.
    /// </summary>
    public static void UpdateAffine(NitroBgDrawer bg, ushort PA, ushort PB, ushort PC, ushort PD, uint X, uint Y)
    {
        var uv = new Vector2[4];
        uv[1] = new Vector2(0, 1);
        uv[0] = new Vector2((short)PB / 256f, 1f - (short)PD / 256f);
        uv[3] = new Vector2((short)PA / 256f, 1f - (short)PC / 256f);
        uv[2] = uv[0] + uv[3];
        uv[2].y -= 1;
        bg.SetUV(uv);

        float x = ((int)X) / 256f;
		float y = ((int)Y) / 256f;
        bg.SetOffset(x, y);
    }

    public void ResetBGBlend()
    {
        Array.ForEach(BG, i => i.SetBlendTypeDefault());
        Array.ForEach(BG, i => i.SetAlphaVal(1f));
    }
    public void UpdateBGBlend(ushort BLDCNT, ushort BLDALPHA, ushort BLDY)
    {
        // Masking to the low byte drops the second-target bits 8–11, so UpdateBGBlend2 neither
        // gives any layer EVB nor switches any layer to additive.
        UpdateBGBlend2((ushort)(BLDCNT & 0x00FF), BLDALPHA, BLDY);
    }
    public void UpdateBGBlend2(ushort BLDCNT, ushort BLDALPHA, ushort BLDY)
    {
        // EVA is bits 0–4 and EVB is bits 8–12, each capped at 16. For example, BLDALPHA 0x0A06
        // gives alphas of 0.375 and 0.625.
        ushort eva = (ushort)Mathf.Clamp((BLDALPHA >> 0) & 0x1F, 0, 16);
        ushort evb = (ushort)Mathf.Clamp((BLDALPHA >> 8) & 0x1F, 0, 16);
        // The reset happens first, so any layer left unselected ends at default blending with
        // alpha 1. Only mode 0x40 changes anything after that.
        ResetBGBlend();
        switch (BLDCNT & 0xC0)
        {
            case 0x40:
                for (int i = 0; i < 4; i++)
                {
                    if ((BLDCNT & (0x0001 << i)) != 0)
                    {
                        BG[i].SetAlphaVal(eva / 16f);
                        if ((BLDCNT & 0x0F00) != 0)
                        {
                            BG[i].SetBlendTypeAdd();
                        }
                    }
                    else if ((BLDCNT & (0x0100 << i)) != 0)
                    {
                        BG[i].SetAlphaVal(evb / 16f);
                    }
                }
                break;
            case 0x80:
                break;
            case 0xC0:
                break;
            default:
                break;
        }
    }


    public void UpdateBGBlendAdd(ushort BLDCNT, ushort BLDALPHA, ushort BLDY)
    {
        UpdateBGBlend2(BLDCNT, BLDALPHA, BLDY);
        // This runs after UpdateBGBlend2, so it overrides the blend type set there: first-target
        // layers become additive and all others become default, whatever the mode. The alphas stay
        // as UpdateBGBlend2 set them.
        for (int i = 0; i < 4; i++)
        {
            if ((BLDCNT & (0x0001 << i)) != 0)
            {
                BG[i].SetBlendTypeAdd();
            }
            else
            {
                BG[i].SetBlendTypeDefault();
            }
        }
    }
}
