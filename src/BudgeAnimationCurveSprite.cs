using UnityEngine;

public class BudgeAnimationCurveSprite : BudgeSprite
{

    [SerializeField, HideInInspector]
    protected float m_AnimationSpriteId = 0;

	#region Public_Properties
	public float AnimationSpriteId
	{
		get
		{
			return m_AnimationSpriteId;
		}

		set
		{
            // The cast truncates, so 2.9 shows sprite 2 here and in LateUpdate.
            m_AnimationSpriteId = value;

            // Just statically convert to int
            // (we do not want to jump the proper sprite from atlas with the current float value .5f)!!!
            SpriteId = (int)m_AnimationSpriteId;
		}
	}
	#endregion //Public_Properties

	#region MonoBehaviours

	// LateUpdate is called once per frame
	protected virtual void LateUpdate()
    {
        // This runs every frame after animation, truncating as the property does.
        int newSpriteId = (int)m_AnimationSpriteId;

        SpriteId = newSpriteId;
    }
	#endregion //MonoBehaviours	
}
