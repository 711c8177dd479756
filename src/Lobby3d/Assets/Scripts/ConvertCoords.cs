using UnityEngine;

public class ConvertCoords
{
	public const float HexRadius = 1f;

	// Even columns sit half a row higher than odd ones.
	public static Vector3 ConvertCatresianCoordToWorldHexCoord(Vector2 cell)
	{
		int column = (int)cell.x;
		float z = Mathf.Sqrt(3f) * HexRadius * (cell.y + (column % 2 == 0 ? 0.5f : 0f));
		return new Vector3(1.5f * HexRadius * column, 0, z);
	}
}
