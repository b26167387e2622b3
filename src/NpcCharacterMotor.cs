/*
 * Drives a billboard character along a list of grid waypoints. SetMoveRequest turns a table of x,z
 * offsets into world points. MoveTest, called through the base motor, returns which of four
 * directions to step toward the current waypoint. It advances to the next waypoint when within 0.5
 * and returns -1 once the list is done.
 */
using UnityEngine;

[System.Serializable]
public class NpcCharacterMotor : BillboardCharacterMotor
{
    private Vector3[] itsMoveRequestTable;
    private int itsMoveRequestLength;
    private int itsMoveRequestIndex;

    public NpcCharacterMotor() { }

    public override void Setup()
    {
        itsMoveRequestTable = null;
        itsMoveRequestLength = 0;
        itsMoveRequestIndex = -1;
    }

    public override int MoveTest()
    {
        int theMove = -1;

        if ((0 <= itsMoveRequestIndex))
        {
            bool theReset = false;

            Vector3 theDirection =
                itsMoveRequestTable[itsMoveRequestIndex] - itsTransform.position;

            // Waypoints have y 0 and the test uses full 3D distance, so arrival also needs the
            // character's height to be within 0.5 of zero.
            if ((theDirection.magnitude < 0.5f))
            {
                itsMoveRequestIndex++;

                if ((itsMoveRequestIndex < itsMoveRequestLength))
                {
                    theReset = true;

                    theDirection = itsMoveRequestTable[itsMoveRequestIndex] -
                                   itsTransform.position;
                }
                else
                {
                    itsMoveRequestIndex = -1;
                }
            }

            if ((0 <= itsMoveRequestIndex))
            {
                // Picks the dominant axis: 0 when z is larger than |x|, 1 for positive x, 2 for
                // negative z and 3 for negative x. For example, (2, 0, -1) gives 1, and a tie such
                // as (1, 0, 1) also gives 1.
                if ((theDirection.x < theDirection.z))
                {
                    if (!((-theDirection.x < theDirection.z)))
                    {
                        theMove = 3;
                    }
                    else
                    {
                        theMove = 0;
                    }
                }
                else if (!((-theDirection.x < theDirection.z)))
                {
                    theMove = 2;
                }
                else
                {
                    theMove = 1;
                }
            }

            // The facing is set only on the frame a new waypoint is taken.
            if ((theReset))
            {
                SetDirection(theMove);
            }
        }

        return theMove;
    }

    public virtual void SetMoveRequest(Vector2[] theTable, bool theRelative)
    {
        int theIndex;
        int theX;
        int theZ;

        itsMoveRequestLength = theTable.Length;

        if ((0 < itsMoveRequestLength))
        {
            if ((theRelative))
            {
                // Relative tables start from the rounded current position. At (3.4, y, 7.6),
                // offsets (1, 0) and (1, 2) become (4, 0, 8) and (4, 0, 10).
                theX = Mathf.RoundToInt(itsTransform.position.x);
                theZ = Mathf.RoundToInt(itsTransform.position.z);
            }
            else
            {
                theX = 0;
                theZ = 0;
            }

            itsMoveRequestTable = new Vector3[itsMoveRequestLength];

            for (theIndex = 0; theIndex < itsMoveRequestLength; theIndex++)
            {
                itsMoveRequestTable[theIndex] =
                    new Vector3(theX + Mathf.RoundToInt(theTable[theIndex].x), 0,
                                theZ + Mathf.RoundToInt(theTable[theIndex].y));
            }

            itsMoveRequestIndex = 0;
        }
        else
        {
            // An empty table clears any path, so MoveTest returns -1 and GetMoveBusy returns
            // false.
            itsMoveRequestTable = null;
            itsMoveRequestIndex = -1;
        }
    }

    public virtual bool GetMoveBusy() { return 0 <= itsMoveRequestIndex; }
    public virtual void ResetDirection() { SetDirection(itsInitialDirection); }
}
