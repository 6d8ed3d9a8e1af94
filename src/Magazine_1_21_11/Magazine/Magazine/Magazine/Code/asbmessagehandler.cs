using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// Allstar Basketball messages are either base, element type, or instance type messages
/// Instance messages are different instances of the same sort of element to synch up, for example,
/// player updates.  Element messages are used to synch elements with no instances in the world, or generaly
/// make major changes to the game like start the match.
/// 
/// Base messages extend current code to support "normal" AI messaging...
/// </summary>
public class BaseASBMessage
{
	/// <summary>
	/// Each message has a type associated with it that allows the owner class to determine the type
	/// of message being handled.  For example, un-serializing a base class then determining that the message
	/// is actualyl a start game message...
	/// </summary>
	protected ASBMessageType m_MessageType;

	/// <summary>
	/// [IN] round trip timing in seconds from server to the client and back
	/// </summary>
	protected float m_Latency;

	public BaseASBMessage()
	{
		m_MessageType = ASBMessageType.MT_Base;
	}

	public ASBMessageType MessageType
	{
		get { return m_MessageType; }
	}

	public float Latency
	{
		get { return m_Latency; }
		set { m_Latency = value; }
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public virtual bool Serialize(BinaryWriter writer)
	{
		// Serializing resets Latency on the sender's own object. Latency is never written to the
		// stream, so a deserialized message always starts at 0.
		m_Latency = 0.0f;

		// The type must be the first four bytes of every message. DeserializeObject reads them to
		// pick the class before any subclass field is read.
		writer.Write((int)m_MessageType);

		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public virtual bool Deserialize(BinaryReader reader)
	{
		// Re-reads the type DeserializeObject already peeked. That method seeks back to offset 0,
		// so this read keeps every later field aligned.
		m_MessageType = (ASBMessageType)reader.ReadInt32();
		return true;
	}

} // end class BaseASBMessage

/// <summary>
/// Sequential sends are used to sync up server / clients.  
/// </summary>
public class HeartBeatMessage : BaseASBMessage
{
	// my sequence number
	public int m_sequenceNumber;

	// ack the received sequence number. used
	// to determine the latency
	public int m_ackSequenceNumber;

	// my id
	public int m_playerId;

	// game clock
	public float m_clock;

	// 24 second associated with game
	public float m_shotClock;

	public HeartBeatMessage()
	{
		// DeserializeObject builds an instance with this parameterless constructor, then
		// overwrites every field from the stream.
		m_MessageType = ASBMessageType.MT_HeartBeat;
		m_sequenceNumber = 0;
		// The ack defaults to -1, which differs from the default sequence number 0.
		m_ackSequenceNumber = -1;
		m_playerId = 0;
		m_clock = 0.0f;
		m_shotClock = 0.0f;
	}

	public HeartBeatMessage(int id, int seq, int ack)
	{
		m_sequenceNumber = seq;
		m_ackSequenceNumber = ack;
		m_MessageType = ASBMessageType.MT_HeartBeat;
		m_playerId = id;
		m_clock = 0.0f;
		m_shotClock = 0.0f;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		// Layout is type, seq, ack, id, clock, shot clock: 4 + 12 + 8 = 24 bytes, which becomes 32
		// base64 characters. Deserialize must read in this same order.
		base.Serialize(writer);
		writer.Write(m_sequenceNumber);
		writer.Write(m_ackSequenceNumber);
		writer.Write(m_playerId);
		writer.Write(m_clock);
		writer.Write(m_shotClock);
		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		m_sequenceNumber = reader.ReadInt32();
		m_ackSequenceNumber = reader.ReadInt32();
		m_playerId = reader.ReadInt32();
		m_clock = reader.ReadSingle();
		m_shotClock = reader.ReadSingle();
		return true;
	}
} // end class HeartBeatMessage

/// <summary>
/// When players connect, the server can generate a join message
/// to tell the client that he's connected.  In our implementation, 
/// we're waiting for 4 players to connect to begin.
/// </summary>
public class JoinRoomAnnounceMessage : BaseASBMessage
{
	public int mAvatarId;
	public int mRandomId;

	public JoinRoomAnnounceMessage()
	{
		m_MessageType = ASBMessageType.MT_JoinRoom;
		mAvatarId = 0;
		mRandomId = 0;
	}

	public JoinRoomAnnounceMessage(int avatar, int randomId)
	{
		mAvatarId = avatar;
		mRandomId = randomId;
		m_MessageType = ASBMessageType.MT_JoinRoom;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		// Layout is 4 bytes of type plus two ints, 12 bytes in all.
		base.Serialize(writer);
		writer.Write(mAvatarId);
		writer.Write(mRandomId);
		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		mAvatarId = reader.ReadInt32();
		mRandomId = reader.ReadInt32();
		return true;
	}


} // end class JoinRoomAnnounceMessage


/// <summary>
/// When all players join, the server tells all clients that they're ready to start the game.  Use
/// this to disable the menu options and show the game screen so that the player is in the arena already
/// </summary>
public class StartGameMessage : BaseASBMessage
{
	/// <summary>
	/// clients dont to think about this as a boolean, but use it to make other things happen, like
	/// advance to the next screen when set to a non-zero value
	/// </summary>
	public int mStart;
	public int mServerId;

	public StartGameMessage()
	{
		m_MessageType = ASBMessageType.MT_StartGame;
		mStart = 0;
	}

	public StartGameMessage(int serverId)
	{
		m_MessageType = ASBMessageType.MT_StartGame;
		// With this constructor mStart keeps its field default of 0, and that 0 is what gets
		// serialized.
		mServerId = serverId;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		writer.Write(mStart);
		writer.Write(mServerId);

		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		mStart = reader.ReadInt32();
		mServerId = reader.ReadInt32();
		return true;
	}
} // end class StartGameMessage

/// <summary>
/// Update the team scores.
/// </summary>
public class ScoreUpdateMessage : BaseASBMessage
{
	/// <summary>
	/// Initialized at declaration, so both constructors start from an empty list.
	/// </summary>
	public List<PlayerStatistics> playerStats = new List<PlayerStatistics>();
	public int lastShooterControllerId;
	public int points;

	public ScoreUpdateMessage()
	{
		m_MessageType = ASBMessageType.MT_ScoreUpdate;
		// Deserialize indexes playerStats[0..3] without adding entries. This constructor must
		// therefore pre-fill exactly four, and DeserializeObject relies on it.
		for (int i = 0; i < 4; i++)
		{
			playerStats.Add(new PlayerStatistics());
		}
		points = 0;
	}

	public ScoreUpdateMessage(TeamManager teamMgr, int shooter, int score)
	{
		m_MessageType = ASBMessageType.MT_ScoreUpdate;
		// The add order fixes the wire slots: home 0, home 1, visitor 0, visitor 1. A receiver
		// reads slot i back into the same index.
		playerStats.Add(teamMgr.HomeStats.GetPlayerStats(0));
		playerStats.Add(teamMgr.HomeStats.GetPlayerStats(1));
		playerStats.Add(teamMgr.VisitorStats.GetPlayerStats(0));
		playerStats.Add(teamMgr.VisitorStats.GetPlayerStats(1));
		lastShooterControllerId = shooter;
		points = score;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		// Always four blocks of seven stats. A list with fewer than four entries throws
		// ArgumentOutOfRangeException here.
		for (int i = 0; i < 4; i++)
		{
			writer.Write(playerStats[i].Score);
			writer.Write(playerStats[i].Attempts);
			writer.Write(playerStats[i].Blocks);
			writer.Write(playerStats[i].Passes);
			writer.Write(playerStats[i].Steals);
			writer.Write(playerStats[i].Rebounds);
			writer.Write(playerStats[i].ThreePoints);
		}
		writer.Write(lastShooterControllerId);
		writer.Write(points);

		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		for (int i = 0; i < 4; i++)
		{
			playerStats[i].Score = reader.ReadInt32();
			playerStats[i].Attempts = reader.ReadInt32();
			playerStats[i].Blocks = reader.ReadInt32();
			playerStats[i].Passes = reader.ReadInt32();
			playerStats[i].Steals = reader.ReadInt32();
			playerStats[i].Rebounds = reader.ReadInt32();
			playerStats[i].ThreePoints = reader.ReadInt32();
		}
		lastShooterControllerId = reader.ReadInt32();
		points = reader.ReadInt32();
		return true;
	}
} // end class ScoreUpdateMessage

/// <summary>
/// Send all important information to all other clients.  The positions of the characters are in world space,
/// so it's important to stop each character from updating while the players either manually or a local AI is controlling
/// the char
/// </summary>
public class PlayerUpdateMessage : BaseASBMessage
{
	/// <summary>
	/// Don't plan on serializing all bodies in a composite body, so just take the position of the 
	/// main body (torso in this case)
	/// </summary>
	public UnityEngine.Vector3 position;

	/// <summary>
	/// The local transform of the root node
	/// </summary>
	public UnityEngine.Quaternion transform;
	public UnityEngine.Vector3 velocity;



	/// <summary>
	/// control id of the player movement, allows calling the global site, then getting the specific player altered
	/// </summary>
	public int controlId;

	/// <summary>
	/// state of the character while moving - pass, idle, steal, shoot, etc.  Prevents the client from moving the
	/// character with velocity or adding forces to the object
	/// </summary>
	public int state;

	/// <summary>
	/// animation index or crossfade value for the various dunk animations.  Making this a separate member var
	/// in case someday we make dunk a state... then can easily cross fade the type here.
	/// </summary>
	public int dunkAnim;

	/// <summary>
	/// animation index or crossfade value for the various shoot animations.  Making this a separate member var
	/// in case someday we make shoot a state... then can easily cross fade the type here.
	/// </summary>
	public int shootAnim;

	// the "brain" of the character
	public CharacterMotivation motivation;

	public PlayerUpdateMessage()
	{
		m_MessageType = ASBMessageType.MT_PlayerUpdate;
		position = UnityEngine.Vector3.zero;
		// Serialize and Deserialize both dereference motivation, so it must be non-null. This
		// constructor supplies one.
		motivation = new CharacterMotivation();
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		// shootAnim is written before dunkAnim, the reverse of declaration order. Deserialize
		// follows the write order, which is the order that matters.
		writer.Write(controlId);
		writer.Write(state);
		writer.Write(shootAnim);
		writer.Write(dunkAnim);
		// Size is 4 type + 16 for four ints + 12 position + 16 rotation + 12 velocity + 12 face
		// position + 10 flags = 82 bytes, or 112 base64 characters.
		writer.Write(position.x);
		writer.Write(position.y);
		writer.Write(position.z);
		writer.Write(transform.x);
		writer.Write(transform.y);
		writer.Write(transform.z);
		writer.Write(transform.w);
		writer.Write(velocity.x);
		writer.Write(velocity.y);
		writer.Write(velocity.z);
		writer.Write(motivation.FacePos.x);
		writer.Write(motivation.FacePos.y);
		writer.Write(motivation.FacePos.z);
		
		// bools
		writer.Write(motivation.WantsAlleyOop);
		writer.Write(motivation.WantsAlleyOopPass);
		writer.Write(motivation.WantsBlock);
		writer.Write(motivation.WantsPass);
		writer.Write(motivation.WantsPumpFake);
		writer.Write(motivation.WantsRebound);
		writer.Write(motivation.WantsShoot);
		writer.Write(motivation.WantsSpin);
		writer.Write(motivation.WantsSteal);
		writer.Write(motivation.WantsSwapControl);

		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		controlId = reader.ReadInt32();
		state = reader.ReadInt32();
		shootAnim = reader.ReadInt32();
		dunkAnim = reader.ReadInt32();
		position.x = reader.ReadSingle();
		position.y = reader.ReadSingle();
		position.z = reader.ReadSingle();
		transform.x = reader.ReadSingle();
		transform.y = reader.ReadSingle();
		transform.z = reader.ReadSingle();
		transform.w = reader.ReadSingle();
		velocity.x = reader.ReadSingle();
		velocity.y = reader.ReadSingle();
		velocity.z = reader.ReadSingle();
		UnityEngine.Vector3 facePos = new UnityEngine.Vector3();
		facePos.x = reader.ReadSingle();
		facePos.y = reader.ReadSingle();
		facePos.z = reader.ReadSingle();
		motivation.FacePos = facePos;

		// bools
		motivation.WantsAlleyOop = reader.ReadBoolean();
		motivation.WantsAlleyOopPass = reader.ReadBoolean();
		motivation.WantsBlock = reader.ReadBoolean();
		motivation.WantsPass = reader.ReadBoolean();
		motivation.WantsPumpFake = reader.ReadBoolean();
		motivation.WantsRebound = reader.ReadBoolean();
		motivation.WantsShoot = reader.ReadBoolean();
		motivation.WantsSpin = reader.ReadBoolean();
		motivation.WantsSteal = reader.ReadBoolean();
		motivation.WantsSwapControl = reader.ReadBoolean();

		return true;
	}
} // end class PlayerUpdateMessage

/// <summary>
/// Fire off an RPC that the client would be expecting, for example, since the bounce sound is recognized
/// only by the local client to play back the sound, need to send that to all other players.
/// </summary>
public class RPCMessage : BaseASBMessage
{
	/// <summary>
	/// rpc type developed by agreement between the clients.  e.g., type 1 = dribble, type 2 = footsteps, etc
	/// </summary>
	public int mRPCType;

	// char variable accepted for serialization
	public char charVal;

	// integer value or hash or other data needed by RPC
	public int intVal;

	// floating value or other information...
	public float floatVal;

	// vector value or overloaded play source or direction or whatever...
	public UnityEngine.Vector3 vectorVal;

	// another vector value or overloaded ball target or whatever...
	public UnityEngine.Vector3 vectorVal2;


	/// <summary>
	/// Default constructor for the ASCMessageHandler to grab type before readomg in
	/// parameters.  *MUST* have this when using the message handler
	/// </summary>
	public RPCMessage()
	{
		m_MessageType = ASBMessageType.MT_RPC;
		mRPCType = 0;
		charVal = '\0';
		intVal = 0;
		floatVal = 0.0f;
		vectorVal = new UnityEngine.Vector3();
		vectorVal2 = new UnityEngine.Vector3();
	}


	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		writer.Write(mRPCType);
		// BinaryWriter encodes a char with its encoding, UTF-8 by default. '\0' or an ASCII char
		// takes one byte and other chars take more, so this message has no fixed size. ReadChar
		// decodes with the same default.
		writer.Write(charVal);
		writer.Write(intVal);
		writer.Write(floatVal);
		writer.Write(vectorVal.x);
		writer.Write(vectorVal.y);
		writer.Write(vectorVal.z);
		writer.Write(vectorVal2.x);
		writer.Write(vectorVal2.y);
		writer.Write(vectorVal2.z);
		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		mRPCType = reader.ReadInt32();
		charVal = reader.ReadChar();
		intVal = reader.ReadInt32();
		floatVal = reader.ReadSingle();
		vectorVal.x = reader.ReadSingle();
		vectorVal.y = reader.ReadSingle();
		vectorVal.z = reader.ReadSingle();
		vectorVal2.x = reader.ReadSingle();
		vectorVal2.y = reader.ReadSingle();
		vectorVal2.z = reader.ReadSingle();
		return true;
	}




} // end class RPCMessage

/// <summary>
/// Send the basketball to the various connected clients, and hope to not update the transform at least 
/// unless it's a major transition between state.  Also, sending back where to start with a path and
/// the velocity coming off any shots
/// </summary>
public class BasketballMessage : BaseASBMessage
{
	/// <summary>
	/// world space position of the sphere or projectile we need to update
	/// </summary>
	public UnityEngine.Vector3 position;

	/// <summary>
	/// transform or local rotation of the ball...
	/// </summary>
	public UnityEngine.Quaternion transform;

	/// <summary>
	/// if the ball is going to be controlled by a path, this is the starting point, 
	/// including position and velocity.  It's a binary, so have to send over the bool then
	/// if TRUE, send over components as needed
	/// </summary>
	public bool followPath;
	public UnityEngine.Vector3 pathVel;
	public float pathTimeT;
	public bool pathMakeShot;
	public int lastShooter;
	public int lastPasser;
	public bool isPass = false;

	public BasketballMessage()
	{
		m_MessageType = ASBMessageType.MT_BallUpdate;
		position = UnityEngine.Vector3.zero;
		transform = UnityEngine.Quaternion.identity;
		followPath = false;
		pathVel = UnityEngine.Vector3.zero;
		pathTimeT = 0.0f;
		pathMakeShot = false;
		lastShooter = 0;
		lastPasser = 0;
		isPass = false;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		writer.Write(position.x);
		writer.Write(position.y);
		writer.Write(position.z);
		writer.Write(transform.x);
		writer.Write(transform.y);
		writer.Write(transform.z);
		writer.Write(transform.w);
		// The path fields are written whether or not followPath is set, which keeps the layout
		// fixed at 59 bytes: 4 + 12 + 16 + 1 + 12 + 4 + 1 + 4 + 4 + 1.
		writer.Write(followPath);
		writer.Write(pathVel.x);
		writer.Write(pathVel.y);
		writer.Write(pathVel.z);
		writer.Write(pathTimeT);
		writer.Write(pathMakeShot);
		writer.Write(lastShooter);
		writer.Write(lastPasser);
		writer.Write(isPass);
		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		position.x = reader.ReadSingle();
		position.y = reader.ReadSingle();
		position.z = reader.ReadSingle();
		transform.x = reader.ReadSingle();
		transform.y = reader.ReadSingle();
		transform.z = reader.ReadSingle();
		transform.w = reader.ReadSingle();
		followPath = reader.ReadBoolean();
		pathVel.x = reader.ReadSingle();
		pathVel.y = reader.ReadSingle();
		pathVel.z = reader.ReadSingle();
		pathTimeT = reader.ReadSingle();
		pathMakeShot = reader.ReadBoolean();
		lastShooter = reader.ReadInt32();
		lastPasser = reader.ReadInt32();
		isPass = reader.ReadBoolean();
		return true;
	}
} // end class BasketballMessage


/// <summary>
/// Send any and all information needed to make any one character change state from local client
/// to remote client.  These are the states that the character wants to enter (not what they 
/// actualy know they *can* enter...) so the move, shoot, pass allowed states can be ignored at 
/// current.  When the client receives this message, it should turn off the controlling AI or 
/// player controller that had been acting as the "brain" for the puppet
/// </summary>
public class PreparedStateChangeMessage : BaseASBMessage
{
	/// <summary>
	/// anim to act on
	/// </summary>
	public string m_animation;

	/// <summary>
	/// speed of the animation
	/// </summary>
	public float m_speed;

	/// <summary>
	/// how to treat end and beginning part of an animation... not needed for most, but... in there
	/// </summary>
	public UnityEngine.WrapMode m_wrapMode;

	/// <summary>
	/// how long to interpolate between current animation and next
	/// </summary>
	public float m_fadeOver;

	/// <summary>
	/// time in seconds... player has been in a jump state for, etc
	/// </summary>
	public float mJumpTime;

	/// <summary>
	/// the state of being a blocking character...
	/// </summary>
	public bool mHasBlockedBall;

	/// <summary>
	/// timer in seconds the state of the character has gone into a shielded spin
	/// </summary>
	public float mSpinTimer;

	/// <summary>
	/// state of shooting vs jump ball mixing the player into moving the ball around the court...
	/// </summary>
	public float m_skillBonus;

	/// <summary>
	/// likelihood of making a dunk - 0 to 1 scale
	/// </summary>
	public float m_dunkProbability;

	/// <summary>
	/// decided before getting to the client, if a dunk is to be implemented, true = make the dunk, 
	/// false = miss the dunk
	/// </summary>
	public bool m_makeDunk;

	/// <summary>
	/// track time in the state
	/// </summary>
	public float m_normalizedTime;

	/// <summary>
	/// current state of the character...
	/// </summary>
	public CharacterState mState;

	/// <summary>
	/// blue or red ink trail - same as passing x, y, z, w values
	/// </summary>
	public UnityEngine.Color m_trailColor;

	/// <summary>
	/// velocity of the ball for dunks, needed for the path
	/// </summary>
	public UnityEngine.Vector3 m_dunkVeloicity;

	/// <summary>
	/// controller id used to get the main controller script...
	/// </summary>
	public int controllerId;

	/// <summary>
	/// number of potential points when a shot starts to be taken
	/// </summary>
	public int potentialScore;

	/// <summary>
	/// timer to scale or oscillate the shader around a kept value
	/// </summary>
	public float m_waveTimer;

	public PreparedStateChangeMessage()
	{
		m_MessageType = ASBMessageType.MT_CharacterState;
		// Starts as an empty string rather than null because BinaryWriter.Write(string) throws
		// ArgumentNullException on null. An untouched message therefore still serializes.
		m_animation = string.Empty;
		m_speed = 0.0f;
		m_wrapMode = UnityEngine.WrapMode.Loop;
		m_fadeOver = 0.0f;
		mJumpTime = 0.0f;
		mHasBlockedBall = false; 
		mSpinTimer = 0.0f;
		m_skillBonus = 0.0f;
		m_dunkProbability = 0.0f;
		m_makeDunk = false;
		m_normalizedTime = 0.0f;
		mState = CharacterState.BC_Idle;
		m_trailColor = UnityEngine.Color.white;
		m_dunkVeloicity = UnityEngine.Vector3.zero;
		controllerId = 0;
		potentialScore = 0;
		m_waveTimer = 0.0f;
	}

	/// <summary>
	/// Serialize a message for sending over the network.  Make sure to write the message type as an int
	/// so we can get the type back when UNserializing.  Also, zero out the latency, as it keeps being 
	/// accumulated by the messaging system
	/// </summary>
	/// <param name="writer">Setup a binary writer that will have targeted Write() to serialize various members of the message</param>
	public override bool Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		// BinaryWriter prefixes the string with its UTF-8 byte length as a 7-bit encoded integer,
		// and ReadString consumes that prefix. An empty name costs one byte.
		writer.Write(m_animation);
		writer.Write(m_speed);
		// Sent as its int value and cast back on read. An out-of-range int still casts without
		// error.
		writer.Write((int)m_wrapMode);
		writer.Write(m_fadeOver);
		writer.Write(mJumpTime);
		writer.Write(mHasBlockedBall);
		writer.Write(mSpinTimer);
		writer.Write(m_skillBonus);
		writer.Write(m_dunkProbability);
		writer.Write(m_makeDunk);
		writer.Write(m_normalizedTime);
		// CharacterState crosses as its numeric value, so both peers must agree on the enum's
		// member values.
		writer.Write((int)mState);
		// stored as a8r8g8b8 as a float, so have to write that way as well
		writer.Write(m_trailColor.a);
		writer.Write(m_trailColor.r);
		writer.Write(m_trailColor.g);
		writer.Write(m_trailColor.b);
		// veloicity of ball on a dunk in the instance that a deflection or missed dunk occurs mid player moves...
		writer.Write(m_dunkVeloicity.x);
		writer.Write(m_dunkVeloicity.y);
		writer.Write(m_dunkVeloicity.z);
		writer.Write(controllerId);
		writer.Write(potentialScore);
		writer.Write(m_waveTimer);
		
		return true;
	}


	/// <summary>
	/// Take a serialized message and generate a C# base class from it.  Most likely, our message handler will determine
	/// the type (has to, this base message has no members) then will reconstruct *that* message and return it down the line.
	/// </summary>
	/// <param name="reader">A binary reader that will read in message parts.  Make sure the reads coincide with write order</param>
	public override bool Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		m_animation = reader.ReadString();
		m_speed = reader.ReadSingle();
		m_wrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
		m_fadeOver = reader.ReadSingle();
		mJumpTime = reader.ReadSingle();
		mHasBlockedBall = reader.ReadBoolean();
		mSpinTimer = reader.ReadSingle();
		m_skillBonus = reader.ReadSingle();
		m_dunkProbability = reader.ReadSingle();
		m_makeDunk = reader.ReadBoolean();
		m_normalizedTime = reader.ReadSingle();
		mState = (CharacterState)reader.ReadInt32();
		m_trailColor.a = reader.ReadSingle();
		m_trailColor.r = reader.ReadSingle();
		m_trailColor.g = reader.ReadSingle();
		m_trailColor.b = reader.ReadSingle();
		m_dunkVeloicity = new UnityEngine.Vector3();
		m_dunkVeloicity.x = reader.ReadSingle();
		m_dunkVeloicity.y = reader.ReadSingle();
		m_dunkVeloicity.z = reader.ReadSingle();
		controllerId = reader.ReadInt32();
		potentialScore = reader.ReadInt32();
		m_waveTimer = reader.ReadSingle();

		return true;
	}

	/// <summary>
	/// this message type has been hard to get lined up... makes sure the PreparedStateMessage class
	/// can be "unit" tested and will unsync and sync back up.  keeps out code changes from breaking
	/// this subtle message.
	/// </summary>
	public static bool UnitTest()
	{
		// Round-trips through the same base64 path as network traffic and returns false at the
		// first differing field among those checked. Exact float comparison holds because
		// ReadSingle returns the bits written, so 6.7f comes back identical.
		PreparedStateChangeMessage message = new PreparedStateChangeMessage();
		message.m_animation = "someanim";
		message.m_dunkProbability = 1.0f;
		message.m_dunkVeloicity = new UnityEngine.Vector3(2.0f, 3.0f, 4.0f);
		message.m_fadeOver = 2.0f;
		message.m_makeDunk = true;
		message.m_normalizedTime = 3.0f;
		message.m_skillBonus = 32.0f;
		message.m_speed = 4.0f;
		message.m_trailColor = UnityEngine.Color.red;
		message.m_waveTimer = 5.0f;
		message.m_wrapMode = UnityEngine.WrapMode.ClampForever;
		message.mHasBlockedBall = true;
		message.mJumpTime = 6.0f;
		message.mSpinTimer = 6.7f;
		message.mState = CharacterState.BC_Dribble;
		message.potentialScore = 3;
		message.controllerId = 1;

		string xml = ASBMessageHandler.SerializeObject(message);
		// A decode failure gives null, which the cast passes through and the next check catches. A
		// different decoded type would make the cast throw instead.
		PreparedStateChangeMessage deserialized = (PreparedStateChangeMessage)ASBMessageHandler.DeserializeObject(xml);
		if (deserialized == null)
		{
			return false;
		}

		if (message.m_animation != deserialized.m_animation)
		{
			return false;
		}

		if (message.m_dunkProbability != deserialized.m_dunkProbability)
		{
			return false;
		}

		if (message.m_dunkVeloicity != deserialized.m_dunkVeloicity)
		{
			return false;
		}

		if (message.m_fadeOver != deserialized.m_fadeOver)
		{
			return false;
		}

		if (message.m_makeDunk != deserialized.m_makeDunk)
		{
			return false;
		}

		if (message.m_normalizedTime != deserialized.m_normalizedTime)
		{
			return false;
		}

		if (message.m_skillBonus != deserialized.m_skillBonus)
		{
			return false;
		}

		if (message.m_speed != deserialized.m_speed)
		{
			return false;
		}

		// UnityEngine.Color and Vector3 equality are approximate, so tiny float differences would
		// still pass.
		if (message.m_trailColor != deserialized.m_trailColor)
		{
			return false;
		}

		if (message.m_waveTimer != deserialized.m_waveTimer)
		{
			return false;
		}

		return true;
	}


	
} // end class PreparedStateChangeMessage



/// <summary>
/// Message handler to take base objects and player updates, healthbeats, and other messages
/// and translate them into packets that can be disseminated among the clients and server.  Base this on 
/// automated xml taken from the book... think it was part 6, so expand this until it handles all our needs for serializing
/// binary data, like vectors, ints, etc.  May need to ditch xml at that point, if we get so mucked up we have to 
/// write binary directelyy to some sort of data block... that's more work than xml, but if it's faster and more efficient
/// that's a goal worth sacrificing.   Network transmissions would be on binary...
/// </summary>
public class ASBMessageHandler
{
	public ASBMessageHandler()
	{
	}

	/// <summary>
	/// NOTE - to review what is being sent, grab a character string to UTF8 conversion and allocate
	/// a similarly sized string.  Find out how to easily convert, then a tostring function for messages
	/// to perform some eyeball verification on what's going through the serialize / deserialize functions
	/// 
	/// convert xml chacter to string
	/// </summary>
	/// <param name="characters"></param>
	/// <returns></returns>
	static string UTF8ByteArrayToString(byte[] characters)
	{

		// A default UTF8Encoding replaces invalid byte sequences with U+FFFD rather than throwing.
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	/// <summary>
	/// convert xml string to bytes
	/// </summary>
	/// <param name="pXmlString"></param>
	/// <returns></returns>
	static Byte[] StringToUTF8ByteArray(String pXmlString)
	{

		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	/// <summary>
	/// base serialize function kept (in metro code) for serializing xml file to send over network.
	/// </summary>
	/// <param name="msg">Message to pack</param>
	public static string SerializeObject(BaseASBMessage msg)
	{
		// create stream to hold my data feed
		MemoryStream memoryStream = new MemoryStream();

		// BinaryWriter will append bytes to the memory stream using:
		// byte data (just send what you wanted), or strings (will send length + actual string to be
		// able to directly recreate the string)
		BinaryWriter binWriter = new BinaryWriter(memoryStream);
		// The message writes its binary layout into memoryStream, and the bytes go out as base64:
		// 4 characters per 3 bytes, so 24 bytes become 32 characters.
		msg.Serialize(binWriter);

		// convert to array of bytes
		byte[] sendData = memoryStream.ToArray();

		// convert for sending to dataMessage?
		string sendString = Convert.ToBase64String(sendData);
		return sendString;
	}

	/// <summary>
	/// Simple test to make sure all message forms are working...
	/// </summary>
	/// <returns>true if serialization worked correctly.  use this for debug to make sure message serialization is working</returns>
	public static bool DoUnitTest()
	{
		// be paranoid about double checking that all message types are serializing and un-serializing correctly.

		// Join Room message
		JoinRoomAnnounceMessage jrAnnounce = new JoinRoomAnnounceMessage(1, 2);
		// Each block serializes, decodes and compares a few fields, and any mismatch returns
		// false. A null decode result would throw on field access here rather than return false.
		string jrString = ASBMessageHandler.SerializeObject(jrAnnounce);
		JoinRoomAnnounceMessage deserializedJoin = (JoinRoomAnnounceMessage)ASBMessageHandler.DeserializeObject(jrString);
		if ((deserializedJoin.mAvatarId != jrAnnounce.mAvatarId)
			|| (deserializedJoin.mRandomId != jrAnnounce.mRandomId))
		{
			return false;
		}

		// Start Game message
		StartGameMessage start = new StartGameMessage(100);
		string startString = ASBMessageHandler.SerializeObject(start);
		StartGameMessage deserializedStart = (StartGameMessage)ASBMessageHandler.DeserializeObject(startString);
		if (start.mServerId != deserializedStart.mServerId) 
		{
			return false;
		}

		// Score Update message - prone to taking on the wrong type or not serializing it correctly...
		ScoreUpdateMessage score = new ScoreUpdateMessage(TeamManager.GetTeamManager(), 0, 1);
		string scoreString = ASBMessageHandler.SerializeObject(score);
		ScoreUpdateMessage deserializedScore = (ScoreUpdateMessage)ASBMessageHandler.DeserializeObject(scoreString);
		if ((deserializedScore.playerStats[0].Score != score.playerStats[0].Score)
			|| (deserializedScore.playerStats[1].Score != score.playerStats[1].Score))
		{
			return false;
		}

		// Player Update message - it's so verbose, need to know when we're breaking packets
		PlayerUpdateMessage puMessage = new PlayerUpdateMessage();
		puMessage.controlId = 5;
		puMessage.position = new UnityEngine.Vector3(0.012f, 0.12345f, 1.6789f);
		puMessage.transform = UnityEngine.Quaternion.identity;
		string puMessageString = ASBMessageHandler.SerializeObject(puMessage);
		PlayerUpdateMessage deserialized = (PlayerUpdateMessage)ASBMessageHandler.DeserializeObject(puMessageString);
		// Unity's Vector3 and Quaternion equality is approximate, but the binary round trip is
		// exact anyway.
		if ((deserialized.controlId != puMessage.controlId)
			|| (deserialized.position != puMessage.position)
			|| (deserialized.transform != puMessage.transform))
		{
			return false;
		}

		// Serialize HeartBeat
		HeartBeatMessage hbm = new HeartBeatMessage(1, 2, 3);
		hbm.m_clock = 4.0f;
		hbm.m_shotClock = 5.0f;
		string hbString = ASBMessageHandler.SerializeObject(hbm);
		HeartBeatMessage deserializedHB = (HeartBeatMessage)ASBMessageHandler.DeserializeObject(hbString);
		if ((deserializedHB.m_shotClock != hbm.m_shotClock)
			|| (deserializedHB.m_ackSequenceNumber != hbm.m_ackSequenceNumber)
			|| (deserializedHB.m_clock != hbm.m_clock)
			|| (deserializedHB.m_playerId != hbm.m_playerId)
			|| (deserializedHB.m_sequenceNumber != hbm.m_sequenceNumber))
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// Generate a new message from a serialized version of a message.  First, read in the ASBMessageType, then 
	/// deserialize the specific message and return that to the calling method.
	/// </summary>
	/// <param name="xml">B64 encoded serialized message</param>
	/// <returns>null or message of type BaseASBMessage, but should be typecast as one of the subtypes</returns>
	public static BaseASBMessage DeserializeObject(string xml)
	{
		try
		{
			// FromBase64String throws FormatException on non-base64 input. That, and
			// EndOfStreamException from a stream shorter than the layout, both land in the catch
			// and return null.
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(xml));
			BinaryReader br = new BinaryReader(ms);

			// Peek at the first int, ASBMessageType, to be able to instantiate the correct class
			ASBMessageType msgType = (ASBMessageType)br.ReadInt32();
			// Rewinds so the chosen class reads the type again through base.Deserialize. Without
			// the rewind every field would be read 4 bytes late.
			ms.Seek(0, SeekOrigin.Begin);

			BaseASBMessage asbMsg = null;

			// A new message type needs its own case here and a parameterless constructor. An
			// unmatched type returns null without reading further.
			switch (msgType)
			{
				case ASBMessageType.MT_Base:
					asbMsg = new BaseASBMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_JoinRoom:
					asbMsg = new JoinRoomAnnounceMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_StartGame:
					asbMsg = new StartGameMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_ScoreUpdate:
					asbMsg = new ScoreUpdateMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_PlayerUpdate:
					asbMsg = new PlayerUpdateMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_RPC:
					asbMsg = new RPCMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_BallUpdate:
					asbMsg = new BasketballMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_HeartBeat:
					asbMsg = new HeartBeatMessage();
					asbMsg.Deserialize(br);
					break;

				case ASBMessageType.MT_CharacterState:
					asbMsg = new PreparedStateChangeMessage();
					asbMsg.Deserialize(br);
					break;

				default:
					asbMsg = null;
					break;
			}

			// Bytes left after the layout are ignored; only a stream that is too short fails.
			return asbMsg;
		}
		catch (Exception e)
		{
			// not a base64 string, so NULL
			UnityEngine.Debug.Log("Not base64 String : " + e.Message);
			return null;
		}
	}
} // end class ASBMessageHandler
