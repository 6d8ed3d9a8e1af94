// An NBA player: his id and the team uniform colour index of his shirt and pants.
public class NBACharacterData : CharacterData
{
	public int shirt;
	public int pants;

	public NBACharacterData( int a_id )
	{
		id = a_id;
	}
}
