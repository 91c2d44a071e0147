// Stands in for the engine's prefab assets: builds the grid tile, the machine parts, the blocks and the
// effects with the children, components and inspector values the game's scripts expect. Each prefab is
// kept inactive (Engine.MarkPrefab); Instantiate makes the working copies.
// Sizes are in world units: one grid tile is 1x1x1 with its top face at the tile's y + 0.5. A machine's
// origin sits on that top face at its base cell; at rotation 0 it faces +z. A mask cell (mx, my) lies at
// the local offset (-mx, -my) on x and z (PlayGrid subtracts mask x from the grid column, grid rows run
// toward -z). Every machine has a solid base 0.2 high over its cells that blocks rest on.
using UnityEngine;

public static class Prefabs
{
	const float BaseHeight = 0.2f;

	public static GameObject GridTile()
	{
		GameObject tile = new GameObject("BaseObject");
		GridSegment segment = tile.AddComponent<GridSegment>();
		segment.StandardTexture = new Texture2D(64, 64);
		segment.UpTexture = new Texture2D(64, 64);
		BoxCollider box = tile.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 1, 1);
		GameObject look = Child(tile, "Renderer", Vector3.zero);
		look.AddComponent<MeshRenderer>();
		Engine.MarkPrefab(tile);
		return tile;
	}

	public static Transform Block(string name, float size)
	{
		GameObject block = new GameObject(name);
		block.layer = 10;
		block.AddComponent<Block>();
		block.AddComponent<Rigidbody>();
		BoxCollider box = block.AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, size);
		block.AddComponent<MeshRenderer>();
		Engine.MarkPrefab(block);
		return block.transform;
	}

	public static GameObject Effect(string name)
	{
		GameObject effect = new GameObject(name);
		Engine.MarkPrefab(effect);
		return effect;
	}

	public static GameObject BlockBurster()
	{
		GameObject burster = new GameObject("BlockBurster");
		burster.AddComponent<BlockBurster>();
		burster.AddComponent<AudioSource>();
		Engine.MarkPrefab(burster);
		return burster;
	}

	public static GameObject Dispensor()
	{
		GameObject machine = Machine("Dispensor", new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0));
		machine.AddComponent<MediumDispensor>().DelayBetweenBlocks = 1f;
		Creator(machine, new Vector3(0, 0.6f, 0), 0);
		Belt(machine, new Vector3(0, 0, 0), 0, false);
		Engine.MarkPrefab(machine);
		return machine;
	}

	public static GameObject Conveyor()
	{
		GameObject machine = Machine("StraightConveyorBelt", new Vector2(0, 0));
		Belt(machine, Vector3.zero, 0, false);
		Engine.MarkPrefab(machine);
		return machine;
	}

	public static GameObject TwoWayConveyor()
	{
		GameObject machine = Machine("TwoWayConveyor", new Vector2(0, 0));
		Belt(machine, Vector3.zero, 0, true);
		Engine.MarkPrefab(machine);
		return machine;
	}

	public static GameObject Dumper()
	{
		GameObject machine = Machine("Dumper", new Vector2(0, 0));
		GameObject trigger = Trigger(machine, "DumperTrigger", Vector3.zero, new Vector3(0.8f, 0.6f, 0.8f));
		trigger.AddComponent<DumperTrigger>();
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// A T: blocks come in over the front arm, are split on the centre cell and leave as two smaller
	/// blocks over the left and right arms.
	/// </summary>
	public static GameObject TwoWaySplitter()
	{
		GameObject machine = Machine("TwoWaySplitter", new Vector2(-1, 0), new Vector2(0, -1), new Vector2(0, 0), new Vector2(1, 0));
		machine.AddComponent<TwoWaySplitter>();
		Belt(machine, new Vector3(0, 0, 1), 180, false);
		Reciever(machine, Vector3.zero);
		Creator(machine, new Vector3(-1, 0.6f, 0), 0);
		Creator(machine, new Vector3(1, 0.6f, 0), 0);
		Belt(machine, new Vector3(-1, 0, 0), 270, false);
		Belt(machine, new Vector3(1, 0, 0), 90, false);
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Two cells in a line: the belt carries blocks forward and the front cell sprays them. The nozzle
	/// over the front cell, above the blocks, looks ahead for anything in the way of the spray.
	/// </summary>
	public static GameObject Sprayer(string name, Color color)
	{
		GameObject machine = Machine(name, new Vector2(0, 0), new Vector2(0, -1));
		machine.AddComponent<Sprayer>().SprayColor = color;
		Belt(machine, Vector3.zero, 0, false);
		Belt(machine, new Vector3(0, 0, 1), 0, false);
		GameObject trigger = Trigger(machine, "SprayerTrigger", new Vector3(0, 0, 1), new Vector3(0.8f, 0.6f, 0.8f));
		trigger.AddComponent<SprayerTrigger>();
		GameObject nozzle = Child(machine, "SprayerSpray", new Vector3(0, 0.9f, 1));
		nozzle.AddComponent<ParticleEmitter>();
		nozzle.AddComponent<ParticleAnimator>();
		nozzle.AddComponent<SprayerSpray>();
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Two by two: blocks go in on the base cell and come out as small cubes over the front right cell.
	/// </summary>
	public static GameObject Combiner()
	{
		GameObject machine = Machine("Combiner", new Vector2(0, 0), new Vector2(-1, 0), new Vector2(0, -1), new Vector2(-1, -1));
		machine.AddComponent<BlockCombiner>();
		Reciever(machine, Vector3.zero);
		Creator(machine, new Vector3(1, 0.6f, 1), 1);
		Belt(machine, new Vector3(1, 0, 1), 0, false);
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// One cell: a block that enters comes out one level up, over the cell in front.
	/// </summary>
	public static GameObject Lift()
	{
		GameObject machine = Machine("Lift", new Vector2(0, 0));
		machine.AddComponent<Lift>();
		machine.AddComponent<Lifter>();
		GameObject liftPart = Child(machine, "LiftPart", new Vector3(0, -1, 0));
		liftPart.AddComponent<MeshRenderer>();
		Reciever(machine, Vector3.zero);
		Creator(machine, new Vector3(0, 1.6f, 0.6f), 0);
		Engine.MarkPrefab(machine);
		return machine;
	}

	public static GameObject Trampolene()
	{
		GameObject machine = Machine("Trampolene", new Vector2(0, 0));
		GameObject trigger = Trigger(machine, "BounceTrigger", Vector3.zero, new Vector3(0.8f, 0.6f, 0.8f));
		// BounceTrigger does not move itself off the mouse layer as the other triggers do.
		trigger.layer = 2;
		trigger.AddComponent<BounceTrigger>();
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Three cells in an L: blocks go in on the base cell and are fired forward, upward at 30 degrees,
	/// from the barrel over the left front cell.
	/// </summary>
	public static GameObject Cannon()
	{
		GameObject machine = Machine("Cannon", new Vector2(0, 0), new Vector2(1, -1), new Vector2(1, 0));
		machine.AddComponent<Cannon>();
		Reciever(machine, Vector3.zero);
		GameObject barrel = Creator(machine, new Vector3(-1, 0.6f, 1), 0);
		barrel.transform.rotation = Quaternion.Euler(-30, 0, 0);
		GameObject smoke = Child(machine, "CannonSmoke", new Vector3(-1, 0.6f, 1));
		smoke.AddComponent<ParticleEmitter>();
		smoke.AddComponent<CannonSmoke>();
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Three cells in a line: blocks go in on the back cell and come out wrapped over the front cell.
	/// </summary>
	public static GameObject Wrapper()
	{
		GameObject machine = Machine("Wrapper", new Vector2(0, 1), new Vector2(0, 0), new Vector2(0, -1));
		machine.AddComponent<Wrapper>();
		Reciever(machine, new Vector3(0, 0, -1));
		Creator(machine, new Vector3(0, 0.6f, 1), 0).GetComponent<ShapeCreator>().CreateGlitter = true;
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Two cells: a block that enters the base cell reappears over the cell to its right and is carried
	/// forward. Lines 0 to 2 and points 0 (entry), 1 (exit) and 2 (spawn point) as Teleporter reads them.
	/// </summary>
	public static GameObject Teleport()
	{
		GameObject machine = Machine("Teleport", new Vector2(-1, 0), new Vector2(0, 0));
		machine.AddComponent<Teleporter>();
		Reciever(machine, Vector3.zero);
		GameObject spawn = Creator(machine, new Vector3(1, 0.6f, 0), 0);
		spawn.GetComponent<ShapeCreator>().CreateTeleportEffect = true;
		spawn.AddComponent<InfoPoint>().index = 2;
		Belt(machine, new Vector3(1, 0, 0), 0, false);
		Child(machine, "EntryPoint", new Vector3(0, 0.5f, 0)).AddComponent<InfoPoint>().index = 0;
		Child(machine, "ExitPoint", new Vector3(1, 0.5f, 0)).AddComponent<InfoPoint>().index = 1;
		for (int i = 0; i < 3; i++)
		{
			GameObject line = Child(machine, "Line" + i, Vector3.zero);
			line.AddComponent<LineRenderer>().SetVertexCount(5);
			LineRenderHelper helper = line.AddComponent<LineRenderHelper>();
			helper.numberOfPositionsInLineRenderer = 5;
			helper.index = i;
		}
		Engine.MarkPrefab(machine);
		return machine;
	}

	public static GameObject BossatronPath()
	{
		GameObject machine = Machine("BossatronPath", new Vector2(0, 0));
		Engine.MarkPrefab(machine);
		return machine;
	}

	/// <summary>
	/// Drives round the level 51 track (centre lines of its two-wide path pieces; the first target
	/// straight ahead of where LevelManager puts it, x 4.55, else RailsMover turns almost a full
	/// circle before it moves) and ends where the inner track stops.
	/// </summary>
	public static GameObject Bossatron()
	{
		GameObject boss = new GameObject("Bossatron");
		boss.AddComponent<RailsMover>();
		boss.AddComponent<MoveTargets>().targets = new Vector3[]
		{
			new Vector3(4.55f, 0.01f, 6.5f),
			new Vector3(-5.5f, 0.01f, 6.5f),
			new Vector3(-5.5f, 0.01f, -5.5f),
			new Vector3(0.5f, 0.01f, -5.5f),
			new Vector3(0.5f, 0.01f, 2.5f),
			new Vector3(-1.5f, 0.01f, 2.5f)
		};
		boss.AddComponent<BossATron>();
		boss.AddComponent<MeshRenderer>();
		GameObject body = Child(boss, "BossatronBox", new Vector3(0, 0.5f, 0));
		body.AddComponent<BossatronBox>();
		body.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
		Engine.MarkPrefab(boss);
		return boss;
	}

	/// <summary>
	/// The parts every machine has: MachineObject with its footprint, the renderer it tints, and a
	/// MachineObjectBox per cell whose solid base takes the mouse and carries the blocks.
	/// </summary>
	static GameObject Machine(string name, params Vector2[] mask)
	{
		GameObject machine = new GameObject(name);
		MachineObject machineObject = machine.AddComponent<MachineObject>();
		machineObject.Mask = mask;
		machineObject.OffSet = Vector3.zero;
		machineObject.GridImages = new Texture2D[mask.Length];
		for (int i = 0; i < mask.Length; i++)
		{
			machineObject.GridImages[i] = new Texture2D(64, 64);
		}

		GameObject look = Child(machine, "Renderer", Vector3.zero);
		look.AddComponent<MeshRenderer>();
		look.AddComponent<MachineObjectRenderer>();

		for (int i = 0; i < mask.Length; i++)
		{
			GameObject cell = Child(machine, "MachineObjectBox", new Vector3(-mask[i].x, 0, -mask[i].y));
			cell.AddComponent<MachineObjectBox>();
			BoxCollider box = cell.AddComponent<BoxCollider>();
			box.center = new Vector3(0, BaseHeight / 2, 0);
			box.size = new Vector3(1, BaseHeight, 1);
		}
		return machine;
	}

	/// <summary>
	/// A conveyor trigger over one cell pushing along its own forward, which is the machine's forward
	/// turned by yaw degrees; ConveyorBeltTrigger turns its "ArrowModel" child when it switches.
	/// </summary>
	static GameObject Belt(GameObject machine, Vector3 cell, float yaw, bool twoWay)
	{
		GameObject belt = Trigger(machine, "ConveyorBeltTrigger", cell, new Vector3(0.9f, 0.6f, 0.9f));
		belt.transform.rotation = Quaternion.Euler(0, yaw, 0);
		belt.AddComponent<ConveyorBeltTrigger>().DirectionSwitch = twoWay;
		Child(belt, "ArrowModel", belt.transform.position).AddComponent<MeshRenderer>();
		return belt;
	}

	static GameObject Reciever(GameObject machine, Vector3 cell)
	{
		GameObject trigger = Trigger(machine, "ObjectReciever", cell, new Vector3(0.8f, 0.6f, 0.8f));
		trigger.AddComponent<ObjectReciever>().lockTime = 0.1f;
		return trigger;
	}

	static GameObject Creator(GameObject machine, Vector3 position, int tag)
	{
		GameObject creator = Child(machine, "ShapeCreator", position);
		creator.AddComponent<ShapeCreator>().Tag = tag;
		return creator;
	}

	/// <summary>
	/// A trigger box standing on the machine's base over one cell.
	/// </summary>
	static GameObject Trigger(GameObject machine, string name, Vector3 cell, Vector3 size)
	{
		GameObject trigger = Child(machine, name, new Vector3(cell.x, BaseHeight + size.y / 2, cell.z));
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return trigger;
	}

	/// <summary>
	/// Prefabs are built at the origin unrotated, so the world position given here is also the local one.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = position;
		return child;
	}
}
