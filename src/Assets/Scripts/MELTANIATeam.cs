using UnityEngine;
using System.Collections.Generic;

public class MELTANIAStats
{
    MELTANIATeams team;
    int speed;
    int ballHandling;
    int shooting;
    int ups;
    int dunking;
	
	
	public MELTANIAStats()
	{
		team = MELTANIATeams.AtlantaHawks;
		speed = 5;
		ballHandling = 5;
		shooting = 0;
		ups = 0;
		dunking = 0;
	}
    
	public MELTANIAStats(MELTANIATeams _team, int _speed, int _handling, int _shooting, int _ups, int _dunking)
	{
		team = _team;
		speed = _speed;
		ballHandling = _handling;
		shooting = _shooting;
		ups = _ups;
		dunking = _dunking;
	}
	
	public MELTANIATeams Team { get { return team; } }
	
	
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


public class MELTANIAStatList
{
	static List<MELTANIAStats> stats = new List<MELTANIAStats>();
	public static List<MELTANIAStats> Stats { get { return stats; } }

    public MELTANIAStatList() {
        
		stats.Add(new MELTANIAStats(MELTANIATeams.AtlantaHawks, 9, 9, 8, 8, 8));
		stats.Add(new MELTANIAStats(MELTANIATeams.BostonCeltics, 9, 9, 9, 9, 8));
		stats.Add(new MELTANIAStats(MELTANIATeams.CharlotteBobcats, 6, 6, 6, 6, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.ChicagoBulls, 9, 9, 8, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.ClevelandCavaliers, 7, 5, 5, 5, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.DallasMavericks, 9, 9, 9, 9, 8));
		stats.Add(new MELTANIAStats(MELTANIATeams.DenverNuggets, 8, 8, 8, 8, 8));
		stats.Add(new MELTANIAStats(MELTANIATeams.DetroidPostons, 6, 6, 6, 7, 7));
		stats.Add(new MELTANIAStats(MELTANIATeams.GoldenStateWarriors, 6, 6, 6, 6, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.HoustonRockets, 6, 6, 9, 8, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.IndianaPacers, 7, 7, 7, 8, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.LosAngelesClippers,6, 6, 6, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.LosAngelesLakers, 9, 9, 9, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.MemphisGrizzlies, 7, 7, 7, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.MiamiHeat, 9, 9, 9, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.MilwaukeeBucks, 6, 9, 6, 9, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.MinnesotaTimberwolves, 7, 5, 5, 8, 5));
		stats.Add(new MELTANIAStats(MELTANIATeams.NewJerseyNets, 6, 6, 6, 6, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.NewOrleansHornets, 8, 8, 8, 9, 7));
		stats.Add(new MELTANIAStats(MELTANIATeams.NewYorkKnicks, 8, 8, 9, 8, 8));
		stats.Add(new MELTANIAStats(MELTANIATeams.OklahomaCityThunder, 9, 8, 8, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.OrlandoMagic, 8, 8, 9, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.Philadelphia57ers, 7, 7, 7, 8, 7));
		stats.Add(new MELTANIAStats(MELTANIATeams.PhoenixSuns, 8, 8, 8, 5, 5));
		stats.Add(new MELTANIAStats(MELTANIATeams.PortlandTrailBlazers, 8, 8, 8, 9, 7));
		stats.Add(new MELTANIAStats(MELTANIATeams.SacramentoKings, 7, 6, 5, 8, 5));
		stats.Add(new MELTANIAStats(MELTANIATeams.SanAntonioSpurs, 9, 9, 9, 9, 9));
		stats.Add(new MELTANIAStats(MELTANIATeams.TorontoRaptors, 6, 6, 6, 5, 5));
        stats.Add(new MELTANIAStats(MELTANIATeams.UtahJazz, 7, 7, 7, 6, 6));
		stats.Add(new MELTANIAStats(MELTANIATeams.WashingtonWizards, 7, 5, 6, 5, 5));
    }
	
	
	public static MELTANIAStats TeamStats(MELTANIATeams team) {
		if (stats.Count == 0) {
			new MELTANIAStatList();
		}
		
		return stats.Find(s => s.Team == team);	
	}
	
	public static string GetTeamName(MELTANIATeams team) {
		string ret = string.Empty;
		switch (team) {
			case MELTANIATeams.AtlantaHawks:
				ret = "Hawks";
				break;
			case MELTANIATeams.BostonCeltics:
				ret = "Celtics";
				break;
			case MELTANIATeams.CharlotteBobcats:
				ret = "Bobcats";
				break;
			case MELTANIATeams.ChicagoBulls:
				ret = "Bulls";
				break;
			case MELTANIATeams.ClevelandCavaliers:
				ret = "Cavaliers";
				break;
			case MELTANIATeams.DallasMavericks:
				ret = "Mavericks";
				break;
			case MELTANIATeams.DenverNuggets:
				ret = "Nuggets";
				break;
			case MELTANIATeams.DetroidPostons:
				ret = "Pistons";
				break;
			case MELTANIATeams.GoldenStateWarriors:
				ret = "Warriors";
				break;
			case MELTANIATeams.HoustonRockets:
				ret ="Rockets";
				break;
			case MELTANIATeams.IndianaPacers:
				ret = "Pacers";
				break;
			case MELTANIATeams.LosAngelesClippers:
				ret = "Clippers";
				break;
			case MELTANIATeams.LosAngelesLakers:
				ret = "Lakers";
				break;
			case MELTANIATeams.MemphisGrizzlies:
				ret = "Grizzlies";
				break;
			case MELTANIATeams.MiamiHeat:
				ret = "Heat";
				break;
			case MELTANIATeams.MilwaukeeBucks:
				ret = "Bucks";
				break;
			case MELTANIATeams.MinnesotaTimberwolves:
				ret = "Timberwolves";
				break;
			case MELTANIATeams.NewJerseyNets:
				ret = "Nets";
				break;
			case MELTANIATeams.NewOrleansHornets:
				ret = "Hornets";
				break;
			case MELTANIATeams.NewYorkKnicks:
				ret = "Knicks";
				break;			
			case MELTANIATeams.OklahomaCityThunder:
				ret = "Thunder";
				break;
			case MELTANIATeams.OrlandoMagic:
				ret = "Magic";
				break;
			case MELTANIATeams.Philadelphia57ers:
				ret = "76ers";
				break;
			case MELTANIATeams.PhoenixSuns:
				ret = "Suns";
				break;
			case MELTANIATeams.PortlandTrailBlazers:
				ret = "Trail Blazers";
				break;
			case MELTANIATeams.SacramentoKings:
				ret = "Kings";
				break;
			case MELTANIATeams.SanAntonioSpurs:
				ret = "Spurs";
				break;
			case MELTANIATeams.TorontoRaptors:
				ret = "Raptors";
				break;
			case MELTANIATeams.UtahJazz:
				ret = "Jazz";
				break;
			case MELTANIATeams.WashingtonWizards:
				ret = "Wizards";
				break;
		}
		return ret;		
	}
}
