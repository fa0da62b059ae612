using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using com.ethereal.ethInAppPurchase;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game in the host's scene with a saved-data file of the test's own
public abstract class GameTest : IDisposable {

	/// <summary>
	/// Each test writes its own temporary save, so no test sees another's data.
	/// </summary>
	private readonly string saveFile = Path.GetTempFileName();

	// A fresh run on a save holding these values, e.g. "{\"MONEY\":100}"
	protected void start(string save = "{}") {
		File.WriteAllText(saveFile, save);
		restart();
	}

	// A new run of the game on the same save, as when the player opens it again
	protected void restart() {
		// Tests share static game state and one scene, so they run one at a time. The file is set
		// before GameData's instance is cleared, so the next getInstance reads this save.
		EthPersistent.setFile(saveFile);
		setStatic(typeof(GameData), "instance", null);
		setStatic(typeof(ManejadorVentanas), "instance", null);
		GameController.type = GameController.TYPE_MULTIPLAYER;
		GameController.multiplayerType = GameController.MULTIPLAYER_FIRST_POINTS;
		GameController.isInMain = false;
		GameController.amountPlays = 0;
		MenuArcade.isInTutorial = false;
		EthInAppPurchase.getInstance().setTestAnswer(false);
		// A fixed seed makes the random draws repeat, e.g. which power-up the manager puts down.
		UnityEngine.Random.seed = 7;
		Scene.build();
	}

	private static void setStatic(Type type, string field, object value) {
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	protected static void tap(string name) {
		Assert.True(Scene.tap(name), "nothing to tap named " + name);
	}

	protected static List<string[]> screen() {
		return GameController.instance.gui.listVisible();
	}

	protected static bool shows(string name) {
		// Textures do not count as shown; only the other kinds do.
		return screen().Exists(c => c[1] == name && c[0] != "Texture");
	}

	// The text of the visible component of that name (the last one when several)
	protected static string text(string name) {
		string[] found = screen().FindLast(c => c[1] == name);
		Assert.True(found != null, name + " is not on the screen");
		return found[2];
	}

	protected static bool showsText(string text) {
		return screen().Exists(c => c[2] == text);
	}

	protected static GameObject find(string name) {
		return GameObject.Find(name);
	}

	public void Dispose() {
		// A test fails if any script raised an error while it ran.
		Assert.Equal(0, Engine.scriptErrors);
		File.Delete(saveFile);
	}
}
