/// <summary>
/// A mutable pair of integer coordinates: a tile, chunk or grid position.
/// </summary>
public class Point {
	public int x;
	public int y;

	public Point(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public Point(Point p) : this(p.x, p.y) {
	}

	public bool equals(Point p) {
		return p != null && p.x == x && p.y == y;
	}
}
