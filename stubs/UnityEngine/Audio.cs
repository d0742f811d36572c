// Stand-in for Unity's audio (UnityEngine): AudioSource, AudioClip, AudioListener and the audio
// device, which mixes the playing sources into stereo blocks as game time passes and hands them
// to OnAudioFilterRead. Nothing is sent to a speaker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum AudioType { WAV, MPEG }

	public class AudioClip : Object
	{
		internal float[] data;
		internal int channels, frequency;
		internal int samples { get { return data.Length / channels; } }
		public float length { get { return (float)samples / frequency; } }

		/// <summary>WAV through NAudio.Core's WaveFileReader, MP3 through NLayer's MpegFile.</summary>
		internal static AudioClip Decode(string name, byte[] bytes, AudioType type)
		{
			var list = new List<float>();
			var buffer = new float[8192];
			int n;
			AudioClip clip = new AudioClip { name = name };
			if (type == AudioType.MPEG)
			{
				var mp3 = new NLayer.MpegFile(new MemoryStream(bytes));
				while ((n = mp3.ReadSamples(buffer, 0, buffer.Length)) > 0) list.AddRange(buffer.Take(n));
				clip.channels = mp3.Channels;
				clip.frequency = mp3.SampleRate;
			}
			else
			{
				var wav = new NAudio.Wave.WaveFileReader(new MemoryStream(bytes));
				var provider = NAudio.Wave.WaveExtensionMethods.ToSampleProvider(wav);
				while ((n = provider.Read(buffer, 0, buffer.Length)) > 0) list.AddRange(buffer.Take(n));
				clip.channels = wav.WaveFormat.Channels;
				clip.frequency = wav.WaveFormat.SampleRate;
			}
			clip.data = list.ToArray();
			return clip;
		}

		/// <summary>Adds the frame at index f to the stereo frame i of buf; mono goes to both sides.</summary>
		internal void AddFrame(float[] buf, int i, long f)
		{
			buf[2 * i] += data[f * channels];
			buf[2 * i + 1] += data[f * channels + channels - 1];
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip mClip;
		double pos;
		bool playing;
		readonly List<KeyValuePair<AudioClip, double>> voices = new List<KeyValuePair<AudioClip, double>>();
		public float volume = 1;
		public float pan;
		public float pitch = 1;
		public bool loop;

		/// <summary>A new clip stops the source.</summary>
		public AudioClip clip
		{
			get { return mClip; }
			set { if (value != mClip) { playing = false; pos = 0; } mClip = value; }
		}

		public bool isPlaying { get { return playing; } }
		public float time
		{
			get { return mClip == null ? 0 : (float)(pos / mClip.frequency); }
			set { pos = mClip == null ? 0 : value * mClip.frequency; }
		}

		/// <summary>Goes on from the paused time; a playing source starts again.</summary>
		public void Play()
		{
			if (playing) pos = 0;
			playing = mClip != null;
		}

		public void Pause() { playing = false; }
		public void Stop() { playing = false; pos = 0; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) voices.Add(new KeyValuePair<AudioClip, double>(clip, 0)); }

		internal bool audible { get { return (playing && mClip != null) || voices.Count > 0; } }

		/// <summary>The clip from time on at pitch, the one-shot voices, then volume and pan.</summary>
		internal void Render(float[] buf)
		{
			int frames = buf.Length / 2;
			double rate = AudioSettings.outputSampleRate;
			for (int i = 0; i < frames && playing; i++)
			{
				int count = mClip.samples;
				if (count > 0) mClip.AddFrame(buf, i, (long)pos);
				pos += pitch * mClip.frequency / rate;
				if (pos >= count || pos < 0)
				{
					if (loop && count > 0) pos = (pos % count + count) % count;
					else { playing = false; pos = 0; }
				}
			}
			for (int v = voices.Count - 1; v >= 0; v--)
			{
				AudioClip c = voices[v].Key;
				double p = voices[v].Value;
				for (int i = 0; i < frames && p < c.samples; i++, p += c.frequency / rate) c.AddFrame(buf, i, (long)p);
				if (p >= c.samples) voices.RemoveAt(v);
				else voices[v] = new KeyValuePair<AudioClip, double>(c, p);
			}
			float left = volume * (pan > 0 ? 1 - pan : 1), right = volume * (pan < 0 ? 1 + pan : 1);
			for (int i = 0; i < frames; i++) { buf[2 * i] *= left; buf[2 * i + 1] *= right; }
		}
	}

	public class AudioListener : Behaviour {}

	public static class AudioSettings
	{
		public static int outputSampleRate = 44100;
		public static void GetDSPBufferSize(out int bufferLength, out int numBuffers) { bufferLength = AudioDevice.Frames; numBuffers = 4; }
	}

	/// <summary>
	/// The device: a block of 1024 stereo frames for each 1024 frames of game time. Each audible
	/// source's block goes to OnAudioFilterRead on its object, their sum to the listener's object.
	/// </summary>
	internal static class AudioDevice
	{
		internal const int Frames = 1024;
		static long made;

		internal static void Run(double now)
		{
			long due = (long)(now * AudioSettings.outputSampleRate);
			if (made > due) made = due;
			for (; made + Frames <= due; made += Frames)
			{
				float[] mix = new float[2 * Frames];
				foreach (AudioSource s in Engine.Live<AudioSource>().Where(s => s.audible))
				{
					float[] block = new float[2 * Frames];
					s.Render(block);
					s.gameObject.SendMessage("OnAudioFilterRead", block, 2);
					for (int i = 0; i < mix.Length; i++) mix[i] += block[i];
				}
				AudioListener listener = Engine.Live<AudioListener>().FirstOrDefault();
				if (listener != null) listener.gameObject.SendMessage("OnAudioFilterRead", mix, 2);
			}
		}
	}
}
