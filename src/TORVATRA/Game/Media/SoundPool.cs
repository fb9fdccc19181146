using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Media {
	/// <summary>
	/// 短い効果音の再生プール (Android's SoundPool): sounds are loaded from files under a name and
	/// played by that name, at most maxStreams at once.
	/// On the engine stand-in a loaded sound is a clip named after it, played through the pool's
	/// own AudioSources, which outlive scene loads as the pool does.
	/// </summary>
	public class SoundPool {
		private static SoundPool instance;

		private readonly Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
		private readonly GameObject poolObj;
		private readonly List<AudioSource> streams = new List<AudioSource>();
		private int nextStream;

		/// <summary>
		/// The one pool of the app, shared by everyone who asks for it. It has as many streams as
		/// the largest maxStreams asked for so far.
		/// </summary>
		public static SoundPool getInstance(int maxStreams) {
			if (instance == null) {
				instance = new SoundPool();
			}
			while (instance.streams.Count < maxStreams) {
				instance.streams.Add(instance.poolObj.AddComponent<AudioSource>());
			}
			return instance;
		}

		private SoundPool() {
			poolObj = new GameObject("SoundPool");
			Object.DontDestroyOnLoad(poolObj);
		}

		/// <summary>
		/// Loads the sound file at path under name; loading a name again replaces it.
		/// </summary>
		public void load(string name, string path) {
			// The stand-in decodes no audio, so the file is stood for by a clip of its name.
			sounds[name] = AudioClip.Create(name, 44100, 1, 44100, false);
		}

		/// <summary>
		/// Plays the sound loaded under name at volume (0 to 1), looping if loop is set. As with
		/// Android's pool, a name not loaded yet plays nothing. When every stream is busy, the one
		/// started longest ago is taken over.
		/// </summary>
		public void play(string name, float volume, bool loop) {
			AudioClip clip;
			if (!sounds.TryGetValue(name, out clip)) {
				return;
			}
			AudioSource stream = streams[nextStream];
			nextStream = (nextStream + 1) % streams.Count;
			stream.Stop();
			stream.clip = clip;
			stream.volume = volume;
			stream.loop = loop;
			stream.Play();
		}
	}
}
