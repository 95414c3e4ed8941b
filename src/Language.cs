/*
 * Keeps the glyph set, names built from glyphs for item types, creatures and players, and the
 * counter giving each glyph its id. loadResources must run before any rendering, because
 * renderText and Character.render clone charBase. Text is a glyph list drawn left to right with
 * one blank column between glyphs, stored as id lists via convertToID and convertToText. Replaced
 * glyphs stay in oldCharacters so old ids still resolve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Language {

	public static List<Character> characters = new List<Character>();
	public static List<Character> oldCharacters = new List<Character>();
	public static Dictionary<Item.Type, List<Character>> itemNames = new Dictionary<Item.Type, List<Character>>();
	public static readonly int CHARACTER_MIN_DIMENSION = 3;
	/// <summary>
	/// Static initialisers run in textual order, so CHARACTER_MIN_DIMENSION must stay above this
	/// line or the cost would be computed from 0.
	/// </summary>
	public static readonly int CHARACTER_MIN_COST = getDimensionCost(CHARACTER_MIN_DIMENSION, CHARACTER_MIN_DIMENSION);
	public static readonly int CHARACTER_MAX_DIMENSION = 16;
	public static readonly int NAME_MAX_PIXEL_LENGTH = CHARACTER_MAX_DIMENSION * 4;
	public static Character cursor = new Character(6,1,false);
	private static int currentID = 0;
	public static Dictionary<int, List<Character>> playerNames = new Dictionary<int, List<Character>>();
	public static Texture2D charBase;
	public static Texture2D cursorTexture;
	public static List<Character> deerName;
	public static List<Character> wolfName;
	public static List<Character> sheepName;
	public static List<Character> rabbitName;
	public static List<Character> neanderthalName;
	public static List<Character> floresName;
	public static List<Character> bearName;

	private Language() {
	}

	public static void loadResources() {
		cursor.pixels[0,0] = 1;
		cursor.pixels[1,0] = 1;
		cursor.pixels[2,0] = 1;
		cursor.pixels[3,0] = 1;
		cursor.pixels[4,0] = 1;
		cursor.pixels[5,0] = 1;
		// charBase must load before the cursor is rendered, since render clones it.
		charBase = (Texture2D)Resources.Load("char_base");
		cursorTexture = Character.render(cursor, Color.black);
	}

	public static void replaceCharacter(Character old, Character replacement) {
		// Throws if old is not in characters, as IndexOf then gives -1; old is kept so
		// getCharacter still finds its id.
		characters[characters.IndexOf(old)] = replacement;
		oldCharacters.Add(old);
	}

	public static int getNewID() {
		// Returns the current value, then increments; setCurrentID sets the next value given.
		return currentID++;
	}

	public static int getCurrentID() {
		return currentID;
	}

	public static void setCurrentID(int id) {
		currentID = id;
	}

	/// <summary>
	/// Dispatches on runtime type: a bare skull type has no name, a skull Item looks up the player
	/// whose id is its Data, other Items use their type's name. Unnamed entries and other objects
	/// give null.
	/// </summary>
	public static List<Character> getName(object o) {
		if (o is Item.Type) {
			Item.Type i = (Item.Type)o;
			if (i == Item.Type.skull) {
				return null;
			}
			if (itemNames.ContainsKey(i) == false) {
				return null;
			}
			return itemNames[i];
		} else if (o is Item) {
			Item i = (Item)o;
			if (i.ItemType == Item.Type.skull) {
				if (playerNames.ContainsKey((int)i.Data) == false) {
					return null;
				}
				return playerNames[(int)i.Data];
			}
			return getName(i.ItemType);
		} else if (o is Deer) {
			return deerName;
		} else if (o is Wolf) {
			return wolfName;
		} else if (o is Player) {
			Player p = (Player)o;
			if (playerNames.ContainsKey(p.id) == false) {
				return null;
			}
			return playerNames[p.id];
		}
		return null;
	}

	public static void addName(object o, List<Character> name) {
		if (o is Item.Type) {
			if (itemNames.ContainsKey((Item.Type)o) == false) {
				itemNames.Add((Item.Type)o, name);
			} else {
				itemNames[(Item.Type)o] = name;
			}
		} else if (o is Item) {
			addName(((Item)o).ItemType, name);
		} else if (o is Deer) {
			deerName = name;
		} else if (o is Wolf) {
			wolfName = name;
		} else if (o is Player) {
			Player p = (Player)o;
			// Dictionary.Add throws if this player already has a name.
			playerNames.Add(p.id,name);
		}
	}

	//only implemented for items
	public static Texture2D getNameTexture(object o, Color color) {
		if (o is Item.Type) {
			Item.Type i = (Item.Type)o;
			List<Character> l = getName(i);
			if (l == null) {
				return null;
			}
			return renderText(l, color);
		} else if (o is Item) {
			Item i = (Item)o;
			List<Character> l = getName(i);
			if (l == null) {
				return null;
			}
			return renderText(l, color);
		}
		return null;
	}

	public static Texture2D renderText(List<Character> text, Color color) {
		if (text == null || text.Count == 0) {
			return null;
		}
		
		Texture2D t = (Texture2D)UnityEngine.Object.Instantiate(charBase); //instantatiate or resize won't work
		
		// Width is the glyph widths plus one-pixel gaps, height the tallest glyph: widths 3 and 4
		// with heights 5 and 3 give 8 by 5.
		t.Resize(getTextWidth(text), getTextHeight(text), TextureFormat.ARGB32, false);

		//we have to initate the texture alpha to 0 or else we get the blackness of charBase
		for (int j = 0; j < t.height; j++) {
			for (int i = 0; i < t.width; i++) {
				t.SetPixel(i,j,new Color(0,0,0,0));
			}
		}
		int count = 0;
		//render the texture out into t
		for (int i = 0; i < text.Count; i++) {
			Texture2D temp = Character.render(text[i], color);
			for (int j = 0; j < temp.width; j++) {
				int y = t.height - 1;
				for (int k = temp.height - 1; k >= 0 ; k--) {
					// y---(...) reads as y-- minus the offset, so the row written equals k and
					// glyphs sit on the bottom: a 3-high glyph in 5-high text fills rows 0 to 2.
					t.SetPixel(count,y---(t.height-temp.height),temp.GetPixel(j,k));
				}
				count++;
			}
			UnityEngine.Object.Destroy(temp);
			// Skips the blank column after each glyph.
			count++;
		}
		t.Apply();
		return t;
	}

	public static int getTextHeight(List<Character> text) {
		int max = 0;
		foreach (Character c in text) {
			max = (max >= c.h) ? max : c.h;
		}

		return max;
	}

	public static int getTextWidth(List<Character> text) {
		int w = 0;
		foreach (Character c in text) {
			w += c.w + 1;
		}
		// Drops the trailing gap; an empty list gives -1, which renderText avoids by returning
		// null first.
		w--;
		return w;
	}

	public static int getDimensionCost(int w, int h) {
		return w * h;
	}

	//getCharacter returns the specific character that has the id passed in
	public static Character getCharacter(int id) {
		// Live glyphs are searched before replaced ones, so a live glyph wins on a shared id.
		foreach (Character c in characters) {
			if (c.id == id) {
				return c;
			}
		}
		foreach (Character c in oldCharacters) {
			if (c.id == id) {
				return c;
			}
		}
		return null;
	}

	public static List<List<Character>> convertToText(List<List<int>> textID) {
		List<List<Character>> text = new List<List<Character>>();
		foreach (List<int> line in textID) {
			List<Character> l = new List<Character>();
			foreach (int i in line) {
				// Ids with no glyph become null entries.
				l.Add(getCharacter(i));
			}
			text.Add(l);
		}
		return text;
	}

	public static List<List<int>> convertToID(List<List<Character>> text) {
		List<List<int>> textID = new List<List<int>>();
		foreach (List<Character> line in text) {
			List<int> l = new List<int>();
			foreach (Character c in line) {
				l.Add(c.id);
			}
			textID.Add(l);
		}
		return textID;
	}
}
