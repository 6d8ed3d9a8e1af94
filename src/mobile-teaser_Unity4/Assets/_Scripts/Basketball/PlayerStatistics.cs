// One player's numbers for the game (sent whole in ScoreUpdateMessage).
public class PlayerStatistics
{
    public int Score;
    public int Attempts;
    public int Blocks;
    public int Passes;
    public int Steals;
    public int Rebounds;
    public int ThreePoints;
}
