/*
 * Base for whatever drives a character. Assigning an owner binds this object to the owner's
 * CharacterStateController. The virtual hooks do nothing or return false unless overridden.
 */
using UnityEngine;

public class ControlInterface {
	protected GameObject m_owner;
	protected CharacterStateController m_characterStateController;
	
	public ControlInterface(GameObject obj) {
		Owner = obj;
	}
	
	public GameObject Owner {
		get { return m_owner; } 
		
		// Setting Owner requires a CharacterStateController on the object, because the lookup
		// result is used without a check.
		set {
			m_owner = value;
			m_characterStateController = m_owner.GetComponent<CharacterStateController>();
			m_characterStateController.Control = this;
		}
	}
	
	public virtual void UpdateControl() {}

	public virtual bool InMouseMode()
	{
		return false;
	}
	
	public virtual void ChangedOffenseDefense() {}
	
	public virtual void GoForPass( Vector3 passDest ) {}
	public virtual bool GoingForPass(){ return false;}
}
