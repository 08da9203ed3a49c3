using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: no objects, an empty save folder, the shipped CSV data reloaded.
/// </summary>
public abstract class World {
	protected World() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Global.Instance._csv = new DataCsv();
		Global.Instance.LOAD();
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Writes a data file beside the shipped ones, for the CSV classes to load.</summary>
	protected static string WriteCsv(string name, string text) {
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "csv", name + ".csv"), text);
		return "csv/" + name + ".csv";
	}
}
