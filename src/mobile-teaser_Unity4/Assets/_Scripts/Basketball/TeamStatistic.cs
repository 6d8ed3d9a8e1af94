using UnityEngine;

// A team's numbers: one PlayerStatistics per character of the side (x_1 is player 0, x_2 is player 1).
// Points are added to GetPlayerStats(n).Score by NetworkManager.SendScoreUpdate.
public class TeamStatistic
{
    private PlayerStatistics[] m_players = { new PlayerStatistics(), new PlayerStatistics() };

    public int Score
    {
        get
        {
            return m_players[0].Score + m_players[1].Score;
        }
    }

    public PlayerStatistics GetPlayerStats(int player)
    {
        return m_players[player];
    }

    private PlayerStatistics Of(GameObject player)
    {
        return m_players[TeamManager.GetTeamManager().GetControlIDFromObjectName(player) % 2];
    }

    public void AddRebound(GameObject player)
    {
        Of(player).Rebounds++;
    }

    public void AddSteal(GameObject player)
    {
        Of(player).Steals++;
    }

    public void AddBlock(GameObject player)
    {
        Of(player).Blocks++;
    }

    public void AddShootAttempt(GameObject player)
    {
        Of(player).Attempts++;
    }

    public void AddPass(GameObject player)
    {
        Of(player).Passes++;
    }
}
