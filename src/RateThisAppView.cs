/*
 * Hides the star-rating container on wake and moves the message root to NewPosition, but only when
 * a stars container is assigned; the open and close handlers just defer to the base view.
 */
using UnityEngine;

public class RateThisAppView : View {
	[SerializeField] protected GameObject		m_StarsContainer;							// Root of the stars container
	[SerializeField] protected GameObject		m_Message;									// Root of the message container
	[SerializeField] protected UIButton			m_RemindLater;
	[SerializeField] protected Vector3			NewPosition	= Vector3.zero;

	protected override void Awake() {
		base.Awake();

		if ( this.m_StarsContainer != null ) {
			this.m_StarsContainer.gameObject.SetActive(false);
            // This sets the world position, not the local position, so NewPosition is read in
            // world space.
            this.m_Message.transform.position = NewPosition;

        } 

	}

	protected override void OnViewOpened()
	{
    	base.OnViewOpened();

	}

    protected override void OnViewClosed() {
    	base.OnViewClosed();

	}

	
}
