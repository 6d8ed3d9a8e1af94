using UnityEngine;
using System.Collections.Generic;

// Builds a character model from its CharacterData out of Resources:
//   Characters/base_<n>                 the model (children named shirt-1, pants-1, shoes-1, ...body..., hair, mouth, eyes)
//   Characters/Materials/<part>_<n>     a material for every child whose name holds <part>
// The parts are loaded one at a time while ConfigReady is asked, so the caller can show the progress.
public class CharacterGenerator
{
	const string kModelPath = "Characters/base_";
	const string kMaterialPath = "Characters/Materials/";

	string m_modelPath;
	List<string> m_parts = new List<string>();
	List<string> m_materialPaths = new List<string>();

	GameObject m_model = null;
	List<Material> m_materials = new List<Material>();

	// the base model is in Resources
	public static bool ReadyToUse
	{
		get { return Resources.Load( kModelPath + 0, typeof( GameObject ) ) != null; }
	}

	public static CharacterGenerator CreateWithNBACharacterData( NBACharacterData data, bool visitorJersey )
	{
		// the home uniform of a team is an even colour index, its visitor uniform the odd one after it
		int shirt = visitorJersey ? ( data.shirt | 1 ) : data.shirt;
		int pants = visitorJersey ? ( data.pants | 1 ) : data.pants;

		CharacterGenerator generator = new CharacterGenerator( 0 );
		generator.AddPart( "shirt", "shirt_" + shirt );
		generator.AddPart( "pants", "pants_" + pants );
		generator.AddPart( "body", "nba_" + data.id );
		return generator;
	}

	public static CharacterGenerator CreateWithPlayerCharacterData( PlayerCharacterData data )
	{
		CharacterGenerator generator = new CharacterGenerator( data.baseModel );
		generator.AddPart( "body", "body_" + data.body );
		generator.AddPart( "shoes", "shoes_" + data.shoes );
		generator.AddPart( "pants", "pants_" + data.pants );
		generator.AddPart( "shirt", "shirt_" + data.shirt );
		generator.AddPart( "hair", "hair_" + data.hair );
		generator.AddPart( "mouth", "mouth_" + data.mouth );
		generator.AddPart( "eyes", "eyes_" + data.eyes );
		return generator;
	}

	CharacterGenerator( int baseModel )
	{
		m_modelPath = kModelPath + baseModel;
	}

	void AddPart( string part, string material )
	{
		m_parts.Add( part );
		m_materialPaths.Add( kMaterialPath + material );
	}

	// loads the next missing piece; true once everything is loaded
	public bool ConfigReady
	{
		get
		{
			if( m_model == null )
				m_model = Resources.Load( m_modelPath, typeof( GameObject ) ) as GameObject;
			else if( m_materials.Count < m_materialPaths.Count )
				m_materials.Add( Resources.Load( m_materialPaths[ m_materials.Count ], typeof( Material ) ) as Material );
			else
				return true;
			return false;
		}
	}

	public float CurrentConfigProgress
	{
		get
		{
			int loaded = m_materials.Count + ( m_model != null ? 1 : 0 );
			return loaded / (float)( m_materialPaths.Count + 1 );
		}
	}

	public GameObject Generate()
	{
		GameObject go = Object.Instantiate( m_model ) as GameObject;
		foreach( Transform child in go.transform )
		{
			for( int i = 0; i < m_parts.Count; i++ )
			{
				if( child.name.Contains( m_parts[ i ] ) && child.renderer != null && m_materials[ i ] != null )
					child.renderer.material = m_materials[ i ];
			}
		}
		return go;
	}
}
