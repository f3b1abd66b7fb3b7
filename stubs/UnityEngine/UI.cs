// Stand-in for Unity's UI package (UnityEngine.UI, not rebuilt): the image keeps what is set on it.
namespace UnityEngine.UI
{
	public partial class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
