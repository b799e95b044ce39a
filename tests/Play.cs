using System;
using System.IO;
using GrowPackage;
using Tack;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game on fresh saves, played through the example's scene and commands, with what was printed.
/// </summary>
public abstract class Play {

	protected readonly StringWriter printed = new StringWriter();
	protected Game game;

	protected Play() {
		Console.SetOut(printed);
		Host.OpenPrefs(null);
	}

	/// <summary>
	/// Saves the start time as an earlier run would have left it, days ago.
	/// </summary>
	protected static void bornDaysAgo(double days) {
		SaveWrapper.setString(GrowSaveKey.START_TIME, DateUtil.toBinaryStr(DateUtil.getNow().AddDays(-days)));
	}

	protected void start() {
		game = new Game();
	}

	protected void run(params string[] commands) {
		foreach (string c in commands) {
			game.Do(c);
		}
	}

	/// <summary>
	/// What look prints now.
	/// </summary>
	protected string screen() {
		printed.GetStringBuilder().Clear();
		game.Look();
		return printed.ToString();
	}

}
