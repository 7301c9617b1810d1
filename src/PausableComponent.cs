using UnityEngine;

/// <summary>
/// The PausableComponent is used to attach to objects as a way for them to listen to persistant
/// pauses and resumes.
/// </summary>
public class PausableComponent
{
	#region Variables

	/// <summary>
	/// The IPausable that owns this Component
	/// </summary>
	protected IPausable m_PausableObj;
	/// <summary>
	/// Is this PausableObject paused?
	/// </summary>
	protected bool m_isPaused;
	/// <summary>
	/// Allows you to name your Component.
	/// This is useful in the case where you have to Components and want to find and delete one.
	/// IN most cases you won't be using a name
	/// </summary>
	protected string m_identifier = string.Empty;

	#endregion
	#region Construction/Destruction

	/// <summary>
	/// Throws UnityException when the owner does not implement IPausable, and registers with
	/// PauseManager right away.
	/// </summary>
	public PausableComponent(System.Object owner)
	{
		CreatePauseComponent(owner);
	}

	/// <summary>
	/// The identifier is set before registration so it is already in place once the component sits
	/// in the listener list.
	/// </summary>
	public PausableComponent(System.Object aOwner, string aIdentifier)
	{
		m_identifier = aIdentifier;
		CreatePauseComponent(aOwner);
	}

	/// <summary>
	/// The finalizer only drops the owner reference; it does not unregister, so Unregister must be
	/// called for the manager to let go of this component.
	/// </summary>
	~PausableComponent()
	{
		m_PausableObj = null;
	}
	#endregion
	#region Public methods

	/// <summary>
	/// Unregisters the PausableObject from the PauseManager listeners, and will allow it to be collected.
	/// </summary>
	public void Unregister()
	{
		// The manager is not created here just to unregister, so a torn-down manager is left that
		// way.
		if (!PauseManager.IsInstanceNull)
		{
			PauseManager.Instance.UnregisterListener(this);
		}
		
		if (m_PausableObj != null)
		{
			m_PausableObj = null;
		}
	}
	
	/// <summary>
	/// This initiates the PauseBehaviour
	/// </summary>
	public void PauseBegin()
	{
		// Throws NullReferenceException if called after Unregister, since the owner is then null.
		m_PausableObj.OnPause();
		m_isPaused = true;
	}
	
	/// <summary>
	/// This initiates the ResumeBehaviour
	/// </summary>
	public void PauseEnd()
	{
		m_PausableObj.OnResume();
		m_isPaused = false;
	}
	
	/// <summary>
	/// Returns true if paused, otherwise false
	/// </summary>
	/// <returns></returns>
	public bool IsPaused()
	{
		return m_isPaused;
	}

	/// <summary>
	/// Returns the name of object
	/// </summary>
	/// <returns>m_identifier</returns>
	public string GetIdentifier()
	{
		return m_identifier;
	}
	#endregion
	#region Override

	/// <summary>
	/// The IPausable check comes before registration, so a bad owner is never added to the listener
	/// list.
	/// </summary>
	protected void CreatePauseComponent(System.Object owner)
	{
		if (!(owner is IPausable))
		{
			throw new UnityException("GameObject must implement a PausableInterface to use a PausableComponent.");
		}
		m_PausableObj = (IPausable)owner;
		m_isPaused = false;

		//Sign up for the pause manager.
		PauseManager.Instance.RegisterListener(this);
	}

	public override string ToString()
	{
		return m_PausableObj.ToString();
	}

	#endregion

}
