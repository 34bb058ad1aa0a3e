/*
 * Holds a ball's type and movement state on top of the grid position logic inherited from
 * LocerData; every new ball starts in Move.
 */
using UnityEngine;

public class BallData: LocerData
{
    public enum BallType
    {
        ba,
        bb,
        bc
    }

    public enum MoveStatus
    {
        None,
        Move,
        Hit,
        Die
    }

    public MoveStatus moveStatus { get; private set; }
    public BallType ballType { get; private set; }

    public BallData(BallType _ballType)
    {
        ballType = _ballType;
        moveStatus = MoveStatus.Move;
    }
}
