namespace PathFind
{
	/// <summary>
	/// Plain mutable integer triple; the fields have no range checks.
	/// </summary>
	public class Point3D
	{
		public int X;
		public int Y;
		public int Z;

		public Point3D(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
