// Stand-ins for the maker's device and server wrappers in Tack: sound, screenshots, the share
// sheet, local notifications and the server switch. They print or keep what the device would do.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

namespace Tack {

	public class AudioService {
		public static AudioService Instance { get; } = new AudioService();
		bool mute;

		public void PlaySe(string name) {
			if (!mute) {
				Console.WriteLine("sound: " + name);
			}
		}

		public void SetMuteMode(bool flag) { mute = flag; }
	}

	public class ScreenShotService {
		public static ScreenShotService Instance { get; } = new ScreenShotService();

		// A blank 1x1 placeholder picture.
		const string BLANK_PNG = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

		public void Take(Action<string> callback) {
			string path = Path.Combine(Path.GetTempPath(), "capture_" + Guid.NewGuid().ToString("N") + ".png");
			File.WriteAllBytes(path, Convert.FromBase64String(BLANK_PNG));
			callback(path);
		}
	}

	public class ShareWrapper {
		public static void share(string message, string url, string path) {
			Console.WriteLine("share: " + message + " " + url + " " + path);
		}
	}

	public class LocalPushWrapper {
		public static readonly List<Notification> scheduled = new List<Notification>();

		public static Notification create() { return new Notification(); }

		public static void clear() {
			scheduled.Clear();
			Console.WriteLine("push: cleared");
		}

		public static void setNotification(Notification n) {
			scheduled.Add(n);
			Console.WriteLine("push in " + n.minutes + " min: " + n.title + " " + n.message);
		}

		public class Notification {
			public string title;
			public string message;
			public int minutes;
		}
	}

	/// <summary>
	/// Reads the switches from the local file server_switch.json instead of the server.
	/// </summary>
	public class ServerSwitchModel : SingletonMonoBehaviour<ServerSwitchModel> {
		public JSONNode data;

		void Start() {
			data = JSON.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server_switch.json")));
			NotificationCenter.DefaultCenter.PostNotification(this, "onServerSwitchModel");
		}
	}

}
