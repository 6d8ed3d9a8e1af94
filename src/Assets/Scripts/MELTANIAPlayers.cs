// The MELTANIA league players, by id. Their uniform colours are set by the team that fields them.
public class MELTANIAPlayers
{
	public static MELTANIACharacterData GetMELTANIAPlayer( int id )
	{
		return new MELTANIACharacterData( id );
	}
}
