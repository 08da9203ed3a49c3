using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: no objects, an empty save folder, the shipped CSV data reloaded,
/// a seeded Random, and the printed output kept. The game is driven with the host's commands.
/// </summary>
public abstract class World {
	readonly StringWriter output = new StringWriter();

	protected World() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Global.Instance._csv = new DataCsv();
		Global.Instance.LOAD();
		AdInterstitial.answer = 1;
		UnityEngine.Random.InitState(1);
		Console.SetOut(output);
	}

	protected string Output { get { return output.ToString(); } }

	protected static void Run(params string[] commands) {
		foreach (string c in commands) Program.Run(c);
	}

	/// <summary>The host start, run until the title shows.</summary>
	protected static void Boot() {
		Scenes.Start();
		Run("frames 200");
	}

	/// <summary>Boots, starts a game at the given level and closes the tutorial.</summary>
	protected static void StartGame(int level = 1) {
		DebugRow()._start = level;
		Boot();
		Run("click StartButton", "frames 100");
		if (GameObject.Find("Tutorial") != null) Run("click OkButton", "frames 1");
	}

	protected static CsvDebug DebugRow() { return Global.Instance._csv._csvDebug.getData(1); }
	protected static GameRootScript Game() { return UnityEngine.Object.FindObjectsOfType<GameRootScript>()[0]; }
	protected static EnemyScript[] Viruses() { return UnityEngine.Object.FindObjectsOfType<EnemyScript>(); }
	protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>The screen pixel of a world point, as the host's pointer commands take it.</summary>
	protected static string At(float x, float y) {
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}",
			(x / (5f * 640 / 1136) + 1) * 320, (y / 5 + 1) * 568);
	}

	/// <summary>Holds a virus still at a point.</summary>
	protected static EnemyScript Pin(EnemyScript virus, float x, float y) {
		virus._enemySpeed = 0;
		virus.transform.position = new Vector3(x, y, 0);
		virus.GetComponent<Rigidbody>().velocity = Vector3.zero;
		return virus;
	}

	/// <summary>Writes a data file beside the shipped ones, for the CSV classes to load.</summary>
	protected static string WriteCsv(string name, string text) {
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "csv", name + ".csv"), text);
		return "csv/" + name + ".csv";
	}
}
