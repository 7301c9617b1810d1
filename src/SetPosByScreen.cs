/*
 * Places this object once, on Awake, at a bottom anchor of the main orthographic camera's view
 * plus an offset.
 */
using UnityEngine;

public class SetPosByScreen : MonoBehaviour
{
    [SerializeField]
    E_Pos pos;
    [SerializeField]
    public Vector2 offset;

    protected float m_ScreenHeight;
    protected float m_ScreenWidth;

    private void Awake()
    {
        var cam = Camera.main;
        // orthographicSize is half the view height, so size 5 with aspect 1.6 gives a view of 10
        // by 16 units.
        m_ScreenHeight = cam.orthographicSize * 2f;
        m_ScreenWidth = m_ScreenHeight * cam.aspect;

        ResetPos();
    }

    private enum E_Pos
    {
        bottomRight, bottomLeft, bottomCenter
    }

    void ResetPos()
    {
        var width = m_ScreenWidth;
        var height = m_ScreenHeight;
        switch (pos)
        {
            case E_Pos.bottomRight:
                // Measured from the world origin, not the camera's position; with 16 by 10 and
                // zero offset this gives (8, -5), and z becomes 0.
                transform.position = offset + new Vector2(width / 2, -height / 2);
                break;
            case E_Pos.bottomLeft:
                transform.position = offset + new Vector2(-width / 2, -height / 2);
                break;
            case E_Pos.bottomCenter:
                transform.position = offset + new Vector2(0, -height / 2);
                break;
            default:
                break;
        }
    }
}
