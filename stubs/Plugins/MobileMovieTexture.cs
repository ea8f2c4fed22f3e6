// Stand-in for the Mobile Movie Texture plugin (no video decoding here): a movie plays nothing and has ended at once.
using UnityEngine;

namespace MMT
{
	public enum MMPEvent { DECODE }

	public class MobileMovieTexture : MonoBehaviour
	{
		public bool IsPlaying { get { return false; } }

		public void Play() { }
	}
}
