/*
 * Stores a glyph as a w-by-h byte grid in which 1 marks a drawn pixel, plus an id taken from
 * Language's shared counter. Constructors make blank, copied or centred grids. render turns a grid
 * into a texture cloned from Language.charBase, so Language.loadResources must run first. resize
 * grows or trims the grid in place along one edge.
 */
using System;
using UnityEngine;

public class Character {

	public int w;
	public int h;
	/// <summary>
	/// Indexed [column,row]; row 0 becomes the texture's bottom row, since Unity's SetPixel counts
	/// rows from the bottom.
	/// </summary>
	public byte[,] pixels;
	public int id;

	/// <summary>
	/// Leaves id at 0 and takes nothing from the counter.
	/// </summary>
	public Character(int w, int h, bool dummy) {
		this.w = w;
		this.h = h;
		pixels = new byte[w,h];
	}

	public Character(int w, int h) {
		this.w = w;
		this.h = h;
		pixels = new byte[w,h];

		id = Language.getNewID();
	}

	/// <summary>
	/// Deep copy that keeps the source's id.
	/// </summary>
	public Character(Character c) {
		w = c.w;
		h = c.h;
		pixels = new byte[w,h];
		for (int i = 0; i < w; i++) {
			for (int j = 0; j < h; j++) {
				pixels[i,j] = c.pixels[i,j];
			}
		}
		id = c.id;
	}

	/// <summary>
	/// Centres c with a fresh id and needs w &gt;= c.w and h &gt;= c.h; a 3x3 glyph in 6x6 gets
	/// offset (6-3)/2 = 1, so one blank column sits left and two right.
	/// </summary>
	public Character(Character c, int w, int h) : this(w, h) {
		int wo = (w - c.w) / 2;
		int ho = (h - c.h) / 2;
		for (int i = 0; i < c.w; i++) {
			for (int j = 0; j < c.h; j++) {
				pixels[i + wo, j + ho] = c.pixels[i,j];
			}
		}

		id = Language.getNewID();
	}

	// 0 transparent
	// 1 drawn in the given color
	public static Texture2D render(Character c, Color color) {
		if (c == null) {
			return null;
		}
		Texture2D t = (Texture2D)UnityEngine.Object.Instantiate(Language.charBase);
		t.Resize(c.w, c.h, TextureFormat.ARGB32, false);
		for (int i = 0; i < c.w; i++) {
			for (int j = 0; j < c.h; j++) {
				if (c.pixels[i,j] == 1) {
					t.SetPixel(i,j,color);
				} else {
					t.SetPixel(i, j, new Color(0,0,0,0));
				}
			}
		}
		t.Apply();
		return t;
	}

	public enum Anchor {TOP,BOTTOM,LEFT,RIGHT} ;

	/// <summary>
	/// Adds d to one dimension, keeping content against the anchor: TOP shifts rows up, so rows are
	/// added or cut at row 0; BOTTOM and LEFT change the high end; RIGHT changes column 0. For h 5,
	/// d -2, TOP keeps old rows 2 to 4.
	/// </summary>
	public static void resize(Character c, int d, Character.Anchor anchor) {
		if (anchor == Character.Anchor.TOP) {
			byte[,] temp = new byte[c.w,c.h + d];
			if (d > 0) {
				for (int j = 0; j < c.h; j++) {
					for (int i = 0; i < c.w; i++) {
						temp[i,j + d] = c.pixels[i,j];
					}
				}
			} else {
				for (int j = 0; j < temp.GetLength(1); j++) {
					for (int i = 0; i < temp.GetLength(0); i++) {
						temp[i,j] = c.pixels[i,j - d];
					}
				}
			}
			c.h = c.h + d;
			c.pixels = temp;
		} else if (anchor == Character.Anchor.BOTTOM) {
			byte[,] temp = new byte[c.w,c.h + d];
			if (d > 0) {
				for (int j = 0; j < c.h; j++) {
					for (int i = 0; i < c.w; i++) {
						temp[i,j] = c.pixels[i,j];
					}
				}
			} else {
				for (int j = 0; j < temp.GetLength(1); j++) {
					for (int i = 0; i < temp.GetLength(0); i++) {
						temp[i,j] = c.pixels[i,j];
					}
				}
			}
			c.h = c.h + d;
			c.pixels = temp;
		} else if (anchor == Character.Anchor.LEFT) {
			byte[,] temp = new byte[c.w + d,c.h];
			if (d > 0) {
				for (int j = 0; j < c.h; j++) {
					for (int i = 0; i < c.w; i++) {
						temp[i,j] = c.pixels[i,j];
					}
				}
			} else {
				for (int j = 0; j < temp.GetLength(1); j++) {
					for (int i = 0; i < temp.GetLength(0); i++) {
						temp[i,j] = c.pixels[i,j];
					}
				}
			}
			c.w = c.w + d;
			c.pixels = temp;
		} else if (anchor == Character.Anchor.RIGHT) {
			byte[,] temp = new byte[c.w + d,c.h];
			if (d > 0) {
				for (int j = 0; j < c.h; j++) {
					for (int i = 0; i < c.w; i++) {
						temp[i + d,j] = c.pixels[i,j];
					}
				}
			} else {
				for (int j = 0; j < temp.GetLength(1); j++) {
					for (int i = 0; i < temp.GetLength(0); i++) {
						temp[i,j] = c.pixels[i - d,j];
					}
				}
			}
			c.w = c.w + d;
			c.pixels = temp;
		}
	}
}
