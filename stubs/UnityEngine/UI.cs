// Stand-in for Unity's UI package (UnityEngine.UI, not rebuilt): the image keeps its sprite.
namespace UnityEngine.UI
{
	public partial class Image : Behaviour
	{
		public Sprite sprite { get; set; }
	}
}
