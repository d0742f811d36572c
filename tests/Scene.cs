using System;
using System.IO;
using System.Linq;
using Example;
using NAudio.Wave;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: tests that load a level run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example on level 0, with its own data folder and music folder.</summary>
public abstract class Scene : IDisposable
{
	protected readonly string music = Directory.CreateTempSubdirectory("music").FullName;
	protected readonly StringWriter log = new StringWriter();

	readonly string data = Directory.CreateTempSubdirectory("data").FullName;

	protected Scene()
	{
		Application.persistentDataPath = data;
		Console.SetOut(log);
		Host.Start();
	}

	public void Dispose()
	{
		Directory.Delete(music, true);
		Directory.Delete(data, true);
	}

	protected static string Run(params string[] lines) { return string.Concat(lines.Select(Host.Exec)); }
	/// <summary>An active object by its typed NAME, as the host finds it.</summary>
	protected static GameObject Obj(string name) { return Host.Find(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Sprite(string button) { return Obj(button).transform.FindChild("Background").GetComponent<UISprite>().spriteName; }
	protected static string Label(string name) { return Obj(name).transform.FindChild("Label").GetComponent<UILabel>().text; }

	/// <summary>The labels of the grid's rows.</summary>
	protected static string[] Rows(string grid)
	{
		Transform g = Obj(grid).transform;
		return Enumerable.Range(0, g.childCount).Select(i => g.GetChild(i).FindChild("Label").GetComponent<UILabel>().text).ToArray();
	}

	/// <summary>The typed NAME of the grid's row with that label.</summary>
	protected static string Row(string grid, string label) { return grid + "/" + Array.IndexOf(Rows(grid), label); }

	/// <summary>A mono 16-bit WAV of a sine at hz in the music folder.</summary>
	protected string Wav(string name, float hz, float seconds, float amplitude = 0.5f)
	{
		string path = Path.Combine(music, name);
		float[] samples = Enumerable.Range(0, (int)(44100 * seconds)).Select(i => amplitude * (float)Math.Sin(2 * Math.PI * hz * i / 44100)).ToArray();
		using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 1))) writer.WriteSamples(samples, 0, samples.Length);
		return path;
	}

	/// <summary>Opens deck d's list and browses from the top folder to the file, which it loads.</summary>
	protected static void Load(int deck, string path)
	{
		if (Obj("opener" + deck) == null) Run(deck == 1 ? "click OpenLeft1" : "click OpenRight1", "wait 1.1");
		Run("click opener" + deck);
		foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries)) Run("click " + Row("grid" + deck, part));
		Run("wait 0.3");
	}
}
