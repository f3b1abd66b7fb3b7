/*
 * Checks the lookup tables that map indexes to image, model, sound and sequence names, the
 * defaults given for unknown sound indexes and the exceptions for out-of-range ones. It also
 * checks the spline, JSON, list, rect, encoding, child object and debug helpers, and the
 * overlapping views and the copy and clear of OBJ_WORK. Each test calls Fresh first. This #define
 * applies only to this file's compilation, which is why MCDebug still reports itself disabled.
 */
#define _MC_ENABLE_CONSOLE_LOG_
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Unity;
using UnityEngine;
using Xunit;
using static Scene;

// Asset tables, utilities and object work unions.
public class TablesTests
{
	[Fact]
	public void AssetTables_NamesByIndex()
	{
		Fresh();
		Assert.Equal("bg016", FileList.GetPNGFileName(1));
		Assert.Equal("bg016.png", FileList.GetModelFileName(1));
		// Index 0 gives an empty name.
		Assert.Equal("", FileList.GetPNGFileName(0));
		Assert.Equal("04_item/item0001", FileList.GetPNGFileName(3549));

		Assert.Equal("SE_OLD_26", SoundClipNameHelper.GetSeFileName(23));
		Assert.Equal("SEQ_BGM01", SoundClipNameHelper.GetBgmFileName(1));
		Assert.True(SoundClipNameHelper.GetBgmIsLoop(1));
		Assert.False(SoundClipNameHelper.GetBgmIsLoop(29));
		Assert.False(SoundClipNameHelper.GetBgmIsLoop(999));

		Assert.Equal(2, seq_labels.seq_get_seq(20002));
		Assert.Equal("bu_chr00_00_a", seq_labels.seq_get_nce(20002));
		Assert.Equal("chr2I_002_40_a", seq_labels.seq_get_names(13940007).seq_name);
	}

	/// <summary>
	/// Indexes 0 and 56 to 58 resolve into the SE folder and all others into the BGM folder; an
	/// unknown index gives the BGM folder with an empty name.
	/// </summary>
	[Theory]
	[InlineData(0u, "_Sound/SE/muon")]
	[InlineData(1u, "_Sound/BGM/SEQ_BGM01")]
	[InlineData(55u, "_Sound/BGM/SEQ_BGM55")]
	[InlineData(56u, "_Sound/SE/SE_OLD_72A")]
	[InlineData(57u, "_Sound/SE/SE_OLD_72B")]
	[InlineData(58u, "_Sound/SE/SE_202")]
	[InlineData(59u, "_Sound/BGM/SEQ_BGM36a")]
	[InlineData(999u, "_Sound/BGM/")]
	public void BgmPath_SeFolderFor0And56To58(uint clip, string path)
	{
		Fresh();
		Assert.Equal(path, SoundClipNameHelper.GetBgmFullPathName(clip));
	}

	/// <summary>
	/// An unknown index gives an empty name, no loop, type 0 and group -1.
	/// </summary>
	[Theory]
	[InlineData(27u, "SE_OLD_72A", true, 2, 0)]
	[InlineData(19u, "SE_OLD_19", false, 1, 41)]
	[InlineData(999u, "", false, 0, -1)]
	public void SeNameLoopTypeGroup_UnknownGivesDefaults(uint clip, string name, bool loop, int type, int group)
	{
		Fresh();
		Assert.Equal(name, SoundClipNameHelper.GetSeFileName(clip));
		Assert.Equal(loop, SoundClipNameHelper.GetSeIsLoop(clip));
		Assert.Equal(type, SoundClipNameHelper.GetSeType(clip));
		Assert.Equal(group, SoundClipNameHelper.GetSeGroup(clip));
	}

	[Fact]
	public void AssetTables_OutOfRangeIndexThrows()
	{
		Fresh();
		// An index equal to the table length is the first one out of range.
		Assert.Throws<IndexOutOfRangeException>(() => FileList.GetModelFileName(FileList.FileName.Length));
		Assert.Throws<IndexOutOfRangeException>(() => FileList.GetPNGFileName(uint.MaxValue));
		Assert.Throws<IndexOutOfRangeException>(() => seq_labels.seq_get_nce(seq_labels.ncenames.Length * 10000));
	}

	/// <summary>
	/// An empty component whose only use is to show that CreateChild's copy carries the original's
	/// components.
	/// </summary>
	class Probe : MonoBehaviour { }

	[Fact]
	public void Utilities_AsTheirCommentsSay()
	{
		Fresh();
		var line = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 2), new Vector2(3, 3) };
		// Four points on y = x give nine points, all on that line and ending at x = 3.
		List<Vector2> path = SplineVector.Make(line, 2);
		Assert.Equal(9, path.Count);
		Assert.All(path, p => Assert.Equal(p.x, p.y, 3));
		Assert.Equal(3f, path.Last().x, 3);

		JsonNode json = JsonNode.Parse("{\"a\":[1,2,{\"b\":\"x\"}],\"n\":null}");
		Assert.Equal(2, json.Count);
		Assert.Equal(3, json["a"].Count);
		Assert.Equal(2L, json["a"][1].Get<long>());
		Assert.Equal("x", json["a"][2]["b"].Get<string>());
		Assert.Null(json["missing"].Get<object>());

		var list = new List<int>();
		Assert.True(list.IsEmpty());
		// Push and Enqueue both append, so the list is [1, 2, 3]: Pop takes 3 from the end and
		// Dequeue takes 1 from the front.
		list.Push(1); list.Push(2); list.Enqueue(3);
		Assert.Equal(3, list.Pop());
		Assert.Equal(1, list.Dequeue());
		Assert.Equal(2, list.Last());
		list.Pop();
		// On the emptied list, Last gives 0 rather than throwing.
		Assert.Equal(0, list.Last());

		// All four fields are scaled, the position as well as the size.
		Rect r = MCMathf.Multiply(new Rect(10, 20, 30, 40), 2);
		Assert.Equal(new[] { 20f, 40f, 60f, 80f }, new[] { r.x, r.y, r.width, r.height });

		// The three UTF-8 byte order mark bytes come first, then 0x41 for "A".
		Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }, "A".ToUTF8WithBOMBytes());

		var parent = new GameObject("parent");
		var child = new GameObject("child", typeof(Probe));
		Assert.Same(child, parent.AddChild(child));
		Assert.Same(parent.transform, child.transform.parent);
		GameObject copy = parent.CreateChild(child);
		Assert.NotSame(child, copy);
		Assert.Same(parent.transform, copy.transform.parent);
		Assert.True(copy.HasComponent<Probe>());
		// A missing prefab path and a null child both give null.
		Assert.Null(parent.LoadChild("no/such/prefab"));
		Assert.Null(parent.AddChild(null));

		// Built without console logging: an assert raised here is ignored.
		Assert.False(MCDebug.IsEnable);
		MCDebug.Assert(false, "ignored");
	}

	[Fact]
	public void Utilities_EdgeCases()
	{
		Fresh();
		var two = new List<Vector2> { Vector2.zero, Vector2.one };
		// With only two points, the input list itself is returned and not resampled.
		Assert.Same(two, SplineVector.Make(two, 4));

		var scalar = new JsonNode(5L);
		Assert.Equal(0, scalar.Count);
		// A scalar node counts 0, yet ToArray gives one null entry.
		Assert.Equal(new JsonNode[] { null }, scalar.ToArray());
		Assert.ThrowsAny<Exception>(() => JsonNode.Parse("[1]")["a"]);
		Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, "".ToUTF8WithBOMBytes());
	}

	[Fact]
	public void ObjWork_ViewsShareThe16Bytes()
	{
		Fresh();
		var w = new OBJ_WORK();
		w.seal.seqPl = 0xABCD;
		// The views overlap little-endian: the low byte 0xCD of seqPl lands in status and the high
		// byte 0xAB in id.
		Assert.Equal(0xCD, w.expl.status);
		Assert.Equal(0xAB, w.expl.id);
		Assert.Equal(0xABCDu, w.udewa_y & 0xFFFF);

		w.expl.posX = -2;
		// -2 stored in posX reads as 0xFFFE in the low half of free[2].
		Assert.Equal(0xFFFEu, w.free[2] & 0xFFFF);
		w.udewa_pltt_stat = 0x11223344;
		// 0x11223344 splits into 0x3344 for posX_old and 0x1122 for posY_old, and reads whole in
		// free32[3].
		Assert.Equal(0x3344, w.expl.posX_old);
		Assert.Equal(0x1122, w.expl.posY_old);
		Assert.Equal(0x11223344u, w.free32[3]);
	}

	[Fact]
	public void ObjWork_ClearAndCopyTo()
	{
		Fresh();
		var src = new OBJ_WORK();
		var parent = new object();
		src.kind = 4; src.pos_x = -5; src.Room = 9; src.pPrt = parent;
		src.udewa_click = 77;

		var dst = new OBJ_WORK();
		src.CopyTo(dst);
		// Changing the source after CopyTo leaves dst at 77, so values are copied while pPrt
		// points to the same object.
		src.udewa_click = 1;
		Assert.Equal(4, dst.kind);
		Assert.Equal(-5, dst.pos_x);
		Assert.Equal(9, dst.Room);
		Assert.Same(parent, dst.pPrt);
		Assert.Equal(77u, dst.udewa_click);

		dst.Clear();
		Assert.Equal(0, dst.kind);
		Assert.Null(dst.pPrt);
		Assert.Equal(0u, dst.udewa_click);
		Assert.Null(dst.pCellAnim.animCtrl);
		// Clear on dst leaves the source untouched.
		Assert.Equal(1u, src.udewa_click);
	}
}
