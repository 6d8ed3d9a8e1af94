using UnityEngine;
using System.Collections.Generic;

public class NBAStats
{
    NBATeams team;
    int speed;
    int ballHandling;
    int shooting;
    int ups;
    int dunking;
	
	
	public NBAStats()
	{
		team = NBATeams.AtlantaHawks;
		speed = 5;
		ballHandling = 5;
		shooting = 0;
		ups = 0;
		dunking = 0;
	}
    
	public NBAStats(NBATeams _team, int _speed, int _handling, int _shooting, int _ups, int _dunking)
	{
		team = _team;
		speed = _speed;
		ballHandling = _handling;
		shooting = _shooting;
		ups = _ups;
		dunking = _dunking;
	}
	
	public NBATeams Team { get { return team; } }
	
	
	public override string ToString() 
	{
		return team.ToString() + " " + Speed + " " + 
							  BallHandling + " " +
							  Shooting + " " +
							  Ups + " " + 
							  Dunking;
	}
    
	public int Speed 
	{
		get{ return speed + (int)Mathf.Round(MyRandom.Range(-1.49f, 1.49f)); } 
	}
	public int BaseSpeed { get { return speed;} }
	
	public int BallHandling 
	{ 
		get { return ballHandling + (int)Mathf.Round(MyRandom.Range(-1.49f, 1.49f)); } 
	}
	public int BaseBallHandling { get { return ballHandling;} }
	
	public int Shooting 
	{ 
		get { return shooting + (int)Mathf.Round(MyRandom.Range(-1.49f, 1.49f)); } 
	}
	public int BaseShooting { get { return shooting;} }
	
	public int Ups 
	{ 
		get { return ups + (int)Mathf.Round(MyRandom.Range(-1.49f, 1.49f)); } 
	}
	public int BaseUps { get { return ups;} }

	public int Dunking 
	{ 
		get { return dunking + (int)Mathf.Round(MyRandom.Range(-1.49f, 1.49f)); } 
	}
	public int BaseDunking { get { return dunking;} }
    	
		
}


public class NBAStatList
{
	static List<NBAStats> stats = new List<NBAStats>();
	public static List<NBAStats> Stats { get { return stats; } }

    public NBAStatList() {
        
		stats.Add(new NBAStats(NBATeams.AtlantaHawks, 9, 9, 8, 8, 8));
		stats.Add(new NBAStats(NBATeams.BostonCeltics, 9, 9, 9, 9, 8));
		stats.Add(new NBAStats(NBATeams.CharlotteBobcats, 6, 6, 6, 6, 6));
		stats.Add(new NBAStats(NBATeams.ChicagoBulls, 9, 9, 8, 9, 9));
		stats.Add(new NBAStats(NBATeams.ClevelandCavaliers, 7, 5, 5, 5, 6));
		stats.Add(new NBAStats(NBATeams.DallasMavericks, 9, 9, 9, 9, 8));
		stats.Add(new NBAStats(NBATeams.DenverNuggets, 8, 8, 8, 8, 8));
		stats.Add(new NBAStats(NBATeams.DetroidPostons, 6, 6, 6, 7, 7));
		stats.Add(new NBAStats(NBATeams.GoldenStateWarriors, 6, 6, 6, 6, 6));
		stats.Add(new NBAStats(NBATeams.HoustonRockets, 6, 6, 9, 8, 6));
		stats.Add(new NBAStats(NBATeams.IndianaPacers, 7, 7, 7, 8, 6));
		stats.Add(new NBAStats(NBATeams.LosAngelesClippers,6, 6, 6, 9, 9));
		stats.Add(new NBAStats(NBATeams.LosAngelesLakers, 9, 9, 9, 9, 9));
		stats.Add(new NBAStats(NBATeams.MemphisGrizzlies, 7, 7, 7, 9, 9));
		stats.Add(new NBAStats(NBATeams.MiamiHeat, 9, 9, 9, 9, 9));
		stats.Add(new NBAStats(NBATeams.MilwaukeeBucks, 6, 9, 6, 9, 6));
		stats.Add(new NBAStats(NBATeams.MinnesotaTimberwolves, 7, 5, 5, 8, 5));
		stats.Add(new NBAStats(NBATeams.NewJerseyNets, 6, 6, 6, 6, 6));
		stats.Add(new NBAStats(NBATeams.NewOrleansHornets, 8, 8, 8, 9, 7));
		stats.Add(new NBAStats(NBATeams.NewYorkKnicks, 8, 8, 9, 8, 8));
		stats.Add(new NBAStats(NBATeams.OklahomaCityThunder, 9, 8, 8, 9, 9));
		stats.Add(new NBAStats(NBATeams.OrlandoMagic, 8, 8, 9, 9, 9));
		stats.Add(new NBAStats(NBATeams.Philadelphia57ers, 7, 7, 7, 8, 7));
		stats.Add(new NBAStats(NBATeams.PhoenixSuns, 8, 8, 8, 5, 5));
		stats.Add(new NBAStats(NBATeams.PortlandTrailBlazers, 8, 8, 8, 9, 7));
		stats.Add(new NBAStats(NBATeams.SacramentoKings, 7, 6, 5, 8, 5));
		stats.Add(new NBAStats(NBATeams.SanAntonioSpurs, 9, 9, 9, 9, 9));
		stats.Add(new NBAStats(NBATeams.TorontoRaptors, 6, 6, 6, 5, 5));
        stats.Add(new NBAStats(NBATeams.UtahJazz, 7, 7, 7, 6, 6));
		stats.Add(new NBAStats(NBATeams.WashingtonWizards, 7, 5, 6, 5, 5));
    }
	
	
	public static NBAStats TeamStats(NBATeams team) {
		if (stats.Count == 0) {
			new NBAStatList();
		}
		
		return stats.Find(s => s.Team == team);	
	}
	
	public static string GetTeamName(NBATeams team) {
		string ret = string.Empty;
		switch (team) {
			case NBATeams.AtlantaHawks:
				ret = "Hawks";
				break;
			case NBATeams.BostonCeltics:
				ret = "Celtics";
				break;
			case NBATeams.CharlotteBobcats:
				ret = "Bobcats";
				break;
			case NBATeams.ChicagoBulls:
				ret = "Bulls";
				break;
			case NBATeams.ClevelandCavaliers:
				ret = "Cavaliers";
				break;
			case NBATeams.DallasMavericks:
				ret = "Mavericks";
				break;
			case NBATeams.DenverNuggets:
				ret = "Nuggets";
				break;
			case NBATeams.DetroidPostons:
				ret = "Pistons";
				break;
			case NBATeams.GoldenStateWarriors:
				ret = "Warriors";
				break;
			case NBATeams.HoustonRockets:
				ret ="Rockets";
				break;
			case NBATeams.IndianaPacers:
				ret = "Pacers";
				break;
			case NBATeams.LosAngelesClippers:
				ret = "Clippers";
				break;
			case NBATeams.LosAngelesLakers:
				ret = "Lakers";
				break;
			case NBATeams.MemphisGrizzlies:
				ret = "Grizzlies";
				break;
			case NBATeams.MiamiHeat:
				ret = "Heat";
				break;
			case NBATeams.MilwaukeeBucks:
				ret = "Bucks";
				break;
			case NBATeams.MinnesotaTimberwolves:
				ret = "Timberwolves";
				break;
			case NBATeams.NewJerseyNets:
				ret = "Nets";
				break;
			case NBATeams.NewOrleansHornets:
				ret = "Hornets";
				break;
			case NBATeams.NewYorkKnicks:
				ret = "Knicks";
				break;			
			case NBATeams.OklahomaCityThunder:
				ret = "Thunder";
				break;
			case NBATeams.OrlandoMagic:
				ret = "Magic";
				break;
			case NBATeams.Philadelphia57ers:
				ret = "76ers";
				break;
			case NBATeams.PhoenixSuns:
				ret = "Suns";
				break;
			case NBATeams.PortlandTrailBlazers:
				ret = "Trail Blazers";
				break;
			case NBATeams.SacramentoKings:
				ret = "Kings";
				break;
			case NBATeams.SanAntonioSpurs:
				ret = "Spurs";
				break;
			case NBATeams.TorontoRaptors:
				ret = "Raptors";
				break;
			case NBATeams.UtahJazz:
				ret = "Jazz";
				break;
			case NBATeams.WashingtonWizards:
				ret = "Wizards";
				break;
		}
		return ret;		
	}
}
