/*
 * UI button for one dog type that holds the dog, cushion and lock objects shown on it. Whichever
 * of Dog and Cushion is set second parents the cushion under the dog at its origin, so the two can
 * be assigned in either order.
 */
using UnityEngine;

public class DogButton : UIButton {
    private PuppyPalaceEnums.eDog m_DogType;
    private GameObject m_Dog = null;
    private GameObject m_Cushion = null;
    private GameObject m_Lock = null;

    public PuppyPalaceEnums.eDog DogType {
        get { return m_DogType; }
        set { m_DogType = value; }
    }

    public GameObject Dog {
        get { return m_Dog; }
        set {
            m_Dog = value;
            if(m_Dog != null && m_Cushion != null) {
                m_Cushion.transform.parent = m_Dog.transform;
                m_Cushion.transform.localPosition = Vector3.zero;
            }
        }
    }

    public GameObject Cushion {
        get { return m_Cushion; }
        set {
            m_Cushion = value;
            if(m_Dog != null && m_Cushion != null) {
                m_Cushion.transform.parent = m_Dog.transform;
                m_Cushion.transform.localPosition = Vector3.zero;
            }
        }
    }

    public GameObject Lock {
        get { return m_Lock; }
        set { m_Lock = value; }
    }

    /// <summary>
    /// Only the references are cleared; the objects themselves are not destroyed here.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        m_Cushion = null;
        m_Dog = null;
        m_Lock = null;
    }
}
