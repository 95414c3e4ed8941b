using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Naming with the game's letters, making and editing letters, writing and reading, language.dat.
public class LanguageTests
{
	// A 3x3 letter with its top row drawn, added to the alphabet.
	static Character Letter()
	{
		Character c = new Character(3, 3);
		c.pixels[0, 2] = c.pixels[1, 2] = c.pixels[2, 2] = 1;
		Language.characters.Add(c);
		return c;
	}

	static Item Put(Item.Type type, int x, int y)
	{
		Item i = new Item(type);
		Game.player.setInventoryItem(i, new Point(x, y));
		return i;
	}

	// Selects the item in slot (0, 0) and presses the rename button.
	static void OpenNaming()
	{
		Play.Do("Inventory", "Attack", "Menu_right", "Menu_right", "Menu_right", "Menu_up", "Attack");
		Assert.Equal(Game.State.naming, Game.gameState);
	}

	static void Repeat(string command, int times)
	{
		for (int i = 0; i < times; i++) Play.Do(command);
	}

	// In the letter editor: right along the row past the arrows to Cancel, then down to OK.
	static void ToOk()
	{
		for (int i = 0; i < 40 && !UI.characterPosition.equals(UI.CHARACTER_CANCEL); i++) Play.Do("Menu_right");
		Play.Do("Menu_down");
		Assert.True(UI.characterPosition.equals(UI.CHARACTER_OK));
	}

	// Pickup on the letter under the cursor, `moves`, Attack there, `back` to the glyph, then OK:
	// the knowledge the edit cost.
	static int EditCost(string[] moves, string[] back)
	{
		int before = Player.knowledge;
		Play.Do("Pickup");
		Assert.Equal(Game.State.language_creation, Game.gameState);
		Play.Do(moves);
		Play.Do("Attack");
		Play.Do(back);
		ToOk();
		Play.Do("Attack");
		Assert.Equal(Game.State.naming, Game.gameState);
		return before - Player.knowledge;
	}

	[Fact]
	public void NameAnItemUpToTheNameWidth()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Character a = Letter();
		Put(Item.Type.clay, 0, 0);
		OpenNaming();
		// 3-wide letters: 16 fit in 64 pixels (16 * 4 - 1), the 17th is refused.
		Repeat("Attack", 17);
		Assert.Equal(16, UI.currentName.Count);
		Play.Do("Action", "Inventory");
		Assert.Equal(Game.State.inventory, Game.gameState);
		List<Character> name = Language.getName(Item.Type.clay);
		Assert.Equal(15, name.Count);
		Assert.All(name, c => Assert.Same(a, c));

		// A skull can't be renamed: the press leaves the inventory as it was.
		Game.player.setInventoryItem(null, new Point(0, 0));
		Put(Item.Type.skull, 0, 0);
		Play.Do("Attack", "Menu_right", "Menu_right", "Menu_right", "Menu_up", "Attack");
		Assert.Equal(Game.State.inventory, Game.gameState);
		Play.NoExceptions();
	}

	[Fact]
	public void MakeALetterForItsSize()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player.knowledge = 10;
		Put(Item.Type.clay, 0, 0);
		OpenNaming();
		Repeat("Menu_right", UI.namingGridX);
		Play.Do("Attack");
		Assert.Equal(Game.State.language_creation, Game.gameState);
		// Two pixels set, the second cleared, then the right arrow makes it 4x3: 12 > 10.
		Play.Do("Attack", "Menu_right", "Attack", "Action", "Menu_right", "Menu_right", "Menu_right", "Attack");
		Assert.Equal(4, UI.currentCharacter.w);
		ToOk();
		Play.Do("Attack");
		Assert.Equal(Game.State.language_creation, Game.gameState);
		Assert.Equal(10, Player.knowledge);
		// Back to the 3x3 glyph (OK, Cancel, the glyph's top right, the shrinking arrow): 9 <= 10.
		Play.Do("Menu_up", "Menu_left", "Menu_right", "Attack");
		Assert.Equal(3, UI.currentCharacter.w);
		ToOk();
		Play.Do("Attack");
		Assert.Equal(Game.State.naming, Game.gameState);
		Assert.Equal(1, Player.knowledge);
		Character c = Assert.Single(Language.characters);
		Assert.Equal(new byte[,] { { 0, 0, 1 }, { 0, 0, 0 }, { 0, 0, 0 } }, c.pixels);
		Play.NoExceptions();
	}

	// The new-letter button is on no letter: without the knowledge for a new letter, Attack and
	// Pickup there do nothing.
	[Fact]
	public void NewLetterButtonWithoutKnowledgeDoesNothing()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player.knowledge = 5;
		Letter();
		Put(Item.Type.clay, 0, 0);
		OpenNaming();
		Repeat("Menu_right", UI.namingGridX);
		Assert.True(UI.namingPosition.equals(UI.NEW_CHARACTER_BUTTON));
		Play.Do("Attack", "Pickup");
		Assert.Equal(Game.State.naming, Game.gameState);
		Assert.Null(UI.currentName);
		Assert.Equal(1, Play.Count("sound: menu_error"));
		Play.NoExceptions();
	}

	[Fact]
	public void EditALetterKeepsTheOld()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player.knowledge = 20;
		Character old = Letter();
		Language.addName(Item.Type.clay, new List<Character> { old });
		Put(Item.Type.clay, 0, 0);
		OpenNaming();
		// One pixel of the copy changed (the bottom-left one): cost 1.
		Assert.Equal(1, EditCost(new[] { "Menu_down", "Menu_down" }, new string[0]));
		Character edited = Assert.Single(Language.characters);
		Assert.NotEqual(old.id, edited.id);
		Assert.Equal(1, edited.pixels[0, 0]);
		Assert.Contains(old, Language.oldCharacters);
		Assert.Same(old, Language.getCharacter(old.id));
		Assert.Same(old, Language.getName(Item.Type.clay)[0]);
		Play.NoExceptions();
	}

	// Growing a letter by a row costs its size difference (3) whether the row is added below (the
	// down arrow, which moves the pixels up) or above (the up arrow).
	[Fact]
	public void EditCostAfterGrowingDownOrUp()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player.knowledge = 20;
		Letter();
		Put(Item.Type.clay, 0, 0);
		OpenNaming();
		Assert.Equal(3, EditCost(new[] { "Menu_down", "Menu_down", "Menu_down", "Menu_down" }, new[] { "Menu_up", "Menu_up" }));
		Assert.Equal(3, EditCost(new[] { "Menu_up", "Menu_up" }, new[] { "Menu_down", "Menu_down" }));
		Assert.Equal(5, UI.getOnCharacter().h);
		Play.NoExceptions();
	}

	[Fact]
	public void WriteOnClay()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Character a = Letter();
		Put(Item.Type.stone_pen, 0, 0);
		Item clay = Put(Item.Type.clay, 1, 0);
		Play.Do("Inventory", "Attack", "Menu_right", "Attack");
		Assert.Equal(Game.State.writing, Game.gameState);
		// 22 letters fill a line (22 * 4 - 1 = 87 pixels, 435 / 5); the 23rd wraps.
		Repeat("Attack", 23);
		Play.Do("Pickup", "Attack", "Attack", "Action", "Inventory");
		Assert.Equal(Game.State.inventory, Game.gameState);
		Assert.Equal(Item.Type.clay_written, clay.ItemType);
		List<List<Character>> text = Item.writtenItems[(int)clay.Data].text;
		Assert.Equal(new[] { 22, 1, 1 }, text.ConvertAll(l => l.Count));
		Assert.Same(a, text[2][0]);
		Play.NoExceptions();
	}

	// Opening the writing state is all the press does: no recipe look-up, no error.
	[Fact]
	public void WritingPressDoesNothingElse()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Letter();
		Put(Item.Type.charcoal, 0, 0);
		Put(Item.Type.stone_rectangular, 1, 0);
		Play.Do("Inventory", "Attack", "Menu_right", "Attack", "wait 10");
		Assert.Equal(Game.State.writing, Game.gameState);
		Assert.Equal(0, Play.Count("sound: menu_error"));
		Play.NoExceptions();
	}

	[Fact]
	public void ReadAWrittenItem()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		WrittenItem w = new WrittenItem(15);
		w.text.Add(new List<Character> { Letter() });
		Item.writtenItems.Add(7, w);
		Put(Item.Type.cloth_written, 0, 0).Data = 7;
		Play.Do("Inventory", "Action");
		Assert.Equal(Game.State.reading, Game.gameState);
		Assert.Same(w, UI.currentWrittenItem);
		Play.Do("Inventory");
		Assert.Equal(Game.State.inventory, Game.gameState);
		Play.NoExceptions();
	}

	// Saving and loading as quitting and loading a world do.
	static void SaveAndLoad()
	{
		WorldIO.writeLanguage();
		Language.characters.Clear();
		Language.oldCharacters.Clear();
		Language.itemNames.Clear();
		Language.playerNames.Clear();
		Item.writtenItems.Clear();
		WorldIO.loadGame();
	}

	[Fact]
	public void LanguageIsSavedAndLoaded()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player.knowledge = 20;
		Character a = Letter();
		Character b = Letter();
		b.pixels[1, 0] = 1;
		Put(Item.Type.stone_pen, 0, 0);
		Put(Item.Type.clay, 1, 0);
		Play.Do("Inventory", "Menu_right", "Attack", "Menu_right", "Menu_right", "Menu_up", "Attack");
		Play.Do("Attack", "Menu_right", "Attack", "Inventory");
		Play.Do("Menu_left", "Attack", "Menu_right", "Attack");
		Play.Do("Attack", "Pickup", "Menu_right", "Attack", "Inventory");
		Language.addName(Game.player, new List<Character> { b, a });
		int written = (int)Game.player.getInventoryItem(new Point(1, 0)).Data;
		SaveAndLoad();
		Assert.Equal(new[] { a.id, b.id }, Language.characters.ConvertAll(c => c.id));
		Assert.Equal(1, Language.characters[1].pixels[1, 0]);
		Assert.Equal(new[] { a.id, b.id }, Language.getName(Item.Type.clay).ConvertAll(c => c.id));
		Assert.Equal(new[] { b.id, a.id }, Language.getName(Game.player).ConvertAll(c => c.id));
		List<List<Character>> text = Item.writtenItems[written].text;
		Assert.Equal(2, text.Count);
		Assert.Equal(a.id, text[0][0].id);
		Assert.Equal(b.id, text[1][0].id);
		Play.NoExceptions();
	}

	// The writer ends every line of a text with '|': loading adds no line, however often saved.
	[Fact]
	public void SavedTextKeepsItsLines()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Character a = Letter();
		WrittenItem w = new WrittenItem(15);
		w.text.Add(new List<Character> { a });
		w.text.Add(new List<Character>());
		Item.writtenItems.Add(3, w);
		SaveAndLoad();
		SaveAndLoad();
		Assert.Equal(new[] { 1, 0 }, Item.writtenItems[3].text.ConvertAll(l => l.Count));
		Play.NoExceptions();
	}
}
