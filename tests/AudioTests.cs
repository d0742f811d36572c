/*
 * Plays generated sine WAVs and a bundled MP3 through the example's decks, piano and recorder by
 * typed lines, and checks the audio sources, sprites, labels, sliders and the WAV files written
 * into the data folder. Each test starts from Scene's fresh level and temp folders, and uses Load
 * to browse a file into a deck's playlist. Deck 1 and 2 are the objects Player1 and Player2.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

/// <summary>The jobs that need sound, driven through the example's levels and typed lines.</summary>
public class AudioTests : Scene
{
	AudioSource Deck(int d) { return Get<AudioSource>("Player" + d); }

	[Fact]
	public void TappedFilesLoadIntoTheDeckPlaylistAsWavAndMp3()
	{
		// The MP3 is copied under an upper-case name, and its row and clip must still read SONG,
		// without extension, at about two seconds long.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "song.mp3"), Path.Combine(music, "SONG.MP3"));
		Load(1, Wav("a.wav", 440, 1));
		Load(1, Path.Combine(music, "SONG.MP3"));
		Assert.Equal(new[] { "a", "SONG" }, Rows("grid1"));
		Run("click grid1/1", "wait 0.5");
		Assert.Equal("SONG", Deck(1).clip.name);
		Assert.InRange(Deck(1).clip.length, 1.9f, 2.2f);
		Assert.True(Deck(1).isPlaying);
	}

	[Fact]
	public void PlayPausesNextAndPrevWrapAndTheLabelShowsTheTime()
	{
		Load(1, Wav("a.wav", 440, 2));
		Load(1, Wav("b.wav", 440, 2));
		Run("click grid1/0", "wait 0.5");
		Assert.True(Deck(1).isPlaying);
		Assert.Equal("b_round_pause1", Sprite("play1"));
		Assert.Equal(Deck(1).time, float.Parse(Get<UILabel>("time1").text), 1);
		// The 2 s wait is longer than the track, so it checks that a paused deck neither advances
		// its time nor moves on to the next track.
		Run("click play1", "wait 2");
		Assert.Equal("a", Deck(1).clip.name);
		Assert.False(Deck(1).isPlaying);
		Assert.Equal("b_round_play0", Sprite("play1"));
		Assert.Equal(0.5f, Deck(1).time, 1);
		// From the first track, prev wraps to the last one, b, and next then wraps back to a.
		Run("click play1", "click prev1");
		Assert.Equal("b", Deck(1).clip.name);
		Run("click next1");
		Assert.Equal("a", Deck(1).clip.name);
		Assert.True(Deck(1).isPlaying);
	}

	[Fact]
	public void AllStopStopsAndSynchRestartsBothDecks()
	{
		Load(1, Wav("a.wav", 440, 2));
		Load(2, Wav("b.wav", 440, 2));
		// Deck 2 starts 0.3 s after deck 1, so their times only agree to two decimals once Synch
		// has run.
		Run("click grid1/0", "wait 0.3", "click grid2/0", "wait 0.3", "click Synch");
		Assert.Equal(Deck(1).time, Deck(2).time, 2);
		Assert.True(Deck(1).isPlaying && Deck(2).isPlaying);
		Run("click AllStop", "wait 2");
		Assert.False(Deck(1).isPlaying || Deck(2).isPlaying);
		Assert.Equal(0, Deck(1).time);
		Assert.Equal("b_round_play0", Sprite("play2"));
	}

	[Fact]
	public void EndOfTrackMovesOnAndRepeatKeepsIt()
	{
		Load(1, Wav("a.wav", 440, 0.3f));
		Load(1, Wav("b.wav", 440, 0.3f));
		// Tracks last 0.3 s, so a 0.4 s wait crosses the end of the first one; with repeat on, b
		// is kept instead.
		Run("click grid1/0", "wait 0.4");
		Assert.Equal("b", Deck(1).clip.name);
		Assert.True(Deck(1).isPlaying);
		Run("click repeat1", "wait 0.4");
		Assert.Equal("b", Deck(1).clip.name);
		Assert.True(Deck(1).isPlaying);
	}

	void ThreeTracks() { foreach (string t in new[] { "a", "b", "c" }) Load(1, Wav(t + ".wav", 440, 1)); }

	[Fact]
	public void TappedRowPlaysAndARowSwipedFarEnoughLeaves()
	{
		ThreeTracks();
		Run("click grid1/1");
		Assert.Equal("b", Deck(1).clip.name);
		// A 300 px swipe leaves all three tracks; a further 50 px on the same row removes it, as a
		// single 350 px swipe does in the tests below.
		Run("drag grid1/0 300 0", "wait 0.1");
		Assert.Equal(3, Get<Core_myplayer>("Player1").playlist.Count);
		Run("drag grid1/0 50 0", "wait 0.1");
		Assert.Equal(new[] { "b", "c" }, Get<Core_myplayer>("Player1").playlist.Select(c => c.name));
		Assert.Equal(new[] { "b", "c" }, Rows("grid1"));
		Run("click next1");
		Assert.Equal("c", Deck(1).clip.name);
	}

	[Fact]
	public void SwipingTheCurrentTrackGoesBackToTheFirst()
	{
		ThreeTracks();
		Run("click grid1/2", "drag grid1/2 350 0", "wait 0.1");
		Assert.Equal("a", Deck(1).clip.name);
		Run("click next1");
		Assert.Equal("b", Deck(1).clip.name);
	}

	[Fact]
	public void RowsAfterASwipedRowPlayTheTrackTheyName()
	{
		ThreeTracks();
		Run("drag grid1/0 350 0", "wait 0.1");
		// Once a is gone the row indices shift, so rows are found by their label, and each must
		// play the track it names.
		Run("click " + Row("grid1", "c"));
		Assert.Equal("c", Deck(1).clip.name);
		Run("click " + Row("grid1", "b"));
		Assert.Equal("b", Deck(1).clip.name);
	}

	[Fact]
	public void AutoNextPausesThisDeckAndStartsTheOther()
	{
		Load(1, Wav("a.wav", 440, 2));
		Load(2, Wav("b.wav", 440, 2));
		// play2 pauses deck 2 after it starts; with autonext on, next1 is expected to pause deck 1
		// and start deck 2.
		Run("click grid2/0", "click play2", "click grid1/0", "click autonext", "click next1");
		Assert.False(Deck(1).isPlaying);
		Assert.True(Deck(2).isPlaying);
		Assert.Equal("b_round_play0", Sprite("play1"));
		Assert.Equal("b_round_pause1", Sprite("play2"));
	}

	[Fact]
	public void EqualizerBarsFollowTheSpectrum()
	{
		Load(1, Wav("a.wav", 440, 2));
		Run("click grid1/0", "wait 0.5");
		// A 440 Hz sine should put level in band 2 and leave band 7 below a tenth of it; pausing
		// the deck drops the bars to zero.
		float[] bars = Enumerable.Range(0, 10).Select(i => Get<UISlider>("band1_" + i).value).ToArray();
		Assert.True(bars[2] > 0.02f);
		Assert.True(bars[7] < bars[2] / 10);
		Run("click play1", "wait 0.1");
		Assert.Equal(0, Get<UISlider>("band1_2").value);
	}

	[Fact]
	public void TopBarsFollowTheHighestBands()
	{
		Load(1, Wav("a.wav", 15000, 2));
		Run("click grid1/0", "wait 0.5");
		Assert.True(Get<UISlider>("band1_8").value > 0.002f);
		Assert.True(Get<UISlider>("band1_9").value > 0.002f);
	}

	[Fact]
	public void DiscTurnsWhilePlayingAndScratchingSetsPitchAndMutes()
	{
		Load(1, Wav("a.wav", 440, 2));
		// The first child of disc1 is the vinyl, which must not turn until a track plays.
		Transform vinyl = Obj("disc1").transform.GetChild(0);
		Quaternion still = vinyl.rotation;
		Run("wait 0.2");
		Assert.Equal(still, vinyl.rotation);
		Run("click grid1/0", "wait 0.2");
		Assert.NotEqual(still, vinyl.rotation);
		// While the disc is held the deck is silent and looping, and a drag sets a pitch other
		// than 0 or 1; release restores pitch 1, volume 1 and no loop.
		Run("click mute", "press disc1 100 0");
		Assert.Equal(0, Deck(1).volume);
		Assert.True(Deck(1).loop);
		Run("drag disc1 0 50");
		Assert.NotEqual(0, Deck(1).pitch);
		Assert.NotEqual(1, Deck(1).pitch);
		Run("release disc1");
		Assert.Equal(1, Deck(1).pitch);
		Assert.Equal(1, Deck(1).volume);
		Assert.False(Deck(1).loop);
	}

	[Fact]
	public void PianoKeysPlayTheirSampleAndTheMeterReadsTheLevel()
	{
		// This sample sits under Resources beside the program and is shared by every run, so it is
		// overwritten with a loud sine and its bytes are restored in finally.
		string sample = Path.Combine(AppContext.BaseDirectory, "Resources", "piano", "2", "c2#.wav");
		byte[] silent = File.ReadAllBytes(sample);
		try
		{
			File.Copy(Wav("loud.wav", 440, 1), sample, true);
			Run("click OpenBot1", "wait 1.1", "press 1", "wait 0.1");
			Assert.Equal(0, Get<UISlider>("meter").value);
			// After switching preset and pressing 0, the first hover over key 1 still reads 0 on
			// the meter and only the second reads above 0.2; a 100 px left drag of synthVolume
			// gives the piano volume 0.5.
			Run("release 1", "click preset", "press 0", "over 1", "wait 0.1");
			Assert.Equal(0, Get<UISlider>("meter").value);
			Run("over 1", "wait 0.1");
			Assert.True(Get<UISlider>("meter").value > 0.2f);
			Run("drag synthVolume -100 0", "over 1");
			Assert.Equal(0.5f, Get<AudioSource>("Piano").volume);
		}
		finally { File.WriteAllBytes(sample, silent); }
	}

	[Fact]
	public void PresetButtonCyclesOneTwoThree()
	{
		Run("click OpenBot1", "wait 1.1");
		Assert.Equal(new[] { "2", "3", "1" }, Enumerable.Range(0, 3).Select(i => { Run("click preset"); return Get<UILabel>("presetLabel").text; }));
	}

	string Record(int n) { return Path.Combine(Application.persistentDataPath, "Record" + n + ".wav"); }

	[Fact]
	public void RecorderSavesWhatPlayedAndNumbersOnAcrossRuns()
	{
		Load(1, Wav("a.wav", 440, 2));
		Run("click grid1/0", "click rec", "wait 1", "click rec");
		Assert.Equal("b_round_rec0", Sprite("rec"));
		Assert.Equal(Record(0), Label("pathWidget/0"));
		byte[] b = File.ReadAllBytes(Record(0));
		// These follow the 44-byte WAV header layout: RIFF, the RIFF size at byte 4 equal to the
		// file length less 8, and the data size at byte 40 equal to the length less 44.
		Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(b, 0, 4));
		Assert.Equal(b.Length - 8, BitConverter.ToInt32(b, 4));
		Assert.Equal(b.Length - 44, BitConverter.ToInt32(b, 40));
		using (var reader = new WaveFileReader(Record(0)))
		{
			Assert.Equal(new WaveFormat(44100, 16, 2), reader.WaveFormat);
			Assert.InRange(reader.TotalTime.TotalSeconds, 0.9, 1.1);
			float[] samples = new float[(int)reader.SampleCount * 2];
			int n = reader.ToSampleProvider().Read(samples, 0, samples.Length);
			Assert.Equal(0.5f, samples.Take(n).Max(), 2);
		}
		// Restarting the example in the same data folder must number the next recording 1 rather
		// than reuse Record0.
		Example.Host.Start();
		Run("click rec", "wait 0.2", "click rec");
		Assert.True(File.Exists(Record(1)));
	}

	[Fact]
	public void RecorderClipsALoudMixAndLogsThePathItSaved()
	{
		Load(1, Wav("a.wav", 300, 2, 0.9f));
		Load(2, Wav("b.wav", 300, 2, 0.9f));
		Run("click grid1/0", "click grid2/0", "click Synch", "click rec", "wait 1", "click rec");
		using (var reader = new WaveFileReader(Record(0)))
		{
			float[] samples = new float[(int)reader.SampleCount * 2];
			int n = reader.ToSampleProvider().Read(samples, 0, samples.Length);
			Assert.Equal(1, samples.Take(n).Max(), 3);
			// Two synched 0.9 sines sum to 1.8, so the peak must sit at 1. Samples are interleaved
			// stereo, so i and i-2 are neighbours in one channel; at 300 Hz the steepest step is
			// about 2π·300/44100·1.8 ≈ 0.077, so no step should come near 0.5.
			Assert.All(Enumerable.Range(2, n - 2), i => Assert.InRange(samples[i] - samples[i - 2], -0.5f, 0.5f));
		}
		Assert.Contains("SaveRec = " + Record(0), log.ToString());
	}

	[Fact]
	public void StopDeletesTheRecording()
	{
		// The file exists while recording; recStop must delete it and reset the button, and the
		// next recording takes number 0 again.
		Run("click rec", "wait 0.2");
		Assert.True(File.Exists(Record(0)));
		Run("click recStop");
		Assert.False(File.Exists(Record(0)));
		Assert.Equal("b_round_rec0", Sprite("rec"));
		Run("click rec", "wait 0.2", "click rec");
		Assert.True(File.Exists(Record(0)));
	}

	[Fact]
	public void RecorderSavesByItselfAfterMaxTimeLength()
	{
		Get<Core_RecToWAV>("Camera").Max_time_length = 0.5f;
		Run("click rec", "wait 0.7");
		Assert.True(File.Exists(Record(0)));
		Assert.Equal(Record(0), Label("pathWidget/0"));
	}
}
