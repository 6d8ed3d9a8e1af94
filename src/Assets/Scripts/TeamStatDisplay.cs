/*
 * Shows a team's five ratings as bars and, whenever the team changes, animates each bar's width
 * from the previous team's values to the new team's values over half a second. SetColors sets the
 * bar and name colors, and SetTeam swaps the name texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamStatDisplay : MonoBehaviour {

	public GameObject ballHandlingObject;
	public GameObject speedObject;
	public GameObject shootingObject;
	public GameObject upsObject;
	public GameObject dunkingObject;
	public GameObject teamNameObject;
	
	public List<Texture2D> teamNames = new List<Texture2D>();
	
	NBAStats currentStats;
	NBAStats targetStats;
	
	static float sizePerPoint = 0.65f;
	
	float updateTimer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake() {
		// Starting from all-zero stats makes the first display grow the bars up from the zero
		// width.
		currentStats = new NBAStats(NBATeams.AtlantaHawks, 0, 0, 0, 0, 0);
		targetStats = NBAStatList.TeamStats(NBATeams.AtlantaHawks);
		
	}
	
	public void SetColors(Color barcolor, Color nameColor) {
		ballHandlingObject.renderer.material.color = barcolor;
		speedObject.renderer.material.color = barcolor;
		shootingObject.renderer.material.color = barcolor;
		upsObject.renderer.material.color = barcolor;
		dunkingObject.renderer.material.color = barcolor;
		teamNameObject.renderer.material.color = nameColor;
			
	}
	
	public void SetTeam(NBATeams team) {
		// The start point is the previous target, not the width now on screen, so a change made
		// mid-animation first jumps to the old team's full values.
		currentStats = targetStats;
		targetStats = NBAStatList.TeamStats(team);
		updateTimer = 0;
		// Indexed by the enum's integer value, so the texture list must follow the NBATeams order.
		teamNameObject.renderer.material.mainTexture = teamNames[(int)team];
	}
	
	// Update is called once per frame
	void Update () {
		
		if (ballHandlingObject != null && currentStats != null && targetStats != null) {
			// Doubling the elapsed time makes the animation finish in 0.5 s, and the clamp holds
			// it at the target.
			updateTimer += Time.deltaTime*2;
			if (updateTimer > 1) updateTimer = 1;
			
			// Width is stat times 0.65 minus 2.23: a rating of 10 gives 6.5 - 2.23 = 4.27.
			float size = (Mathf.Lerp(currentStats.BaseBallHandling*sizePerPoint, targetStats.BaseBallHandling*sizePerPoint, updateTimer)-2.23f);
			ballHandlingObject.transform.localScale = new Vector3(size, 0.3f, 0.01f);
		
			size = (Mathf.Lerp(currentStats.BaseSpeed*sizePerPoint, targetStats.BaseSpeed*sizePerPoint, updateTimer)-2.23f);
			speedObject.transform.localScale = new Vector3(size, 0.3f, 0.01f);
			
			size = (Mathf.Lerp(currentStats.BaseShooting*sizePerPoint, targetStats.BaseShooting*sizePerPoint, updateTimer)-2.23f);
			shootingObject.transform.localScale = new Vector3(size, 0.3f, 0.01f);
		
			size = (Mathf.Lerp(currentStats.BaseUps*sizePerPoint, targetStats.BaseUps*sizePerPoint, updateTimer)-2.23f);
			upsObject.transform.localScale = new Vector3(size, 0.3f, 0.01f);
		
			size = (Mathf.Lerp(currentStats.BaseDunking*sizePerPoint, targetStats.BaseDunking*sizePerPoint, updateTimer)-2.23f);
			dunkingObject.transform.localScale = new Vector3(size, 0.3f, 0.01f);
		}
			
	}
}
