using UnityEngine;

public class Triangle : MonoBehaviour
{
    // The tile's cell on the board.
    public int iValue, jValue;
    // Orientation: 1 for TileArray[0] and [2] and triangles[0], 2 for the others.
    public int tr_type;
}
