// A MELTANIA league player: his id and the team uniform colour index of his shirt and pants.
public class MELTANIACharacterData : CharacterData
{
	public int shirt;
	public int pants;

	public MELTANIACharacterData( int a_id )
	{
		id = a_id;
	}
}
