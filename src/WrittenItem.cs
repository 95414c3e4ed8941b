using System.Collections.Generic;

/// <summary>
/// Holds lines of coloured characters together with the vertical spacing needed to print them.
/// </summary>
public class WrittenItem {//a written item is a set of all the extra colors and junk needed to print to string including a print-ready vertical size for spacing
    public List<List<Character>> text;
    public int vSpacing;//vertical size of a character

    public WrittenItem (int vSpacing) {
	// Starts with no lines, so callers add rows before printing.
	text = new List<List<Character>>();
	this.vSpacing = vSpacing;
    }

    public WrittenItem (List<List<Character>> text, int vSpacing) {
	// Keeps the caller's list itself, so later changes to that list show up here.
	this.text = text;
	this.vSpacing = vSpacing;
    }
}
