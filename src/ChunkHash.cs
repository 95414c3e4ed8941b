/*
 * Finds chunks by X,Y in a fixed set of linked-list buckets, scanning one bucket for exact
 * coordinates.
 */
using System.Collections.Generic;

public class ChunkHash {

	private LinkedList<Chunk>[] chunks;
	private int length;

	public ChunkHash(int length) {
		this.length = length;
		chunks = new LinkedList<Chunk>[length];
		for (int i = 0; i < length; i++) {
			chunks[i] = new LinkedList<Chunk>();
		}
	}

	/// <summary>
	/// No duplicate check; a second chunk at the same coordinates goes first, and get then returns
	/// it.
	/// </summary>
	public void add(Chunk c) {
		if (c == null) return;
		int h = hash(c.X, c.Y);
		chunks[h].AddFirst(c);
	}

	public LinkedList<Chunk> get(int i) {
		return chunks[i];
	}

	public LinkedList<Chunk> this[int i] {
		get { return get(i); }
	}

	public Chunk get(long x, long y) {
		int h = hash(x, y);
		foreach (Chunk c in chunks[h]) {
			if (c.X == x && c.Y == y) {
				return c;
			}
		}
		return null;
	}

	public Chunk remove(long x, long y) {
		int h = hash(x, y);
		foreach (Chunk c in chunks[h]) {
			if (c.X == x && c.Y == y) {
				// Returning right after Remove keeps the enumerator from advancing over the
				// changed list.
				chunks[h].Remove(c);
				return c;
			}
		}
		return null;
	}

	public bool remove(Chunk c) {
		return chunks[hash(c.X, c.Y)].Remove(c);
	}

	public int size() {
		int count = 0;
		foreach (LinkedList<Chunk> l in chunks) {
			count += l.Count;
		}
		return count;
	}

	public void clear() {
		for (int i = 0; i < length; i++) {
			chunks[i] = new LinkedList<Chunk>();
		}
	}

	/// <summary>
	/// Signs are dropped, so (-1,2) and (1,2) share a bucket; (2,3) gives 2+9 = 11, (3,2) gives
	/// 9+3+2 = 14.
	/// </summary>
	public int hash(long x, long y) {

		x = x >= 0 ? x : (x * -1);
		y = y >= 0 ? y : (y * -1);

		return (int)((x < y ? (x + (y * y)) : ((x * x) + x + y)) % length);
	}
}
