public class SpecialHexCellParams
{
	/// <summary>
	/// The cell codes of a room's grid; 101 and up is an enemy of PlayersPresets type code - 100.
	/// </summary>
	public enum CellType
	{
		Free = 0,
		PlayersSpawn1 = 1,
		Obstacle = 3,
		PlayersSpawn2 = 4,
		PlayersSpawn3 = 5,
		PlayersSpawn4 = 6,
		Enemy = 101
	}
}
