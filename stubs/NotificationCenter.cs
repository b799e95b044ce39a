// Stand-in for the NotificationCenter script: calls each observer's method of the notification's
// name, with a Notification when the method takes one. Observers destroyed by a reload are dropped.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class NotificationCenter {
	public static NotificationCenter DefaultCenter { get; } = new NotificationCenter();

	readonly List<(Component observer, string name)> observers = new List<(Component, string)>();

	public void AddObserver(Component observer, string name) {
		observers.Add((observer, name));
	}

	public void PostNotification(Component sender, string name) {
		PostNotification(sender, name, null);
	}

	public void PostNotification(Component sender, string name, Hashtable data) {
		observers.RemoveAll(o => o.observer == null);
		Notification n = new Notification { data = data };
		foreach ((Component observer, string aName) in observers.ToList()) {
			if (aName != name || observer == null) {
				continue;
			}
			MethodInfo m = observer.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { n }, null);
		}
	}

	public class Notification {
		public Hashtable data;
	}
}
