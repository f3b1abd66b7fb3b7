/*
 * Exercises the DS-style graphics and input layer on objects built by Screen2D and Screen3D.
 * Touches go from Unity pixels through the fitted 1024x768 logical screen to DS coordinates.
 * Register writes such as DISPCNT, BG control, blend, brightness and affine turn layers on and off
 * and set material values. The off-screen, model and camera components place and size what is
 * drawn. Fresh resets graphics, the touch screen and input before each test, and many checks step
 * a frame first so Start and Update have run.
 */
using System;
using System.Linq;
using System.Reflection;
using ElbeRix.Unity.Nitro;
using UnityEngine;
using Xunit;
using static Scene;

// Touch input, the DS 2D screens, the 3D screen and the camera fitting, on objects
// wired as the Boot scene holds them.
public class NitroTests
{
	static void Fresh()
	{
		Scene.Fresh();
		Graphics.Initialize();
		TouchScreen.Initialize(1024f, 768f);
		TouchInput.Initialize();
		// Two reads without a touch leave no touch behind from an earlier test.
		TouchInput.Read();
		TouchInput.Read();
	}

	/// <summary>
	/// Renderer.material gives the drawer's own material instance, so values read here belong to
	/// that layer alone.
	/// </summary>
	static Material Mat(NitroBgDrawer bg) { return bg.GetComponent<Renderer>().material; }

	// Unity pixel of a point on the 1024x768 logical screen fitted into the 1280x720 device screen.
	static void TouchAt(float lx, float ly, bool down)
	{
		// The 768 logical rows fit 720 pixels at a scale of 0.9375. The 960-pixel-wide image
		// leaves 160-pixel bars on each side, and Unity's y counts up from the bottom. For
		// example, logical 400,200 becomes pixel 535, 532.5.
		float scale = 720f / 768f;
		StandIn.Touch(160f + lx * scale, 720f - ly * scale, down);
		StandIn.Frame();
		TouchInput.Read();
	}

	[Fact]
	public void Touch_PressHoldRelease_OneTriggerOneReleaseAtTheDsPoint()
	{
		Fresh();
		// DS coordinates are the logical ones divided by 4, so 400,200 becomes 100,50.
		TouchAt(400, 200, true);
		Assert.True(TouchInput.IsTrigger());
		Assert.Equal(100, TouchInput.GetPosX());
		Assert.Equal(50, TouchInput.GetPosY());

		// Holding while moving to 404 gives X 101 and no second trigger.
		TouchAt(404, 200, true);
		Assert.False(TouchInput.IsTrigger());
		Assert.True(TouchInput.IsTouchNow());
		Assert.False(TouchInput.IsRelease());
		Assert.Equal(101, TouchInput.GetPosX());

		TouchAt(404, 200, false);
		Assert.True(TouchInput.IsRelease());
		Assert.False(TouchInput.IsTrigger());
		// The release is seen for one read only.
		TouchInput.Read();
		Assert.False(TouchInput.IsRelease());
	}

	[Theory]
	[InlineData(96, 48, 8, 8, false, true)]
	[InlineData(100, 50, 1, 1, false, true)]
	[InlineData(101, 40, 8, 8, false, false)]
	[InlineData(91, 48, 8, 8, false, false)]
	[InlineData(384, 192, 32, 32, true, true)]   // 96, 48, 8, 8 on the DS screen
	[InlineData(96, 48, 8, 8, true, false)]      // 24, 12, 2, 2
	public void Touch_HitTests(int x, int y, int w, int h, bool hd, bool hit)
	{
		Fresh();
		TouchAt(400, 200, true);   // DS 100, 50
		Assert.Equal(hit, TouchInput.IsTouched((uint)x, (uint)y, (uint)w, (uint)h, hd));
	}

	[Fact]
	public void Touch_OffTheScreen_KeepsTheLastPointWhileHeld_NoTouchWhenNew()
	{
		Fresh();
		TouchAt(400, 200, true);
		TouchAt(480, 200, true);
		TouchAt(-20, 200, true);      // dragged onto the bar left of the logical screen
		Assert.True(TouchInput.IsTouchNow());
		// X stays at the last on-screen point, 480/4 = 120. Even so, a hit test around that point
		// fails while the finger is off the screen.
		Assert.Equal(120, TouchInput.GetPosX());
		Assert.False(TouchInput.IsTouched(116, 48, 8, 8));

		TouchAt(0, 0, false);
		TouchInput.Read();
		// A touch that starts on a bar is not counted at all.
		TouchAt(1100, 200, true);     // a new touch on the right bar
		Assert.False(TouchInput.IsTouchNow());
		Assert.False(TouchInput.IsTrigger());
	}

	[Fact]
	public void Touch_LockCounts()
	{
		Fresh();
		// Lock is a counter: two sets need two clears, and Initialize drops it to zero.
		TouchInput.IsLock = true;
		TouchInput.IsLock = true;
		TouchInput.IsLock = false;
		Assert.True(TouchInput.IsLock);
		TouchInput.IsLock = false;
		Assert.False(TouchInput.IsLock);
		TouchInput.IsLock = true;
		TouchInput.Initialize();
		Assert.False(TouchInput.IsLock);
	}

	[Fact]
	public void Screen2D_DispcntBldcntBright_TurnLayersAndSetBrightness()
	{
		Fresh();
		var g = Screen2D(NitroGraphic2D.EngineType.A);
		g.UpdateDISPCNT(0x1000 | 0x0400 | 0x0100 | 0x08);   // OBJ, BG2, BG0 as 3D
		Assert.Equal(new[] { true, false, true, false }, g.BG.Select(b => b.gameObject.activeSelf));
		Assert.True(g.ObjRoot.activeSelf);
		Assert.False(g.BG[0].GetComponent<Renderer>().enabled);
		// Each DISPCNT write sets every layer afresh and turns BG0's renderer back on.
		g.UpdateDISPCNT(0x0200);
		Assert.Equal(new[] { false, true, false, false }, g.BG.Select(b => b.gameObject.activeSelf));
		Assert.False(g.ObjRoot.activeSelf);
		Assert.True(g.BG[0].GetComponent<Renderer>().enabled);

		g.UpdateBlend(0x80 | 0x20 | 0x10 | 0x02, 0, 8);     // brighten BG1, OBJ, backdrop by 8/16
		Assert.Equal(new[] { 0f, 0.5f, 0f, 0f }, g.BG.Select(b => Mat(b).GetFloat("_Brightness")));
		Assert.Equal(0.5f, g.ObjBrightnessValue);
		// The backdrop is the camera's clear colour, brightened like the layers.
		Assert.Equal(0.5f, g.Camera.backgroundColor.r);
		// The darkening reaches -1. BG1 returns to 0 because it is no longer a target.
		g.UpdateBlend(0xC0 | 0x01, 0, 20);                  // darken BG0, clamped to 16/16
		Assert.Equal(-1f, Mat(g.BG[0]).GetFloat("_Brightness"));
		Assert.Equal(0f, Mat(g.BG[1]).GetFloat("_Brightness"));

		// Positive values fade towards white and negative ones towards black, with alpha 8/16 =
		// 0.5 and 16/16 = 1. With the flag, the override colour replaces white.
		g.UpdateBRIGHT(8);
		Assert.Equal(new Color(1, 1, 1, 0.5f), g.MasterFade.color);
		g.UpdateBRIGHT(-16);
		Assert.Equal(new Color(0, 0, 0, 1), g.MasterFade.color);
		g.MasterFadeWhiteOverride = new Color(1, 0, 0, 0.5f);
		g.UpdateBRIGHT(16, true);
		Assert.Equal(new Color(1, 0, 0, 0.5f), g.MasterFade.color);
	}

	// Start resets the extra layer: no picture, so hidden. A cell's reset keeps its shader unless asked.
	[Fact]
	public void Resets_ExtraLayerHiddenWithoutPicture_CellShaderOnlyWhenAsked()
	{
		Fresh();
		var g = Screen2D(NitroGraphic2D.EngineType.A);
		// Two frames let Start reset the extra layer.
		StandIn.Frame(2);
		Assert.Null(Mat(g.BGExtra).mainTexture);
		Assert.False(g.BGExtra.gameObject.activeSelf);

		var cell = g.CreateCellObj(new Ipnce()).GetComponent<NitroCellDrawer>();
		Material m = cell.GetComponent<Renderer>().material;
		m.shader = Shader.Find("Nitro/Cell Add");
		m.SetFloat("_Alpha", 0.5f);
		// False keeps the changed shader but resets _Alpha to 1; true also restores the default
		// shader.
		cell.ResetShaderParameter(false);
		Assert.Equal("Nitro/Cell Add", m.shader.name);
		Assert.Equal(1f, m.GetFloat("_Alpha"));
		cell.ResetShaderParameter(true);
		Assert.Equal("Custom/Texture Transparent", m.shader.name);
	}

	[Fact]
	public void Screen2D_PriorityDepthWrapAffine()
	{
		Fresh();
		var a = Screen2D(NitroGraphic2D.EngineType.A);
		var b = Screen2D(NitroGraphic2D.EngineType.B);
		// The same BG1 control gives engine A a z of 4490 and engine B a z of 4500, 10 units
		// nearer on A.
		a.UpdateBG01CNT(1, 0x0002, 0);
		b.UpdateBG01CNT(1, 0x0002, 0);
		Assert.Equal(4490f, a.BG[1].transform.localPosition.z);
		Assert.Equal(4500f, b.BG[1].transform.localPosition.z);

		a.UpdateBG23CNT(2, 0, 2);          // affine in mode 2, area-over bit clear
		// With 0x2000 set, BG3 repeats while BG2 clamps; in mode 0, BG2 is a text layer.
		a.UpdateBG23CNT(3, 0x2000, 2);
		b.UpdateBG23CNT(2, 0, 0);          // text BG: always repeats
		Assert.Equal(TextureWrapMode.Clamp, Mat(a.BG[2]).mainTexture.wrapMode);
		Assert.Equal(TextureWrapMode.Repeat, Mat(a.BG[3]).mainTexture.wrapMode);
		Assert.Equal(TextureWrapMode.Repeat, Mat(b.BG[2]).mainTexture.wrapMode);

		// With 0x100 as 1.0, u runs 0 to 2 and v 0 to 1. The reference point 0x280 gives 2.5, and
		// 0xFFFFFF00 taken as signed gives -1.
		a.UpdateAffine(2, 2, 0x200, 0, 0, 0x100, 0x280, 0xFFFFFF00);   // x twice as wide, ref 2.5, -1
		var uv = a.BG[2].GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(2, 0), new Vector2(2, 1) }, uv);
		Assert.Equal(2.5f, Mat(a.BG[2]).GetFloat("_OffsetX"));
		Assert.Equal(-1f, Mat(a.BG[2]).GetFloat("_OffsetY"));
		a.UpdateAffine(1, 2, 0x200, 0, 0, 0x100, 0x280, 0);             // BG1 is never affine
		Assert.Empty(a.BG[1].GetComponent<MeshFilter>().mesh.uv);
	}

	[Fact]
	public void Screen2D_AlphaBlendByBlendType()
	{
		Fresh();
		var g = Screen2D(NitroGraphic2D.EngineType.A);
		Func<int, float> alpha = i => Mat(g.BG[i]).GetFloat("_Alpha");
		Func<int, float> dst = i => Mat(g.BG[i]).GetFloat("_DstBlend");
		const ushort cnt = 0x40 | 0x01 | 0x0200;   // BG0 over BG1
		g.BGBlendType = NitroGraphic2D.BlendType.ENABLE;
		// Under ENABLE, BG0 as first target gets alpha 0.5 and adds onto what is below. BG1 as
		// second target gets 0.25 with normal blending, and the rest stay at 1.
		g.UpdateBlend(cnt, 0x0408, 0);
		Assert.Equal(new[] { 0.5f, 0.25f, 1f, 1f }, Enumerable.Range(0, 4).Select(alpha));
		Assert.Equal((float)UnityEngine.Rendering.BlendMode.One, dst(0));
		Assert.Equal((float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha, dst(1));

		g.BGBlendType = NitroGraphic2D.BlendType.ONLY_1ST;
		// Under ONLY_1ST, only BG0 keeps its alpha, and its blending turns normal.
		g.UpdateBlend(cnt, 0x0408, 0);
		Assert.Equal(new[] { 0.5f, 1f, 1f, 1f }, Enumerable.Range(0, 4).Select(alpha));
		Assert.Equal((float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha, dst(0));

		g.BGBlendType = NitroGraphic2D.BlendType.RESET;
		// RESET sets alphas back to 1 and then leaves the type at DISABLE.
		g.UpdateBlend(cnt, 0x0408, 0);
		Assert.Equal(1f, alpha(0));
		Assert.Equal(NitroGraphic2D.BlendType.DISABLE, g.BGBlendType);
	}

	[Fact]
	public void OffScreen_EachRenderedTextureReachesOneDrawer()
	{
		Fresh();
		var camGo = new GameObject("OffScreenCamera", typeof(Camera));
		var cam = camGo.GetComponent<Camera>();
		cam.targetTexture = new RenderTexture(256, 128, 0);
		var osc = camGo.AddComponent<OffScreenCamera>();
		osc.Camera = cam;
		var rGo = new GameObject("Renderer");
		// Built inactive so the camera field is set before Awake.
		rGo.SetActive(false);
		var renderer = rGo.AddComponent<OffScreenRenderer>();
		renderer.OffScreenCamera = osc;
		rGo.SetActive(true);
		var mgr = new GameObject("Manager").AddComponent<OffScreenRendererManager>();
		// The same renderer is listed twice and holds both drawers.
		mgr.Renderer = new[] { renderer, renderer };
		var bridges = new[] { "CellA", "CellB" }.Select(n =>
		{
			var bridge = new GameObject(n).AddComponent<NitroCellDrawerBridge>();
			bridge.Init(NitroGraphic2D.EngineType.A);
			renderer.AddDrawer(bridge.gameObject);
			return bridge;
		}).ToArray();

		// After one frame, the first drawer shows the camera's texture on a quad centred on
		// 256x128, with a corner at -128,-64. The second drawer gets none yet.
		StandIn.Frame();
		var quad = bridges[0].GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(new Vector3(-128, -64, 0), quad[0]);
		Assert.Same(cam.targetTexture, bridges[0].GetComponent<Renderer>().material.mainTexture);
		Assert.Null(bridges[1].GetComponent<Renderer>().material.mainTexture);

		// The drawer's own material and mesh copy go with it.
		var mesh = bridges[0].GetComponent<MeshFilter>().mesh;
		var material = bridges[0].GetComponent<Renderer>().material;
		// Dispose plus a frame destroys the drawer's mesh and material, and the texture moves on
		// to the second drawer.
		bridges[0].Dispose();
		StandIn.Frame();
		Assert.True(!mesh && !material);
		Assert.Same(cam.targetTexture, bridges[1].GetComponent<Renderer>().material.mainTexture);
	}

	[Fact]
	public void Game_RegistersReachBothScreens_DrawersCleared()
	{
		Fresh();
		var g2 = Screen2D(NitroGraphic2D.EngineType.A);
		var g2s = Screen2D(NitroGraphic2D.EngineType.B);
		var g3 = Screen3D();
		StandIn.Frame();
		new GameObject("SEOnMemory");
		var coreGo = new GameObject("AppCore");
		coreGo.SetActive(false);
		new GameObject("Tutorial").AddComponent<Tutorial>().transform.SetParent(coreGo.transform);
		var core = coreGo.AddComponent<AppCore>();
		core.NitroGraphic2D_A = g2;
		core.NitroGraphic2D_B = g2s;
		core.NitroGraphic3D = g3;
		coreGo.SetActive(true);
		core.enabled = false;   // Awake only: the boot itself is not run here
		// What the boot makes once BootLoad is done.
		var gkj = new GKJ1();
		gkj.Initialize(g2, g2s, g3, null);
		// Puts the GKJ1 into AppCore's private field, where the boot would put it.
		typeof(AppCore).GetField("m_app", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(core, gkj);

		Graphics.Main.DISPCNT = 0x1100;
		Graphics.Sub.DISPCNT = 0x0800;
		Graphics.Sub.MASTER_BRIGHT = -16;
		NitroSDK.g3.G3X_EdgeMarking(true);
		// One update copies Main registers to engine A and Sub registers to engine B. Edge marking
		// turns on the 3D outline.
		new Graphics().OnUpdate();
		Assert.True(g2.BG[0].gameObject.activeSelf && g2.ObjRoot.activeSelf && !g2.BG[3].gameObject.activeSelf);
		Assert.True(g2s.BG[3].gameObject.activeSelf && !g2s.BG[0].gameObject.activeSelf);
		Assert.Equal(Color.black, g2s.MasterFade.color);
		Assert.True(g3.IsEnableOutline);

		// Once the registers are reset, the next update hides the layers and clears the fade
		// alpha.
		gkj.ResetRegister();
		new Graphics().OnUpdate();
		Assert.False(g2.BG[0].gameObject.activeSelf || g2s.BG[3].gameObject.activeSelf);
		Assert.Equal(0f, g2s.MasterFade.color.a);

		var cell = g2.CreateCellObj(new Ipnce());
		var sprite = g3.CreateSoftwareSprite(new Ipnce());
		// 3D sprites hang under PolyRootOrtho at scale 1, and 2D cells under ObjRoot.
		// ClearAllDrawer empties both lists after a frame.
		Assert.Same(g3.PolyRootOrtho, sprite.transform.parent);
		Assert.Equal(Vector3.one, sprite.transform.localScale);
		Assert.Same(g2.ObjRoot.transform, cell.transform.parent);
		gkj.ClearAllDrawer();
		StandIn.Frame();
		Assert.Empty(g2.CellObjList);
		Assert.Empty(g3.CellObjList);
	}

	[Fact]
	public void Screen3D_OutlineSwapsThePlateMaterial()
	{
		Fresh();
		var g = Screen3D();
		// A frame lets Start run; the outline flag then swaps the plate's shared material each
		// way.
		StandIn.Frame();
		g.IsEnableOutline = true;
		Assert.Equal("PlateAlphaOutlineMaterial", g.PerspectivePlate.sharedMaterial.name);
		g.IsEnableOutline = false;
		Assert.Equal("PlateDefaultMaterial", g.PerspectivePlate.sharedMaterial.name);
	}

	[Fact]
	public void Model_LoadedUnderModelRoot_Placed_ScaleFromOne_RotationWrappedOnce()
	{
		Fresh();
		var app = OpenBoot();
		// Registers a prefab under model 7's file name, so LoadModel finds it.
		StandIn.Prefab(FileList.GetModelFileName(7), new GameObject("model"));
		var v = new Graphics.Vector3();
		v.x.AddInt(3);
		v.z.AddInt(-2);
		var r = new Graphics.Vector3();
		r.x.AddInt(-30);
		r.y.AddInt(400);
		r.z.AddInt(800);
		// v is used for both position and scale. Scale is 1 plus the value, giving (4,1,-1).
		// Rotations get at most one 360 added or removed: -30 becomes 330, 400 becomes 40, and 800
		// becomes 440.
		var model = G3DModel.LoadModel(7, v, v, r);
		Assert.Same(app.NitroGraphic3D.ModelRoot, model.Model.transform.parent);
		Assert.Equal(new Vector3(3, 0, -2), model.Model.transform.localPosition);
		Assert.Equal(new Vector3(4, 1, -1), model.Model.transform.localScale);
		Assert.Equal(new[] { 330, 40, 440 }, new[] { model.rot.x.Int, model.rot.y.Int, model.rot.z.Int });
		// A zero scale vector gives scale one.
		model.scale = new Graphics.Vector3();
		Assert.Equal(Vector3.one, model.Model.transform.localScale);
	}

	[Theory]
	[InlineData(1024, 768, 0f, 0.0555556f, 1f, 0.888889f)]     // 4:3: bars above and below
	[InlineData(1280, 720, 0.078125f, 0f, 0.84375f, 1f)]      // 16:9: bars left and right
	public void Camera_LetterboxForTheScreen_OneBackgroundCamera(int w, int h, float x, float y, float rw, float rh)
	{
		Fresh();
		// A 960x640 (3:2) area is fitted into the screen. At 1024x768 the height is 682.67 px
		// (0.888889), with bars of 0.0555556. At 1280x720 the width is 1080 px (0.84375), with
		// bars of 100 px (0.078125).
		StandIn.Screen(w, h);
		var go = new GameObject("Main");
		go.SetActive(false);
		var cam = go.AddComponent<Camera>();
		go.AddComponent<MCCameraResizer2D>();
		go.SetActive(true);
		Assert.Equal(new[] { x, y, rw, rh }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, new Close());
		// An orthographic size of 320 at (480,-320) shows the 960x640 area with its top-left
		// corner at the origin.
		Assert.Equal(320f, cam.orthographicSize);
		Assert.Equal(new Vector3(480, -320, 0), go.transform.position);
		var back = go.GetComponentsInChildren<Camera>().Single(c => c.name == "BGCamera");
		// The background camera draws beneath everything, renders no layers and clears to black.
		Assert.True(back.depth == float.MinValue && back.cullingMask == 0 && back.backgroundColor == Color.black);
		// A copy of the camera already holds its background camera and makes no second one.
		var copy = UnityEngine.Object.Instantiate(go);
		Assert.Single(copy.GetComponentsInChildren<Camera>().Where(c => c.name == "BGCamera"));
	}

	[Fact]
	public void Camera_SubViewportFromTheMarkers()
	{
		Fresh();
		StandIn.Screen(1024, 768);
		var main = new GameObject("Main", typeof(Camera)).GetComponent<Camera>();
		main.tag = "MainCamera";
		main.orthographic = true;
		main.orthographicSize = 384;
		main.transform.position = new Vector3(512, -384, -10);
		var sub = new GameObject("Sub", typeof(Camera));
		var resize = sub.AddComponent<MCResizeCameraViewport2D>();
		resize.TopLeft = new GameObject("TL").transform;
		resize.TopLeft.position = new Vector3(256, -192, 0);
		resize.BottomRight = new GameObject("BR").transform;
		resize.BottomRight.position = new Vector3(768, -576, 0);
		// The main camera sees 1024x768 from the origin, and the markers enclose its middle half.
		// That gives x and y of 0.25 and a width and height of 0.5, and an orthographic size of
		// half the 384-unit marker height.
		StandIn.Frame();
		var rect = sub.GetComponent<Camera>().rect;
		Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f }, new[] { rect.x, rect.y, rect.width, rect.height }, new Close());
		Assert.True(sub.GetComponent<Camera>().orthographic);
		Assert.Equal(192f, sub.GetComponent<Camera>().orthographicSize);
	}

	/// <summary>
	/// Compares floats within 1e-4. The constant hash code sends every pair to Equals.
	/// </summary>
	class Close : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4f; }
		public int GetHashCode(float f) { return 0; }
	}
}
