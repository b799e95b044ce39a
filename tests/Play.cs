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
		LocalPushWrapper.scheduled.Clear();
		AudioService.Instance.SetMuteMode(false);
	}

	/// <summary>
	/// Saves the start time as an earlier run would have left it, days ago.
	/// </summary>
	protected static void bornDaysAgo(double days) {
		stamp(GrowSaveKey.START_TIME, days);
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
	/// Lets time run until the screen shows text, at most max seconds; the screen then.
	/// </summary>
	protected string waitFor(string text, float max = 15f) {
		string s = screen();
		for (float t = 0f; !s.Contains(text) && t < max; t += 0.1f) {
			game.Wait(0.1f);
			s = screen();
		}
		Assert.Contains(text, s);
		return s;
	}

	protected static void stamp(string key, double daysAgo) {
		SaveWrapper.setString(key, DateUtil.toBinaryStr(DateUtil.getNow().AddDays(-daysAgo)));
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
