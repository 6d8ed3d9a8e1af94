/*
 * Per-button state for GameTypeSelection: the Timer that drives its hover pulse, and a Hovering
 * flag whose setter tints the material white when hovered and light grey otherwise.
 */
using UnityEngine;

public class GameTypeSelectionObject : MonoBehaviour {
	private Vector3 startPos;
	private Vector3 targetPos;
	private float eventTime = 1.0f;
	private float timer;
	private bool hovered;
	
	public float Timer {
		get { return timer; }
		set { timer = value; }
	}
	
	// Use this for initialization
	void Start () {
		gameObject.active = true;
		hovered = false;
	}
	
	public void SetEventTime(float etime) {
		eventTime = etime;	
	}
	
	public bool Hovering {
		get { return hovered; }
		set
		{
			hovered = value;
			if (hovered) {
				renderer.material.color = Color.white;
			} else {
				renderer.material.color = new Color(.8f, .8f, .8f);
			}
		}
	}
	
	public void SlideOn(Vector3 start, Vector3 end, float etime)
	{
	}
	
	
	
	public bool Update() {	
		return true;
	}
	
}
