/*
 * Keeps a 1-based cell index and a position on a four-column grid in step: setting either one
 * recomputes the other.
 */
using UnityEngine;

public class LocerData: ILocer
{
    protected int _index = 1;
    protected Vector2 _position = Vector2.zero;

    public int cellIndex
    {
        get { return _index; }
        set
        {
            _index = value;
            // Index 6 gives x = 5 % 4 = 1 and y = 5 / 4 = 1; the division is integer before
            // FloorToInt.
            _position.x = (_index - 1) % 4;
            _position.y = Mathf.FloorToInt((_index - 1) / 4);
        }
    }

    public Vector2 position
    {
        get { return _position; }
        set
        {
            _position = value;
            _index = System.Convert.ToInt32(_position.y * 4 + _position.x) + 1;
        }
    }

    public LocerData()
    {
    }

    public static int GetCellIndex(Vector2 v2)
    {
        return System.Convert.ToInt32(v2.y * 4 + v2.x) + 1;
    }
}
