/// <summary>
/// Keeps one static touch sample and the sample before it; Read refreshes them and the query
/// methods report on them. Read sorts each sample into no touch, a valid point or an invalid point,
/// and from that it sets the trigger flag and the previous point. A separate counter locks input:
/// each true assignment to IsLock adds one, each false subtracts one, and Initialize resets the
/// counter to zero without touching the samples.
/// </summary>
public class TouchInput
{
	private static TouchStatus work = new TouchStatus();
	private static int lockCounter;

	public static bool IsLock
	{
		set { if (value) { ++lockCounter; } else { --lockCounter; } }
		get { return lockCounter > 0; }
	}

	public static void Initialize()
	{
		lockCounter = 0;
	}

	public static void Read()
	{
		// 過去情報を一時保存
		var prev = new NitroSDK.Components.tp.TPData(work.dispPos); 

		// タッチパネル情報を取得
		NitroSDK.Components.tp.TP_RequestRawSampling(work.rawPos);
		NitroSDK.Components.tp.TP_GetCalibratedPoint(work.dispPos, work.rawPos);
		// The trigger is set only on the Read where a valid touch follows an untouched sample, so
		// it lasts for a single sample.
		work.isTrigger = false;

		// まったくタッチしていない
		if (!work.dispPos.IsTouched)
		{
			work.prevDispPos.CopyFrom(prev);
			return;
		}

		// 有効なタッチ
		if (work.dispPos.IsValid)
		{
			work.prevDispPos.CopyFrom(prev);
			if (prev.touch == 0)
			{
				work.isTrigger = true; // トリガの判定
			}
		}
		else
		{
			// 画面端をタッチしている場合には前回の座標をつかう
			if(prev.IsTouched && work.dispPos.IsTouched)
			{
				work.dispPos.x = prev.x;
				work.dispPos.y = prev.y;
			}
			else
			{
				// 画面外タッチ時にはタッチなしとみなす
				work.rawPos.touch = 0;
				work.dispPos.touch = 0;
				// With both samples now untouched, IsRelease reports no release for this sample.
				work.prevDispPos.CopyFrom(work.dispPos);
			}
		}
	}

	public static bool IsTouchNow()
	{
		return work.dispPos.IsTouched;
	}

	public static bool IsTouchPrev()
	{
		return work.prevDispPos.IsTouched;
	}

	public static bool IsTrigger()
	{
		return work.isTrigger;
	}

	public static bool IsRelease()
	{
		// True on the Read right after the finger lifts, because prevDispPos still holds the
		// touched point.
		return IsTouchPrev() && !IsTouchNow();
	}

	public static int GetPosX()
	{
		return work.dispPos.x;
	}

	public static int GetPrevPosX()
	{
		return work.prevDispPos.x;
	}

	public static int GetPosY()
	{
		return work.dispPos.y;
	}

	public static int GetPrevPosY()
	{
		return work.prevDispPos.y;
	}

	public static bool IsTouched(uint x, uint y, uint w, uint h, bool isHD = false)
	{
		return IsTouched(work.dispPos, x, y, w, h, isHD);
	}

	public static bool IsPrevTouched(uint x, uint y, uint w, uint h, bool isHD = false)
	{
		return IsTouched(work.prevDispPos, x, y, w, h, isHD);
	}

	private static bool IsTouched(NitroSDK.Components.tp.TPData pos, uint x, uint y, uint w, uint h, bool isHD)
	{
		// An invalid sample never hits, even when it is marked as touched.
		if(!pos.IsValid)
		{
			return false;
		}
		if(isHD)
		{
			// HD coordinates are scaled down by 4 with integer division. For example, x 400 and w
			// 120 become 100 and 30, so the rectangle center passed on is 115.
			x /= 4; y /= 4; w /= 4; h /= 4;
		}
		return GKJ1.SquaHit((uint)pos.x, (uint)pos.y, 1, 1, x + (w / 2), y + (h / 2), w, h);
	}

	/// <summary>
	/// ボタン領域に入っているかチェック
	/// </summary>
	/// <param name="left">領域左</param>
	/// <param name="top">領域上</param>
	/// <param name="right">領域右</param>
	/// <param name="bottom">領域下</param>
	/// <returns></returns>
	public static bool IsInside(int left, int top, int right, int bottom)
	{
		// The bounds are inclusive on all sides and the touch state is not checked, so the stored
		// point is tested whether or not it is touched.
		var pos = work.dispPos;
		if (pos.x < left || right < pos.x) { return false; }
		if (pos.y < top || bottom < pos.y) { return false; }
		return true;
	}

	// タッチ状態
	private class TouchStatus
	{
		public bool isTrigger;
		public NitroSDK.Components.tp.TPData rawPos = new NitroSDK.Components.tp.TPData();
		public NitroSDK.Components.tp.TPData dispPos = new NitroSDK.Components.tp.TPData();
		public NitroSDK.Components.tp.TPData prevDispPos = new NitroSDK.Components.tp.TPData();

		public TouchStatus()
		{
			rawPos = new NitroSDK.Components.tp.TPData();
			dispPos = new NitroSDK.Components.tp.TPData();
			prevDispPos = new NitroSDK.Components.tp.TPData();
		}
	}
}
