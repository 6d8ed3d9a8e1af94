/// <summary>
/// Declares three enums for message kinds, remote call kinds and team sides; none sets explicit
/// values, so each member's number is its position counting from zero.
/// </summary>
public enum ASBMessageType
{
    MT_Base,
    MT_JoinRoom,
    MT_StartGame,
    MT_ScoreUpdate,
    MT_PlayerUpdate,
    MT_RPC,
    MT_BallUpdate,
    MT_HeartBeat,
    MT_CharacterState
}

public enum RPCType
{
    RPC_AttachBall,
    RPC_DetachBall,
    RPC_StartClock,
    RPC_StopClock,
    RPC_PlayerReady,
    RPC_NextPeriod,
    RPC_PlayerHalftimeReady,
    RPC_Ping,
    RPC_TeamSelect,
    RPC_LockTeamSelect,
    RPC_SelectArena,
    RPC_LevelLoaded,
    RPC_Pause,
    RPC_Rechallenge,
    RPC_GameState,
    RPC_Offense,
    RPC_Rebuff,
    RPC_Block,
    RPC_Steal
}

public enum TeamSide
{
    TS_Home,
    TS_Visitor,
    TS_None
}
