using UnityEngine;


//Motivation class that stores preference settings for other actions.  For example if we're carrying a ball (and are eligible to throw anyone) and we're near the opposing team, perhaps we'll want to shoot instead of trying to get blocked.  
//Or alternatively, if we're near our team and we're the ball carrier, we may want to pass to a player who is undefended.
//Or alternatively, if we're not the ball carrier, we may want to block.
public class CharacterMotivation
{
	private bool m_bWantsShoot;
	private bool m_bWantsPass;
	private bool m_bWantsSpin;
	private bool m_bWantsBlock;
	private bool m_bWantsSteal;
	private bool m_bWantsSwapControl;
	private bool m_bWantsRebound;
    private bool m_bWantsAlleyOop;
    private bool m_bWantsAlleyOopPass;
	private bool m_bWantsPumpFake;
	public CharacterStateController m_owner;

	public CharacterMotivation( CharacterStateController owner )
	{
		m_owner = owner;
		// Reset clears the flags only; mFacePos keeps its default.
		Reset();
	}

	public CharacterMotivation()
	{
		m_owner = null;
		Reset();
	}

	public CharacterStateController Owner
	{
		get{ return m_owner; }
		set{ m_owner = value; }
	}

	//Resets the motivation to false values.
	//This is kind of like reinitialization without specifing any arguments.
	public void Reset()
	{
		m_bWantsShoot = false;
		m_bWantsPass = false;
		m_bWantsSpin = false;
		m_bWantsBlock = false;
		m_bWantsSteal = false;
		m_bWantsSwapControl = false;
		m_bWantsRebound = false;
		m_bWantsAlleyOop = false;
        m_bWantsAlleyOopPass = false;
        m_bWantsPumpFake = false;
	}

	/*
	 * Copy
	 */
	public void Copy( CharacterMotivation cpy )
	{
		// The owner and FacePos are not copied.
		m_bWantsShoot = cpy.m_bWantsShoot;
		m_bWantsPass = cpy.m_bWantsPass;
		m_bWantsSpin = cpy.m_bWantsSpin;
		m_bWantsBlock = cpy.m_bWantsBlock;
		m_bWantsSteal = cpy.m_bWantsSteal;
		m_bWantsSwapControl = cpy.m_bWantsSwapControl;
		m_bWantsRebound = cpy.m_bWantsRebound;
		m_bWantsAlleyOop = cpy.m_bWantsAlleyOop;
        m_bWantsAlleyOopPass = cpy.m_bWantsAlleyOopPass;
        m_bWantsPumpFake = cpy.m_bWantsPumpFake;
	}

	/*
	 * WantsShoot
	 */
	public bool WantsShoot
	{
		get{ return m_bWantsShoot; }
		set{ m_bWantsShoot = value; }
	}

	/*
	 * WantsPass
	 */
	public bool WantsPass
	{
        // Reads true whenever an alley-oop is wanted. The setter only changes the pass flag, so
        // setting false leaves it true while WantsAlleyOop is set.
        get { return m_bWantsPass || m_bWantsAlleyOop; }
		set{ m_bWantsPass = value; }
	}

	/*
	 * WantsSpin
	 */
	public bool WantsSpin
	{
		get{ return m_bWantsSpin; }
		set{ m_bWantsSpin = value; }
	}

	/*
	 * WantsBlock
	 */
	public bool WantsBlock
	{
		get{ return m_bWantsBlock; }
		set{ m_bWantsBlock = value; }
	}

	/*
	 * WantsSteal
	 */
	public bool WantsSteal
	{
		get{ return m_bWantsSteal; }
		set{ m_bWantsSteal = value; }
	}

	/*
	 * WantsSwapControl
	 */
	public bool WantsSwapControl
	{
		get{ return m_bWantsSwapControl; }
		set{ m_bWantsSwapControl = value; }
	}

	/*
	 * WantsRebound
	 */
	public bool WantsRebound
	{
		get{ return m_bWantsRebound; }
		set{ m_bWantsRebound = value; }
	}

    /// <summary>
    /// When throwing a pass and holding the left mouse button, if we're on the ground
    /// and there's an alley oop target then we should throw a lazier pass.
    /// 
    /// True when we're passing.
    /// </summary>
    public bool WantsAlleyOop
    {
        get { return m_bWantsAlleyOop; }
        set { m_bWantsAlleyOop = value; }
    }

    /// <summary>
    /// Used only in conjunction with WantsAlleyOop to tell
    /// what kind of action to run. If not WantsAlleyOop, then
    /// the pass will be a standard pass.
    /// 
    /// If WantsAlleyOop and WantsAlleyOopPass are both true, then the character will start
    /// running again with the final direction being a pass afterwards.
    /// </summary>
    public bool WantsAlleyOopPass
    {
        get { return m_bWantsAlleyOopPass; }
        set { m_bWantsAlleyOopPass = value; }
    }

    	/*
	 * WantsPumpFake
	 */
	public bool WantsPumpFake
	{
        get { return m_bWantsPumpFake; }
		set{ m_bWantsPumpFake = value; }
	}
    /*
	 * FacePos
	 */
    private Vector3 mFacePos;
    public Vector3 FacePos
    {
        get { return mFacePos; }
        set { mFacePos = value; }
    }

    /// <summary>
    /// A sentinel position far off the court, meaning "no face position". It is a public field on
    /// each instance and can be changed.
    /// </summary>
    public Vector3 kInvalidPos = new Vector3(99999.0f, 99999.0f, 99999.0f);

}
