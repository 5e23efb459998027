// Stands in for Unity's video playback: a clip knows its size, and a player prepares it on the next frame.
namespace UnityEngine.Video {
	public enum VideoSource { VideoClip, Url }

	public enum VideoAudioOutputMode { None, AudioSource, Direct }

	public class VideoClip : Object {
		public uint width;
		public uint height;
	}

	public class VideoPlayer : MonoBehaviour {
		bool preparing;
		public bool playOnAwake;
		public bool isLooping;
		public VideoSource source;
		public VideoAudioOutputMode audioOutputMode;
		public VideoClip clip;
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public Texture texture { get; private set; }

		public void EnableAudioTrack(ushort track, bool enabled) { }

		public void SetTargetAudioSource(ushort track, AudioSource source) { }

		public void Prepare() {
			preparing = clip != null;
		}

		public void Play() {
			isPlaying = isPrepared;
		}

		public void Stop() {
			isPlaying = false;
		}

		void Update() {
			if (preparing) {
				texture = new Texture { name = clip.name, width = (int)clip.width, height = (int)clip.height };
				isPrepared = true;
				preparing = false;
			}
		}
	}
}
