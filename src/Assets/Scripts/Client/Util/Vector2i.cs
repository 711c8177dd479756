/*
 * Integer 2D hex-grid coordinates with value equality and arithmetic. IsHexNeighbor and HexAngle
 * read a neighbour offset through parity-dependent tables, and HexDirection reduces any offset to
 * one step. All three rely on subtraction.
 */
using UnityEngine;

public struct Vector2i
{
    public int x, y;
    public Vector2i(int X, int Y)
    {
        x = X;
        y = Y;
    }

    public Vector2i(Vector2i v)
    {
        x = v.x;
        y = v.y;
    }

    public bool Equals(Vector2i v)
    {
        return v.x == x && v.y == y;
    }

    /// <summary>
    /// Hashes the text "x y", so equal coordinates give equal hashes, matching Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return (x + " " + y).GetHashCode();
    }

    public override string ToString()
    {
        return x + ", " + y;
    }

    /// <summary>
    /// Unit offsets of the six neighbours. The two tables differ only in their diagonal pairs,
    /// (-1,-1)/(1,-1) versus (1,1)/(-1,1).
    /// </summary>
    static Vector2i[] HexNeighborMass0 = new Vector2i[] { new Vector2i(0, -1), new Vector2i(-1, 0), new Vector2i(-1, -1), new Vector2i(1, -1), new Vector2i(1, 0), new Vector2i(0, 1) };
    static Vector2i[] HexNeighborMass1 = new Vector2i[] { new Vector2i(0, -1), new Vector2i(-1, 0), new Vector2i(1, 1), new Vector2i(-1, 1), new Vector2i(1, 0), new Vector2i(0, 1) };
    public bool IsHexNeighbor(Vector2i v)
    {
        // The table is picked by the parity of the argument's x, and the offset tested is v minus
        // this.
        Vector2i[] p = (v.x % 2 == 1) ? HexNeighborMass1 : HexNeighborMass0;
        foreach (Vector2i ip in p)
            if (ip == v - this)
                return true;
        return false;
    }

    /// <summary>
    /// Maps a one-step offset to degrees, reading the diagonals by the parity of xFrom; for even
    /// xFrom, (1,1) gives 60. Any unlisted offset, including (0,0), returns 0 like straight up.
    /// </summary>
    static int CalculateAngel(Vector2i v, int xFrom)
    {
        if (xFrom % 2 == 0)
        {
            if (v.x == -1 && v.y == 0) return -120 + 0;
            if (v.x == 1 && v.y == 0) return 120 + 0;
            if (v.x == -1 && v.y == 1) return -60;
            if (v.x == 1 && v.y == 1) return 60;
        }
        else
        {
            if (v.x == -1 && v.y == -1)
                return -120 + 0;
            if (v.x == 1 && v.y == -1)
                return 120 + 0;
            if (v.x == -1 && v.y == 0)
                return -60;
            if (v.x == 1 && v.y == 0)
                return 60;
        }
        if (v.x == 0 && v.y == 1) return 0;
        if (v.x == 0 && v.y == -1) return 180;
        return 0;
    }

    /// <summary>
    /// Считает угол между гексами маркеров
    /// </summary>
    public static int HexAngle(Vector2i from, Vector2i to, int xFrom)
    {
        return CalculateAngel(to - from, xFrom);
    }

    public int HexAngle(Vector2i to, int xFrom)
    {
        return CalculateAngel(to - this, xFrom);
    }

    /// <summary>
    /// Определяет направление от гекса маркера from к гексу маркера to
    /// </summary>
    public static Vector2i HexDirection(Vector2i from, Vector2i to)
    {
        to -= from;
        // Each component is clamped to -1..1, so (3,2) becomes (1,1).
        Vector2i dir = new Vector2i(
            Mathf.Max(-1, Mathf.Min(1, to.x)),
            Mathf.Max(-1, Mathf.Min(1, to.y))
            );

        // A same-sign diagonal keeps only the larger-magnitude axis: (3,2) gives (1,0), a tie like
        // (2,2) gives (0,1), and (1,-1) is kept.
        if (dir.x == dir.y && dir.x != 0)
        {
            int ax = Mathf.Abs(to.x);
            int ay = Mathf.Abs(to.y);
            if (ax > ay)
                dir.y = 0;
            else
                dir.x = 0;
        }
        return dir;
    }

    public static bool operator ==(Vector2i one, Vector2i two)
    {
        return one.Equals(two);
    }

    public static bool operator !=(Vector2i one, Vector2i two)
    {
        return !one.Equals(two);
    }

    public static Vector2i operator +(Vector2i one, Vector2i two)
    {
        return new Vector2i(one.x + two.x, one.y + two.y);
    }

    public static Vector2i operator -(Vector2i one, Vector2i two)
    {
        return new Vector2i(one.x - two.x, one.y - two.y);
    }

    /// <summary>
    /// The int casts truncate toward zero, so (1.7,-1.7) becomes (1,-1).
    /// </summary>
    public static explicit operator Vector2i(Vector2 v)
    {
        return new Vector2i { x = (int)v.x, y = (int)v.y };
    }

    public static Vector2i operator -(Vector2i v)
    {
        // v is a copy of the caller's struct, so negating it in place leaves the operand
        // unchanged.
        v.x = -v.x;
        v.y = -v.y;
        return v;
    }

    public static Vector2i Zero = new Vector2i(0, 0);
    public static Vector2i Up = new Vector2i(0, 1);
    public static Vector2i One = new Vector2i(1, 1);
}
