// Stand-in for the Quad UI plug-in: menu screens and the manager that opens them one after another.
using UnityEngine;

public class Screen2D : MonoBehaviour
{
	public Screen2DManager manager;
	bool initialized;

	protected virtual void Init()
	{
	}

	public void Open()
	{
		if (!initialized)
		{
			initialized = true;
			Init();
		}
		manager.TransitionDidBegin();
		gameObject.SetActiveRecursively(true);
		manager.TransitionDidEnd();
		manager.ScreenDidOpen(this);
	}

	public void Close()
	{
		manager.TransitionDidBegin();
		gameObject.SetActiveRecursively(false);
		manager.TransitionDidEnd();
		manager.ScreenDidClose(this);
	}
}

public class Screen2DManager : MonoBehaviour
{
	public Screen2D[] screens = new Screen2D[0];
	int queued = -1;

	// Hides every screen and opens the first.
	public void Launch()
	{
		foreach (Screen2D s in screens)
		{
			s.manager = this;
			s.gameObject.SetActiveRecursively(false);
		}
		if (screens.Length > 0) screens[0].Open();
	}

	public void QueueScreen(int index)
	{
		queued = index;
	}

	public void OpenQueuedScreen()
	{
		if (queued < 0) return;
		Screen2D s = screens[queued];
		queued = -1;
		s.Open();
	}

	public virtual void TransitionDidBegin()
	{
	}

	public virtual void TransitionDidEnd()
	{
	}

	public virtual void ScreenDidOpen(Screen2D screen)
	{
	}

	public virtual void ScreenDidClose(Screen2D screen)
	{
	}
}
