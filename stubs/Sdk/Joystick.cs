// Stand-in for the Joystick Pack's on-screen joystick: its input is what the host's `move x y` sets.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    private Vector2 _input;

    public float Horizontal
    {
        get { return _input.x; }
    }

    public float Vertical
    {
        get { return _input.y; }
    }

    public Vector2 Direction
    {
        get { return _input; }
    }

    public void SetInput(float x, float y)
    {
        _input = new Vector2(x, y);
    }
}
