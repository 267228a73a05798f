// Stand-in for the community NotificationCenter script: observers register for a notification
// name, and a posted notification is delivered to each of them with
// gameObject.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver). Observers that
// have been destroyed are dropped when met.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter {
	static NotificationCenter defaultCenter;

	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter {
		get {
			if (defaultCenter == null) {
				defaultCenter = new NotificationCenter();
			}
			return defaultCenter;
		}
	}

	/// <summary>
	/// Registers the observer for the name; adding the same observer twice keeps one entry.
	/// </summary>
	public void AddObserver(Component observer, string name) {
		if (string.IsNullOrEmpty(name)) {
			Debug.Log("Null name specified for notification in AddObserver.");
			return;
		}
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) {
			list = new List<Component>();
			observers[name] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public void PostNotification(Component sender, string name) {
		PostNotification(sender, name, null);
	}

	/// <summary>
	/// Sends the notification to every live observer of the name, in the order they were added.
	/// </summary>
	public void PostNotification(Component sender, string name, Hashtable data) {
		if (string.IsNullOrEmpty(name)) {
			Debug.Log("Null name sent to PostNotification.");
			return;
		}
		Notification notification = new Notification(sender, name, data);
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) {
			return;
		}
		// A copy, since a receiver may add observers while the message is delivered.
		List<Component> receivers = new List<Component>(list);
		foreach (Component observer in receivers) {
			if (observer == null) {
				list.RemoveAll(o => ReferenceEquals(o, observer));
			} else {
				observer.gameObject.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Notification {
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component sender, string name, Hashtable data) {
			this.sender = sender;
			this.name = name;
			this.data = data;
		}
	}
}
