/// <summary>
/// Numbered hex cell kinds; room exits cast entrance numbers to these.
/// </summary>
public class SpecialHexCellParams
{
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
