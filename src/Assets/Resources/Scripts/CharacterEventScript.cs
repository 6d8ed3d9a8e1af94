/*
 * Plays character sound effects through a shared SoundScript, each placed at this object's
 * position. Start must run before any Play method, because it finds both the sound player and this
 * character's CharacterStateController. The bounce, catch and footstep methods take an owner and
 * play only when that owner matches the stored controller, so calls made for other characters stay
 * silent. The remaining methods play whenever they are called.
 */
using UnityEngine;

public class CharacterEventScript : MonoBehaviour {
    private SoundScript mSoundPlayer;
    //The character controller this is attached to.
    private CharacterStateController mCSC;
	
    void Start()
    {
        mSoundPlayer = GameObject.Find("SoundClipObj").GetComponentInChildren<SoundScript>();
        // The search covers this object and its children, and the first controller it finds is the
        // one owners are compared against.
        mCSC = gameObject.GetComponentInChildren<CharacterStateController>();
    }

    void Update()
    {
    }

    public void PlayBounceBasketball(CharacterStateController owner)
    {
        if (owner == mCSC)
        {
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Bounce_on_ground, transform.position);
        }
    }

    public void PlayCatchBasketball(CharacterStateController owner)
    {
        if (owner == mCSC)
        {
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Catch, transform.position);
        }
    }

    public void PlayTurnover()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Turnover, transform.position);
    }

    public void PlayWhoosh()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Whoosh, transform.position);
    }

    public void PlayShortShot()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_ShootShort, transform.position);
    }
    public void PlayLongShot()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_ShootLong, transform.position);
    }

    /// <summary>
    /// Dunks reuse the metal backboard bounce sound instead of an event of their own.
    /// </summary>
    public void PlayDunkBasketball()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Bounce_on_backboard_metal, transform.position);
    }

    public void PlayFootstep(CharacterStateController owner)
    {
        if (owner == mCSC)
        {
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Footstep, transform.position);
        }

    }

    public void PlayBlockBasketball()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Block, transform.position);
    }

    public void PlayShookOffDefender()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_ShookOffDefender, transform.position);
    }
}
