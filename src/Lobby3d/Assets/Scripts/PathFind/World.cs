/*
 * Blocked-cell grid for path finding: cells start free, cells outside the size are never free, and
 * marking them is ignored.
 */
namespace PathFind
{
	public class World
	{
		public readonly Vector2i Size;
		readonly bool[,] blocked;

		public World(Vector2i size)
		{
			Size = size;
			blocked = new bool[size.x, size.y];
		}

		public bool Contains(Vector2i cell)
		{
			return cell.x >= 0 && cell.y >= 0 && cell.x < Size.x && cell.y < Size.y;
		}

		public void MarkPosition(Vector2i cell, bool isBlocked)
		{
			if (Contains(cell))
			{
				blocked[cell.x, cell.y] = isBlocked;
			}
		}

		public bool PositionIsFree(Vector2i cell)
		{
			return Contains(cell) && !blocked[cell.x, cell.y];
		}
	}
}
