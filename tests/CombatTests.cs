using System.Linq;
using UnityEngine;
using Xunit;

// Attacking and loot, animal packs, throwing and shooting (issue 5), through the game's input.
public class CombatTests
{
	// Seed 1 starts the player at (0, 128) on open ground, facing down (+z). The packs the world
	// spawns are taken away, so that only the arranged ones act.
	static Player NewGame(bool packs = false)
	{
		Play.NewGame();
		Play.Do("wait 15");
		if (!packs) Game.activeWorld.packs.Clear();
		return Game.player;
	}

	// The point d units in front of the player.
	static Vector3 Ahead(float d)
	{
		return Game.player.Position + Utility.VECT_DOWN * d;
	}

	// A pack of one mob, in the chunk under it.
	static T Put<T>(T m, Pack.Type type) where T : NPC
	{
		Pack p = new Pack(type, Game.activeWorld.getTileAt(m.Position).chunk);
		p.add(m);
		p.state = Pack.State.idle;
		Game.activeWorld.packs.Add(p);
		return m;
	}

	// A block on the tile in front of the player.
	static Block PutBlock(Block.Type type)
	{
		Tile t = Game.activeWorld.getTileAt(Ahead(Utility.BLOCK_SCALE));
		if (t.Block != null) t.Block.removeBlock();
		Block b = new Block(t, type);
		t.Block = b;
		t.chunk.setBlock(b, t.x, t.y);
		b.spawnGameObject(type.ToString());
		return b;
	}

	static void AttackUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 40 && !done(); i++) Play.Do("Attack", "wait 25");
		Assert.True(done());
	}

	static int OnGround(Item.Type type)
	{
		int n = 0;
		for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++)
			foreach (Chunk c in Game.activeWorld.loadedChunks[i]) n += c.Items.Count(it => it.ItemType == type);
		return n;
	}

	// Attack hits the mob in front: it is hurt and knocked back; a passive pack flees, an
	// aggressive one hunts the attacker.
	[Fact]
	public void AttackHurtsAMobAndItsPackReacts()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		float z = Ahead(14).z;
		Deer deer = Put(new Deer(0, z, Deer.Type.adult), Pack.Type.deer_pack);
		Play.Do("Attack", "wait 1");
		Assert.Equal(29, deer.Health);
		// Knocked back 4 units, give or take the two frames of its flight.
		Assert.InRange(deer.Position.z, z + 2.5f, z + 5.5f);
		Assert.Equal(Pack.State.fleeing, deer.pack.state);

		Game.activeWorld.packs.Clear();
		deer.destroy();
		Wolf wolf = Put(new Wolf(0, Ahead(14).z), Pack.Type.wolf_pack);
		Play.Do("wait 100", "Attack", "wait 1");
		Assert.Equal(14, wolf.Health);
		Assert.Equal(Pack.State.hunting, wolf.pack.state);
		Assert.Contains(p, wolf.pack.attackTarget);

		// A fearful pack with nobody near has nothing to flee, not even itself.
		Game.activeWorld.packs.Clear();
		wolf.destroy();
		Rabbit rabbit = Put(new Rabbit(0, Ahead(200).z), Pack.Type.rabbit);
		Play.Do("wait 30");
		Assert.Empty(rabbit.pack.attackTarget);
		Play.NoExceptions();
	}

	// A killed rabbit, the last of its fearful pack, leaves a corpse; Attack on it with a knife
	// drops its meat with a sound object, then the corpse is gone. Cutting it used to throw in
	// Pack.mobHurt, which read the leader of its now empty pack.
	[Fact]
	public void CorpseOfTheLastPackMemberDropsItsLoot()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.stone_knife);
		Rabbit rabbit = Put(new Rabbit(0, Ahead(10).z), Pack.Type.rabbit);
		Play.Do("Attack", "wait 25");
		Assert.True(rabbit.dead());
		Assert.Empty(rabbit.pack.mobs);
		Assert.Contains(rabbit, rabbit.chunk.deadMobs);

		AttackUntil(() => rabbit.loot.dropsLeft == 0);
		Play.Do("wait 2");
		Assert.Equal(1, OnGround(Item.Type.meat_raw));
		Assert.Equal(1, Play.Count("sound: drop_3d"));
		Assert.True(rabbit.gameObject == null);
		Assert.DoesNotContain(rabbit, rabbit.chunk.deadMobs);
		Play.NoExceptions();
	}

	// Attack on a block drops its loot as the tool allows and moves it on: berry bush to empty
	// bush, tree to trunk to stump, stone to cracked stone. Attack at nothing is an empty swing.
	[Fact]
	public void AttackOnBlocksDropsLootAndMovesThemOn()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		Play.Do("Attack", "wait 25");
		Assert.Equal(1, Play.Count("null"));
		Assert.Equal(0, Play.Count("sound: drop_3d"));

		Block bush = PutBlock(Block.Type.berry_bush);
		AttackUntil(() => bush.BlockType == Block.Type.berry_bush_empty);
		Assert.InRange(OnGround(Item.Type.berry), 1, 3);

		p.Tool = new Item(Item.Type.stone_axe);
		Block tree = PutBlock(Block.Type.tree_oak);
		AttackUntil(() => tree.BlockType == Block.Type.trunk_oak);
		AttackUntil(() => tree.BlockType == Block.Type.stump_oak);
		Assert.InRange(OnGround(Item.Type.wooden_trunk), 1, 2);

		p.Tool = new Item(Item.Type.steel_pickaxe);
		Block stone = PutBlock(Block.Type.stone);
		AttackUntil(() => stone.BlockType == Block.Type.stone_cracked);
		Assert.True(Play.Count("sound: drop_3d") > 3);
		Play.NoExceptions();
	}

	// New chunks spawn packs that wander; an aggressive pack that finds the player attacks it.
	[Fact]
	public void PacksSpawnWanderAndAttackThePlayer()
	{
		if (Child.Fork(this, 3)) return;
		Player p = NewGame(true);
		Play.Do("wait 60");
		var packs = Game.activeWorld.packs.ToList();
		Assert.Equal(new[] { Pack.Type.deer_pack, Pack.Type.sheep_pack, Pack.Type.neanderthal_pack, Pack.Type.rabbit },
			packs.Select(k => k.type).Distinct().OrderBy(t => t));
		Assert.All(packs, k => Assert.All(k.mobs, m => Assert.Same(k, m.pack)));
		var start = packs.SelectMany(k => k.mobs).ToDictionary(m => m, m => m.Position);
		Play.Do("wait 300");
		Assert.Contains(start, e => e.Key.Position != e.Value);

		Wolf wolf = Put(new Wolf(0, Ahead(40).z), Pack.Type.wolf_pack);
		wolf.pack.state = Pack.State.hunting;
		Play.Do("wait 120");
		Assert.Contains(p, wolf.pack.attackTarget);
		Assert.True(p.Health < 20);
		Assert.True(Play.Count("sound: hit_mob") > 0);
		Play.NoExceptions();
	}

	// Action throws the missile in hand: it flies, hurts the mob it hits, and otherwise falls to
	// the ground as an item when its life ends.
	[Fact]
	public void ActionThrowsTheMissileInHand()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.stone_spear_light);
		Play.Do("Action");
		Assert.Null(p.Tool);
		Assert.Single(Game.activeWorld.projectiles);
		Assert.Equal(1, Play.Count("sound: projectile_thrown"));
		Play.Do("wait 100");
		Assert.Empty(Game.activeWorld.projectiles);
		Assert.Equal(1, OnGround(Item.Type.stone_spear_light));

		Deer deer = Put(new Deer(0, Ahead(14).z, Deer.Type.adult), Pack.Type.deer_pack);
		p.Tool = new Item(Item.Type.stone_spear_heavy);
		Play.Do("Action", "wait 100");
		Assert.Empty(Game.activeWorld.projectiles);
		Assert.Equal(25, deer.Health);

		// Two that come down in the same frame both fall.
		Game.activeWorld.packs.Clear();
		deer.destroy();
		p.Tool = new Item(Item.Type.stone_spear_light);
		Play.Do("Action", "wait 30");
		p.Tool = new Item(Item.Type.stone_spear_light);
		Play.Do("Action");
		foreach (Projectile s in Game.activeWorld.projectiles) s.life = 0;
		Play.Do("wait 1");
		Assert.Empty(Game.activeWorld.projectiles);
		Assert.Equal(3, OnGround(Item.Type.stone_spear_light));
		Play.NoExceptions();
	}

	// A bow fires matching ammo from the inventory; with none it does nothing.
	[Fact]
	public void BowFiresArrowsFromTheInventory()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.wooden_bow);
		Play.Do("Action", "wait 100");
		Assert.Empty(Game.activeWorld.projectiles);
		Assert.Equal(0, Play.Count("sound: projectile_launcher"));

		p.addItem(new Item(Item.Type.stone_arrow, 2));
		Play.Do("Action");
		Assert.Equal(Item.Type.stone_arrow, Game.activeWorld.projectiles.Single().type);
		Assert.Equal(1, p.inventory[0, 0].Stack);
		Assert.Equal(Item.Type.wooden_bow, p.Tool.ItemType);
		Play.Do("wait 100");
		Assert.Equal(1, OnGround(Item.Type.stone_arrow));
		Play.NoExceptions();
	}

	// A shot's speed comes from one item's weight, not from the stack it was taken from.
	[Fact]
	public void ShotSpeedIsOneItemsWeight()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.sling);
		p.addItem(new Item(Item.Type.stone_pebbles, 4));
		// Pebbles weigh 4: 55 * (10 / 4)^(1/3), times 1.75 from the sling.
		float speed = 55f * Mathf.Pow(10f / 4f, 1f / 3f) * 1.75f;
		Play.Do("Action");
		Assert.Equal(speed, Game.activeWorld.projectiles.Single().directionVec.z, 2);
		Assert.Equal(3, p.inventory[0, 0].Stack);
		Play.NoExceptions();
	}

	// A loaded atlatl or gun fires its load once and is then unloaded.
	[Fact]
	public void SingleUseLaunchersFireOnceThenUnload()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.wooden_atlatl_stone_light_spear);
		Play.Do("Action");
		Assert.Equal(Item.Type.stone_spear_light, Game.activeWorld.projectiles.Single().type);
		Assert.Equal(Item.Type.wooden_atlatl, p.Tool.ItemType);
		Play.Do("wait 100", "Action", "wait 100");
		Assert.Equal(1, Play.Count("sound: projectile_launcher"));

		p.Tool = new Item(Item.Type.iron_hand_gun_loaded);
		Play.Do("Action");
		Assert.Equal(Item.Type.iron_bullet, Game.activeWorld.projectiles.Single().type);
		Assert.Equal(Item.Type.iron_hand_gun, p.Tool.ItemType);
		Play.Do("wait 100", "Action", "wait 100");
		Assert.Equal(1, Play.Count("sound: projectile_gun"));
		Play.NoExceptions();
	}

	// Picking up a bone, copper or iron light spear loads an atlatl, which then fires that spear.
	[Fact]
	public void AtlatlFiresTheBoneCopperAndIronSpears()
	{
		if (Child.Fork(this)) return;
		Player p = NewGame();
		p.Tool = new Item(Item.Type.wooden_atlatl);
		foreach (Item.Type spear in new[] { Item.Type.bone_light_spear, Item.Type.copper_spear_light, Item.Type.iron_spear_light }) {
			Chunk c = Game.activeWorld.getTileAt(p.Position).chunk;
			c.Items.Add(new Item(spear, c, -p.Position.x, p.Position.z));
			Play.Do("wait 1", "Pickup");
			Assert.NotEqual(Item.Type.wooden_atlatl, p.Tool.ItemType);
			Play.Do("Action");
			Assert.Equal(spear, Game.activeWorld.projectiles.Single().type);
			Assert.Equal(Item.Type.wooden_atlatl, p.Tool.ItemType);
			Play.Do("wait 100");
			Assert.Empty(Game.activeWorld.projectiles);
		}
		Play.NoExceptions();
	}
}
