// Stand-in for Unity's audio, camera and art types. Nothing is heard or drawn: a source only
// keeps its clip, volume and whether it plays.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public class AudioListener : Behaviour { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (var component in Engine.Components())
				{
					if (component is Camera camera && camera.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class MeshRenderer : Component
	{
		public int sortingOrder;
	}

	public class Sprite : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
}
