// Replacement for the studio's Ethereal library (com.ethereal.audio.ethAudio): the sound player.
// This machine has no sound device: it keeps the volumes and the music playing, and plays nothing.
namespace com.ethereal.audio.ethAudio {

	public class EthAudio {
		private static EthAudio instance;

		// Host hooks (read-only).
		public float musicVolume { get; private set; }
		public float effectsVolume { get; private set; }
		public string currentMusic { get; private set; }

		public static EthAudio getInstance() { return getInstance(null); }
		public static EthAudio getInstance(object owner) {
			if (instance == null) instance = new EthAudio();
			return instance;
		}

		public void setMusicVolume(float volume) { musicVolume = volume; }
		public void setEffectsVolume(float volume) { effectsVolume = volume; }
		public void playMusic(string clip) { currentMusic = clip; }
		public void playEffect(string clip) {}
		public void refreshPos() {}
	}
}
