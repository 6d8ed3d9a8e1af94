public enum DunkAnim
{
	DA_Layup1,
	DA_Layup2,
	DA_Layup3,
	DA_EasyDunk,
	DA_360,
	DA_ThruLegs,
	DA_2Handed,
	DA_BehindBack,
	DA_UnderBasket,
	DA_OverTheBack,
	DA_Windmill,
	DA_AlleyOop
}

public enum PositionType
{
	Guard,
	Forward,
	Center,
	Slasher,
	Shooter,
	SuperStar	
}

public enum EGameState
{
	/// <summary>
	/// Being first, GS_Invalid is what an unset EGameState holds.
	/// </summary>
	GS_Invalid,
	GS_IntroCamera,
	GS_PreGame,
	GS_TipOff,
	GS_BallInPlay,
	GS_PostPlay,
	GS_EndOfGame,
	GS_HalfTime
}

public enum ShootAnim
{
	SA_Jumpshot,
	SA_ShotTurn,
	SA_Fadeaway,
	SA_Skyhook
}

public enum SkillTypes
{
	Speed,
	BallHandling,
	Shooting,
	Ups,
	Dunking
}

public enum CharacterState
{
	/// <summary>
	/// Value 0, so an unset CharacterState is Invalid; adding a member mid-list shifts every later
	/// value.
	/// </summary>
	Invalid,
	BC_Idle,		// ball carrier idle
	BC_Dribble,		// ball carrier dribbling
	BC_Shoot,		// take a shot
	BC_Dunk,		// going for a dunk
	BC_Pass,		// pass to a teammate
	BC_Spin,		// a spin move
	BC_PumpFake,	// a pump fake move
	BC_StopDribble,	// stop bouncing the ball
	
	OF_Idle,		// non-ball carrier idle
	OF_Running,		// non-ball carrier, moving without ball
	OF_Catch,		// catch the ball
	OF_AlleyOop,	// AlleyOop
	
	DF_Idle,		// defense player idle
	DF_Running,		// defense player running
	DF_Catch,		// defense player catches the ball
	DF_Block,		// player blocks ball
	DF_Steal,		// player steals ball
	DF_Rebuff,		// player is rebuffed by the ball carrier
	DF_Rebound,		// player contends for rebound
	
	/// <summary>
	/// Still CharacterState members, unrelated to EGameState despite the GS_ prefix.
	/// </summary>
	GS_PostGameWin,	// player idles, done game and won
	GS_PostGameLose // player doesn't move, done game and lost
}
