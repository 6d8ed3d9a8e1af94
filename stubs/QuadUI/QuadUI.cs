// Stand-in for the Quad UI plug-in: the component that turns the pointer into element events.
using UnityEngine;

public class QuadUI : MonoBehaviour
{
	static QuadUI instance;
	public Camera cam;
	InteractiveElement2D over, pressed;

	public static QuadUI Instance
	{
		get
		{
			if (!instance) instance = new GameObject("QuadUI").AddComponent<QuadUI>();
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	// Raycasts through the mouse each frame: "roll out"/"roll over" when the element under it changes,
	// "press" on button down over an element, "release" to the pressed element when the button is up.
	void Update()
	{
		if (!cam) cam = Camera.main;
		InteractiveElement2D hit = null;
		RaycastHit info;
		if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out info))
			hit = info.collider.GetComponent<InteractiveElement2D>();
		if (hit != over)
		{
			if (over) over.Dispatch("roll out");
			over = hit;
			if (hit) hit.Dispatch("roll over");
		}
		if (hit && Input.GetMouseButtonDown(0))
		{
			pressed = hit;
			hit.Dispatch("press");
		}
		if (pressed && !Input.GetMouseButton(0))
		{
			InteractiveElement2D p = pressed;
			pressed = null;
			p.Dispatch("release");
		}
	}
}
