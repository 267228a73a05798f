// The host's small helpers for building a scene the way the editor would hold it: objects, their
// components and the values their scripts read. Scenes are built while the engine holds back
// Awake, so references may be wired in any order; everything wakes once the builder returns.
using System;
using UnityEngine;

public static class SceneKit
{
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A new child object carrying one component.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
	{
		UISprite sprite = Child<UISprite>(parent, name);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A button showing the sprite; a tap calls the method on the target, as its
	/// onClick list set in the editor would.</summary>
	public static UIButton Button(GameObject parent, string name, string sprite, MonoBehaviour target, string method)
	{
		UIButton button = Sprite(parent, name, sprite).gameObject.AddComponent<UIButton>();
		button.normalSprite = sprite;
		if (target != null)
			button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>A full-screen panel, hidden until opened.</summary>
	public static GameObject Panel(GameObject parent, string name)
	{
		GameObject panel = Obj(name, parent);
		panel.AddComponent<UIPanel>();
		panel.SetActive(false);
		return panel;
	}

	/// <summary>A list view: its data source, a vertical grid of rows cellHeight apart, and the row
	/// prefab.</summary>
	public static DORVARATableViewController Table<TSource>(GameObject parent, string name, float cellHeight, GameObject cellPrefab) where TSource : DORVARATableViewDataSource
	{
		DORVARATableViewController table = Child<DORVARATableViewController>(parent, name);
		table.dataSource = table.gameObject.AddComponent<TSource>();
		table.grid = Child<UIGrid>(table.gameObject, "Grid");
		table.grid.arrangement = UIGrid.Arrangement.Vertical;
		table.grid.cellHeight = cellHeight;
		table.cellPrefab = cellPrefab;
		return table;
	}

	/// <summary>A blank picture of the size in pixels, 100 pixels a world unit.</summary>
	public static UnityEngine.Sprite BlankSprite(string name, int width, int height)
	{
		Texture2D tex = new Texture2D(width, height);
		tex.name = name;
		return UnityEngine.Sprite.Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), 100f);
	}

	/// <summary>A prefab held by the scene: it never runs, and Instantiate copies it.</summary>
	public static GameObject Template(string name)
	{
		GameObject go = new GameObject(name);
		EngineHost.MakeTemplate(go);
		return go;
	}

	/// <summary>A sound or picture asset: a blank placeholder unless the project holds it.</summary>
	public static T Asset<T>(string path) where T : UnityEngine.Object
	{
		return Resources.Load<T>(path);
	}
}
