/*
	This script coordinates the generation of a character's
	texture, mesh, rig, and animations. It should be attached
	to the root of an empty dummy gameobject. The final generated
	object will be a child of this dummy.
*/

using UnityEngine;
using System.Collections;

public class CharacterGen : MonoBehaviour
{
	// object name used for this character's texture
	// this is also set as the name of the character's prefab
	public string characterName = "objectName";

	// force if to use visitor jersey
	public bool useVisitorJersey = false;

	// character generator reference
	private CharacterGenerator m_generator = null;


	// Use this for initialization
	void Start()
	{
		////////////////////////////////////////////////
		// begin generating a character
		StartCoroutine( "GenerateCharacterCoRoutine" );
	}

	private IEnumerator GenerateCharacterCoRoutine()
	{
		// wait until the generator is done loading its base objects, meshes, armatures, and decriptor txt files
		while( CharacterGenerator.ReadyToUse == false )
			yield return new WaitForFixedUpdate(); // yield to collect some more...

		// wait for team manager to spawn the player character data objects for us to use below			
		while( TeamManager.GetTeamManager().Created == false )
			yield return new WaitForFixedUpdate(); // yield to collect some more...
			
		// grab this game object's CharacterData object (which contains either NBACharacterData or PlayerCharacterData)
	  CharacterData characterData = TeamManager.GetTeamManager().GetCharacterData( characterName );

		// create the generator with this data
		if( characterData is NBACharacterData )
			{ 
			  NBACharacterData nbaData = characterData as NBACharacterData;
			  // The visitor jersey applies only to NBA character data; player data ignores it.
			  m_generator = CharacterGenerator.CreateWithNBACharacterData( nbaData, useVisitorJersey );
			}
      else 
			  if( characterData is PlayerCharacterData )
				  m_generator = CharacterGenerator.CreateWithPlayerCharacterData( characterData as PlayerCharacterData );


		//////////////////////////////////////////////////////
		// wait for the generator it finish configugring the objet
		StartCoroutine( "ConfigCoRoutine" );
	}

	private IEnumerator ConfigCoRoutine()
	{
		// Progress is reported to the GUI on each fixed step until configuration finishes.
		while( m_generator.ConfigReady == false )
		{
			// report progress
			if( MainGUI.TheGUI )
			    MainGUI.TheGUI.SetLoadProgress( characterName, m_generator.CurrentConfigProgress );

			// wait for next frame to finish configuring
			yield return new WaitForFixedUpdate();		
		}

		// attach the character's prefab as a child to this object
		GameObject go = m_generator.Generate();
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		
		// looks like we need to re-size our CharacterPrefab or everything explodes!!! crazy!!! and why 3% ???
		go.transform.localScale = new Vector3(0.03f,0.03f,0.03f);

		// name it the right name!
		go.name = characterName;

		// Just to make sure it's not doing anything weird in the distance.
		GetComponentInChildren<ParticleEmitter>().emit = false;

		////////////////////////////////////////////////////////
		// The object exists now...
	  TeamManager.GetTeamManager().RegisterCharacter( go );
	}
	private void Update()
	{
	}
}
