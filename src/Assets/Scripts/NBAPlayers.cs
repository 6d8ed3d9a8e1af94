// The NBA players, by id. Their uniform colours are set by the team that fields them.
public class NBAPlayers
{
	public static NBACharacterData GetNBAPlayer( int id )
	{
		return new NBACharacterData( id );
	}
}
