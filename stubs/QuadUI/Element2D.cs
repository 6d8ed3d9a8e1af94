// Stand-in for the Quad UI plug-in: the 2D elements (plain, interactive, button, animated sprite).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Element2D : MonoBehaviour
{
	public Quad2D quad;
	public Vector2[] frames = new Vector2[0];
	Color tint = Color.white;

	public Color Tint
	{
		get { return tint; }
		set
		{
			tint = value;
			if (renderer) renderer.material.color = value;
		}
	}
}

public class InteractiveElement2D : Element2D
{
	public int id;
	bool disabled;
	List<KeyValuePair<string, Action<MouseEvent2D>>> listeners;

	public void AddEventListener(string type, Action<MouseEvent2D> handler)
	{
		if (listeners == null) listeners = new List<KeyValuePair<string, Action<MouseEvent2D>>>();
		listeners.Add(new KeyValuePair<string, Action<MouseEvent2D>>(type, handler));
	}

	public void RemoveEventListener(string type, Action<MouseEvent2D> handler)
	{
		if (listeners != null) listeners.Remove(new KeyValuePair<string, Action<MouseEvent2D>>(type, handler));
	}

	public void Disable()
	{
		disabled = true;
	}

	// Called by QuadUI: every handler of that type gets an event whose value is this element.
	internal void Dispatch(string type)
	{
		if (disabled || listeners == null) return;
		MouseEvent2D e = new MouseEvent2D(type);
		e.value = this;
		foreach (KeyValuePair<string, Action<MouseEvent2D>> l in listeners.ToArray())
			if (l.Key == type) l.Value(e);
	}
}

public class Button2D : InteractiveElement2D
{
}

public class Sprite2D : Element2D
{
	public int currentFrame;
	int shownFrame = -1;

	void Start()
	{
		Init();
	}

	void Update()
	{
		OnUpdate();
	}

	protected virtual void Init()
	{
	}

	// Shows frames[currentFrame] when it changed.
	protected virtual void OnUpdate()
	{
		if (currentFrame == shownFrame || currentFrame < 0 || currentFrame >= frames.Length) return;
		shownFrame = currentFrame;
		quad.UV(new Point2D((int)frames[currentFrame].x, (int)frames[currentFrame].y));
	}
}
