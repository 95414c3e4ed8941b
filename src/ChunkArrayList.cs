/*
 * Stores chunks in a growable array that doubles from 16 slots when full; lookup by coordinates
 * scans every slot, and remove nulls a slot, lowering the count only when it is the last one.
 */
using UnityEngine;

public class ChunkArrayList
{
	static readonly long INITIAL_SIZE = 16;
	static readonly long GROWTH_RATE = 2;
	Chunk[] list;
	long size, index;

	public ChunkArrayList()
	{
		list = new Chunk[INITIAL_SIZE];
		index = 0;
		size = INITIAL_SIZE;
	}
	
	public Chunk get(long i)
	{
		return list[i];
	}
	
	public Chunk get(long x, long y)
	{
		foreach(Chunk n in list)
		{
			if( n != null && n.X == x && n.Y == y )
			{
				return n;
			}
		}
		return null;
	}
	
	public void add(Chunk n)
	{
		if(index == size)
		{
			Chunk[] newList = new Chunk[size*GROWTH_RATE];
			for(long i = 0; i < size; ++i)
			{
				newList[i] = list[i];
			}
			list = newList;
			size *= GROWTH_RATE;
		}
		list[index++] = n;
	}
	
	public void replace(Chunk n, long i)
	{
		list[i] = n;
	}
	
	public void remove(long i)
	{
		list[i] = null;
		// Removing an inner slot leaves a null gap that Length still counts.
		if( i == index - 1 )
		{
			--index;
		}
	}
	
	public long Length
	{
		get
		{
			return index;
		}
	}
}
