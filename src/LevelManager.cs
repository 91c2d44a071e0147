/*
 * Builds and fills a LevelData for a requested level. LoadLevelData creates and initialises a
 * fresh instance, then dispatches on the index to one of five builders that fill it in place. The
 * designer and freeplay builders set a fixed grid and stock in code. Community and puzzle levels
 * go through LoadLevelFromString, which parses a four-section text of grid rows, stock, placed
 * machines, and either required blocks or the BOSSATRON marker. Every caller of that parser sets
 * ThisLevelType after it returns, so the caller's type replaces the CommunityLevel the parser
 * writes. The class has no fields, so its results land on the LevelData passed in, apart from the
 * scene object spawned for BOSSATRON levels.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Deriving from ScriptableObject, and so from UnityEngine.Object, is what lets LoadLevelFromString
/// call the static Instantiate without qualifying it.
/// </summary>
public class LevelManager : ScriptableObject
{
    public LevelManager()
    {
    }
    
    #region Public Methods

    /// <summary>
    /// Returns a new LevelData filled for index. -4 opens the saved community string for editing,
    /// -3 loads it for play, -2 builds the designer sandbox and -1 builds freeplay. Any other
    /// value, including 0 and numbers below -4, is treated as a puzzle number. For example, index 7
    /// goes to CreatePuzzleLevel(7, ...), which parses level 7's string and then stamps LevelNumber
    /// 7 and type Puzzle.
    /// </summary>
    public LevelData LoadLevelData(int index)
    {
        // CreateInstance by type name returns a ScriptableObject. If that name does not produce a
        // LevelData, the as-cast gives null and the next line throws NullReferenceException.
        LevelData levelData = ScriptableObject.CreateInstance("LevelData") as LevelData;
        // Called once before dispatch, so each builder below receives an already initialised
        // instance and none of them calls Initialise itself.
        levelData.Initialise ();

        switch (index) 
        {
            case -4:
                EditCommunityLevel(levelData);
                break;
            case -3:
                LoadCommunityLevel(levelData);
                break;
            case -2:
                CreateLevelDesignerLevel(levelData);
                break;
            case -1:
                CreateFreeplayLevel(levelData);
                break;
            // The default covers every int not matched above. CreatePuzzleLevel has no default
            // case of its own, so a number without a layout, such as 0 or 52, comes back with no
            // layout loaded, only LevelNumber and the Puzzle type set.
            default:
                CreatePuzzleLevel(index, levelData);
                break;
        }

        return levelData;
    }

    /// <summary>
    /// Fills ld with the designer sandbox. It sets 14 rows of twelve '1' characters, the fourteen
    /// machine types below each with count -1, LevelNumber -2 and type LevelDesigner. Nothing is
    /// read from text here, so this path has no parse failure to handle.
    /// </summary>
    public void CreateLevelDesignerLevel(LevelData ld)
    {
        // Rows are added top to bottom, in the order LoadData will receive them.
        ArrayList initialArray = new ArrayList();
        
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
    
       
        // Stock is added before LoadData runs, the reverse of LoadLevelFromString's order.
        // CreateFreeplayLevel repeats these same fourteen calls in its own list, so a type added
        // to one list is not added to the other.
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.MediumDispensor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Dumper,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Conveyor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.TwoWaySplitter,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.RedSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.GreenSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.BlueSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Combiner,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Lift,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.TwoWayConveyor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Trampolene,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Cannon,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Wrapper,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Teleport,-1);
        // Only when the development flag is on does the designer stock include BossatronPathPiece,
        // the type that puzzle 51's machine section places. CreateFreeplayLevel never adds it.
        if(UserServices.Instance.DevelopmentVersion)
        {
            ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.BossatronPathPiece,-1);
        }
        // Recorded as -2, the same value LoadLevelData dispatches on to reach this builder.
        ld.LevelNumber = -2;
        ld.ThisLevelType = LevelData.LevelType.LevelDesigner;
        ld.LoadData (initialArray);
    }

    /// <summary>
    /// Parses GameManager.Instance.testsave with the same loader the puzzle levels use, then sets
    /// CommunityLevel after the call returns. The caller's assignment, not the parser's, decides
    /// the final type.
    /// </summary>
    public void LoadCommunityLevel(LevelData ld)
    {
        // testsave is read at call time, so whatever string GameManager holds at that moment is
        // what gets loaded. A null there throws NullReferenceException at the parser's first
        // Split.
        LoadLevelFromString (ld, GameManager.Instance.testsave);
        ld.ThisLevelType = LevelData.LevelType.CommunityLevel;
    }

    /// <summary>
    /// Reads the same testsave string as LoadCommunityLevel and differs only in the final type.
    /// Writing LevelDesigner after the parser returns replaces the CommunityLevel it set, so the
    /// loaded level opens in the designer. Swapping these two lines would leave the level tagged
    /// CommunityLevel.
    /// </summary>
    public void EditCommunityLevel(LevelData ld)
    {
        LoadLevelFromString (ld, GameManager.Instance.testsave);
        ld.ThisLevelType = LevelData.LevelType.LevelDesigner;
    }

    /// <summary>
    /// Parses a level string of at least four '|'-separated sections into ld. Section 0 holds grid
    /// rows, section 1 stock, section 2 placed machines, and section 3 either block requirements or
    /// the word BOSSATRON. Sections past the fourth are ignored. Fewer than four makes the indexing
    /// throw IndexOutOfRangeException. Nothing is caught, so a bad entry stops the load part way,
    /// with the earlier sections already applied to ld.
    /// </summary>
    public void LoadLevelFromString(LevelData ld, string input)
    {
        // Split keeps empty fields, so "a||b|c" still yields four parts, with an empty stock
        // section that the loop below skips.
        string[] parts = input.Split ('|');

        ArrayList initialArray = new ArrayList ();
        // Rows are passed on unchanged and in order. This method checks neither row count nor row
        // length before handing them to LoadData.
        string[] rows = parts [0].Split (';');
        foreach (string row in rows) 
        {
            initialArray.Add(row);
        }
        // The grid goes in before any stock, machine or block data is added.
        ld.LoadData (initialArray);

        string[] inventoryItems = parts [1].Split (';');
        foreach (string inventoryItem in inventoryItems) 
        {
            // The designer's level with every part locked has no stock, so the section is empty.
            if (inventoryItem == "")
            {
                continue;
            }
            // Each stock entry is Name,count. "Conveyor,17" becomes MachineObjectType.Conveyor
            // with count 17, and "MediumDispensor,-1" (puzzle 51) keeps the -1 that the sandbox
            // lists use. Enum.Parse is case-sensitive and throws ArgumentException on an unknown
            // name. A missing count throws IndexOutOfRangeException and a non-numeric one throws
            // FormatException. Fields after the count are ignored.
            string[] invParts = inventoryItem.Split(',');
            ld.AddInventoryItemData((MachineObjectFactory.MachineObjectType)Enum.Parse(typeof(MachineObjectFactory.MachineObjectType), invParts[0]),Convert.ToInt32(invParts[1]));
           
        }

        // Machine entries go to AddMachineItemString as raw text, for example "Dumper,0,5,9", so
        // their field layout is read there, not here. This loop has no empty-entry check, so an
        // empty section passes a single empty string on.
        string[] machineItems = parts [2].Split (';');
        foreach (string machineItem in machineItems) 
        {
            ld.AddMachineItemString(machineItem);
            

        }
        // The comparison is exact and case-sensitive. Only the literal BOSSATRON selects the boss
        // branch. Anything else, including an empty section, is parsed as block requirements.
        if (parts [3] != "BOSSATRON") 
        {
            // BossatronActive is set in both branches, so it always matches the last string parsed
            // into this instance.
            ld.BossatronActive = false;
            // Each ';'-separated entry is one requirement. An empty section yields one empty
            // entry, which the check below skips, leaving zero requirements.
            string[] blockParts = parts [3].Split (';');
            foreach (string blockPart in blockParts) 
            {
                // A designer's level tested before any block was chosen asks for none.
                if (blockPart == "")
                {
                    continue;
                }
                string[] key = blockPart.Split (',');
                // Each block entry is Shape,count,r,g,b,a. "MediumCube,5,1,0,0,1" asks for 5
                // MediumCube blocks in Color(1,0,0,1). "LargeCube,2,1,0.9215686,0.01568628,1"
                // (puzzle 29) gives Color(1, 0.9215686, 0.01568628, 1). Fewer than six fields
                // throws IndexOutOfRangeException, and fields past six are ignored.
                ShapeCreator.ShapeTypes shapeType =  (ShapeCreator.ShapeTypes)Enum.Parse (typeof(ShapeCreator.ShapeTypes), key [0]);
                int numberRequired = Convert.ToInt32 (key [1]);
                // InvariantCulture makes '.' the decimal separator on every device. Under a
                // comma-decimal locale, a plain float.Parse would not read "0.9215686" as
                // 0.9215686.
                float r = float.Parse (key [2], CultureInfo.InvariantCulture);
                float g = float.Parse (key [3], CultureInfo.InvariantCulture);
                float b = float.Parse (key [4], CultureInfo.InvariantCulture);
                float a = float.Parse (key [5], CultureInfo.InvariantCulture);
                // Unity's Color constructor takes r, g, b, a in the same order as the string's
                // fields, and the parsed values are passed through as they are.
                Color c = new Color (r, g, b, a);
                // Called once per entry in string order, so puzzle 13's six requirement entries
                // make six calls.
                ld.AddRequiredBlockData (shapeType, c, numberRequired);
            }
        } 
        else 
        {
            // Boss levels skip the block parser entirely, so a BOSSATRON level adds no required
            // blocks.
            ld.BossatronActive = true;
            // Instantiate on a Component clones the GameObject that component sits on and returns
            // the copy's matching component. That return value is discarded below, so nothing in
            // this class keeps a handle to the spawned object.
            Transform bossatron = GameObjects.Instance.Bossatron.transform;
            // A fixed world position that depends on neither the grid nor any field of ld.
            Vector3 bossatronPosition = new Vector3 (4.55f, 0.01f, -5.7f);
            // Spawned unrotated.
            // Instantiate is called on every BOSSATRON load, so loading such a level twice spawns
            // a second copy.
            Instantiate (bossatron, bossatronPosition, Quaternion.identity);
        }
        // Parsed levels are tagged CommunityLevel by default. LoadCommunityLevel,
        // EditCommunityLevel and CreatePuzzleLevel each overwrite this after the call, so changes
        // to a level's final type belong in those callers.
        ld.ThisLevelType = LevelData.LevelType.CommunityLevel;
    }

    /// <summary>
    /// Builds the same 14 rows of '1' and the same fourteen stock types at -1 as
    /// CreateLevelDesignerLevel, without the development-only BossatronPathPiece, then tags the
    /// level FreePlay. Unlike the designer path it writes no LevelNumber, so that field keeps
    /// whatever it held before this call.
    /// </summary>
    public void CreateFreeplayLevel(LevelData ld)
    {
        ArrayList initialArray = new ArrayList();
        
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        initialArray.Add("111111111111");
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.MediumDispensor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Dumper,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Conveyor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.TwoWaySplitter,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.RedSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.GreenSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.BlueSprayer,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Combiner,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Lift,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.TwoWayConveyor,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Trampolene,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Cannon,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Wrapper,-1);
        ld.AddInventoryItemData(MachineObjectFactory.MachineObjectType.Teleport,-1);
        ld.LoadData (initialArray);
        ld.ThisLevelType = LevelData.LevelType.FreePlay;
    }

    /// <summary>
    /// Fills ld from the built-in string for levelNumber, then records its tutorial step. Each
    /// string uses the format LoadLevelFromString parses. For example, level 1 has 14 grid rows, a
    /// stock of two Conveyor, two placed machines, and a requirement of 5 MediumCube blocks in
    /// Color(1,1,1,1).
    /// </summary>
    public void CreatePuzzleLevel(int levelNumber, LevelData ld)
    {
        switch (levelNumber) 
        {
            case 1:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000000000000;000011100000;000001000000;000001000000;000001000000;000000000000;000000000000;000000000000;000000000000|Conveyor,2|Dumper,0,5,9;MediumDispensor,180,5,6|MediumCube,5,1,1,1,1");
                // TutorialLevel is written after the load in every case. Only levels 1, 3, 5 and 9
                // set a nonzero value (1, 2, 4 and 3), and every other case writes 0 explicitly.
                ld.TutorialLevel=1;
                break;
            case 2:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000000000000;001110000000;001000000000;001111110000;000000010000;000111010000;000010010000;000011110000;000000000000|Conveyor,17|Dumper,0,4,6;MediumDispensor,180,4,10|MediumCube,5,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 3:
                // Here the dispenser comes from stock (MediumDispensor,1) rather than from the
                // machine section. The single requirement is 5 MediumCube in Color(1,0,0,1).
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000011100000;000001000000;000001110000;000001000000;000001111000;000000000000;000000000000;000000000000;000000000000|MediumDispensor,1;Conveyor,6;RedSprayer,1|Dumper,0,8,9|MediumCube,5,1,0,0,1");
                ld.TutorialLevel=2;
                break;
            case 4:
                // Two requirement entries, 5 in Color(0,0,1,1) and 5 in Color(1,0,0,1), produce
                // two AddRequiredBlockData calls in that order.
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000000000000;000111000000;000011100000;000110000000;000011100000;000111000000;000000000000;000000000000;000000000000|MediumDispensor,2;Conveyor,3;RedSprayer,1;BlueSprayer,1|Dumper,0,3,8|MediumCube,5,0,0,1,1;MediumCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 5:
                DebugHelper.Log("Here");
                // Two Dumper entries are placed here, which shows the machine section may hold
                // several entries of one type. Each entry goes to AddMachineItemString separately.
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000011100000;000001000000;000111110000;000101010000;001111111000;000000000000;000000000000;000000000000;000000000000|Conveyor,7;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,1|Dumper,0,2,9;Dumper,0,8,9;MediumDispensor,180,5,5|MediumCube,5,0,0,1,1;MediumCube,5,1,0,0,1");
                ld.TutorialLevel=4;
                break;
            case 6:
                LoadLevelFromString(ld,"000000000000;000000000000;000001000000;000001000000;000011100000;000010110000;000011110000;000010110000;000011100000;000001000000;000001000000;000000000000;000000000000;000000000000|Conveyor,11;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,1|Dumper,0,5,6;MediumDispensor,270,7,6|MediumCube,5,1,0,0,1;MediumCube,5,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 7:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000111100000;000101000000;001111001000;001001001000;001111111000;000000000000;000000000000;000000000000;000000000000|Conveyor,14;TwoWayConveyor,1|Dumper,0,8,7;RedSprayer,180,3,5;MediumDispensor,180,5,5|MediumCube,5,1,1,1,1;MediumCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 8:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000011100000;000001110000;000001010000;000001010000;000001110000;000001010000;000111110000;000000000000;000000000000|Conveyor,11;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,1|Dumper,0,3,11;MediumDispensor,180,5,5|MediumCube,3,1,0,0,1;MediumCube,3,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 9:
                // Requirements here use SmallCube, 2 each in Color(1,0,0,1) and Color(0,0,1,1),
                // while the splitter is placed rather than stocked.
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000011100000;000001000000;000001000000;000111010000;000001010000;000111110000;000111110000;000000000000;000000000000;000000000000;000000000000|MediumDispensor,1;Conveyor,9;RedSprayer,1;BlueSprayer,1|Dumper,0,5,9;TwoWaySplitter,0,5,8|SmallCube,2,1,0,0,1;SmallCube,2,0,0,1,1");
                ld.TutorialLevel=3;
                break;
            case 10:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000011100000;000001000000;000111111100;000001001100;000011111110;000010001100;000011111100;000000000000;000000000000;000000000000;000000000000|Conveyor,17;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,1|Dumper,0,10,7;MediumDispensor,180,5,3|MediumCube,5,0,0,1,1;SmallCube,5,0,0,1,1;SmallCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 11:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000001000000;000001000000;000111111000;000122221000;000112221000;000010021000;000010011000;000000000000;000000000000;000000000000|MediumDispensor,1;Conveyor,13;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,1|Dumper,0,3,8|MediumCube,5,1,0,0,1;SmallCube,10,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 13:
                // Listed before case 12. A switch matches by value, so the order has no effect on
                // which string loads.
                LoadLevelFromString(ld,"000000000000;000000000000;000111111000;000111101000;000111111000;000010001000;000011111000;001010100000;001010100000;001111100000;001000100000;001111110000;000001111100;000000000000|Conveyor,31;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;TwoWayConveyor,3|Dumper,0,4,11;GreenSprayer,270,9,12;MediumDispensor,180,5,3|MediumCube,3,0,1,0,1;SmallCube,3,0,1,0,1;MediumCube,3,1,0,0,1;SmallCube,3,1,0,0,1;MediumCube,3,0,0,1,1;SmallCube,3,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 12:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;001111100000;001111100000;001111100000;000111100000;000111100000;000001110000;000001111000;000000000000;000000000000|Conveyor,18;TwoWayConveyor,2|Dumper,0,8,11;MediumDispensor,180,4,6;GreenSprayer,180,5,8;BlueSprayer,0,4,9;RedSprayer,0,3,9|MediumCube,3,0,1,0,1;MediumCube,3,0,0,1,1;MediumCube,3,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 14:
                // The machine section may place types that are also held in stock, here Lift and
                // Conveyor.
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000001110000;000000100000;000444110000;000300200000;000332200000;000000000000;000000000000;000000000000;000000000000|Conveyor,6;Lift,3|Dumper,0,7,7;Lift,180,6,7;Conveyor,180,6,6;MediumDispensor,180,6,5|MediumCube,5,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 15:
                LoadLevelFromString(ld,"000000000000;000000000000;001110000000;011100000000;000102211100;000100020100;001111220100;001000020100;001111111100;000000020000;000000020000;000000000000;000000000000;000000000000|Conveyor,18;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Lift,1;TwoWayConveyor,1|Dumper,0,9,6;GreenSprayer,90,1,3;Conveyor,180,3,3;MediumDispensor,180,3,2|MediumCube,5,0,1,0,1;SmallCube,5,1,0,0,1;SmallCube,5,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 16:
                LoadLevelFromString(ld,"000000000000;000001000000;000011100000;000012100000;000013100000;000012100000;010012100100;011112111100;011011101100;001011101000;000001000000;000001000000;000000000000;000000000000|Conveyor,18;TwoWaySplitter,2;BlueSprayer,1;Lift,2|GreenSprayer,0,2,9;RedSprayer,0,8,9;Dumper,0,5,1;MediumDispensor,270,9,7;MediumDispensor,90,1,7|SmallCube,6,0,1,0,1;SmallCube,6,0,0,1,1;SmallCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 17:
                LoadLevelFromString(ld,"000000000000;000000000000;000033300000;000003000000;000003330000;000300330000;000300000000;000334455000;000000005000;000000000000;000000000000;000000000000;000000001000;000000000000|Conveyor,7;Lift,2;Cannon,2|Dumper,0,8,12;MediumDispensor,180,5,2|MediumCube,10,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 18:
                LoadLevelFromString(ld,"000000000000;000000000000;000000110000;001001111100;000022000100;000000111100;000000111100;000002201100;000000010000;000000011000;000000011100;000000000000;000000000000;000000000000|Conveyor,8;Cannon,3|BlueSprayer,90,5,7;RedSprayer,90,4,4;Dumper,0,2,3;TwoWaySplitter,270,9,5;MediumDispensor,0,8,10|SmallCube,5,0,0,1,1;SmallCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 19:
                LoadLevelFromString(ld,"000000000000;000000000000;000002220000;000002120000;111102120000;111102220000;111100002223;000001102433;002111102330;002211100000;000000000000;000001010000;000001110000;000000010000|Conveyor,16;Lift,3;Cannon,3|Dumper,0,1,5;Cannon,90,2,5;MediumDispensor,270,7,12;Cannon,90,5,8;Cannon,0,6,12|MediumCube,10,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 20:
                LoadLevelFromString(ld,"111111111111;112222222211;211111111211;211322321211;214111111211;211314332211;213214432111;212215442111;213213021111;213215332111;211213132111;222111111111;111111111111;111111111111|Conveyor,10;Lift,4|Dumper,0,2,7;Conveyor,0,4,5;Conveyor,0,4,6;Conveyor,0,4,7;Conveyor,0,4,8;Conveyor,0,4,9;Conveyor,0,4,10;MediumDispensor,0,4,11|MediumCube,1,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 21:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000000000;000011100000;000001000000;000001111100;000001111100;000001111100;000001000000;000011100000;000000000000;000000000000|MediumDispensor,2;Conveyor,5;Combiner,1;TwoWayConveyor,1|Dumper,0,9,8;BlueSprayer,90,6,9;RedSprayer,90,6,7;Conveyor,180,5,6;Conveyor,0,5,10|LargeCube,3,0,0,1,1;LargeCube,3,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 22:
                LoadLevelFromString(ld,"000000000000;000000000000;000002000000;000002000000;000110010000;000111110000;000111000000;001001001000;001111111000;001000001000;000000000000;000000000000;000000000000;000000000000|Conveyor,6;Combiner,1;TwoWayConveyor,1;Cannon,1|GreenSprayer,90,3,6;RedSprayer,180,5,2;Dumper,0,7,4;MediumDispensor,270,8,8;MediumDispensor,90,2,8|LargeCube,2,1,0,0,1;LargeCube,2,0,1,0,1");
                ld.TutorialLevel=0;
                break;
            case 23:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000001000;000000011100;000011111100;000001111100;000001111000;000111111000;000101001110;000111111000;000000101000;000000111000|Conveyor,15;TwoWaySplitter,1;RedSprayer,1;GreenSprayer,1;Combiner,1;TwoWayConveyor,1;Cannon,3|Dumper,0,7,5;MediumDispensor,270,9,6|MediumCube,5,1,0,0,1;MediumCube,5,0,1,0,1;LargeCube,2,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 24:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000111110000;000101010000;000111110000;000110010000;000100010000;000111110000;000011100000;000011100000;000000000000;000000000000;000000000000|Conveyor,11;Combiner,1;TwoWayConveyor,1;Cannon,1|BlueSprayer,180,7,3;RedSprayer,180,3,3;Dumper,0,4,6;MediumDispensor,180,5,3|LargeCube,2,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 25:
                LoadLevelFromString(ld,"000000000000;000000010000;000000000000;000000200000;000000210000;000111111000;000111111000;000111111000;000111111000;000111111000;000111111000;000111111000;000000000000;000000000000|Conveyor,6;RedSprayer,1;GreenSprayer,1;BlueSprayer,1;TwoWayConveyor,1;Cannon,3|Dumper,0,7,1;TwoWaySplitter,180,6,6;MediumDispensor,90,3,8|SmallCube,5,0,1,0,1;SmallCube,5,0,0,1,1;SmallCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 26:
                LoadLevelFromString(ld,"000000000000;000000000000;000000111000;000000101000;001113100000;000001142400;112111122400;111201444400;000201000000;000201000000;000011100000;000001100000;000000000000;000000000000|RedSprayer,1;Lift,10;Cannon,2|Conveyor,270,2,6;Dumper,0,1,6;MediumDispensor,0,5,10;Lift,0,5,6|MediumCube,10,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 27:
                LoadLevelFromString(ld,"001111111100;002111111100;002211111100;002111111100;002221111100;001111110000;001111110000;001111110000;001111110000;001111110000;000000000000;000000000000;000000000000;000000000000|Conveyor,23;TwoWaySplitter,2;RedSprayer,1;GreenSprayer,1;BlueSprayer,1;Combiner,1;Lift,1|Dumper,0,9,2;MediumDispensor,180,5,6|SmallCube,20,0,0,1,1;MediumCube,3,0,1,0,1;MediumCube,3,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 28:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;003343300000;003000300000;003444300000;004440300000;003330300000;003030300000;002333200000;002222200000;000000000000;000000000000;000000000000|Conveyor,14;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Lift,2|Dumper,0,4,3;MediumDispensor,180,4,5|SmallCube,10,1,0,0,1;SmallCube,10,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 29:
                LoadLevelFromString(ld,"000000000000;000000000000;000011100000;000001000000;000111222000;000101020000;000111120000;000111133000;000111113000;000111110000;000000000000;000000033000;000004033000;000000000000|Conveyor,13;TwoWaySplitter,1;RedSprayer,1;GreenSprayer,1;Combiner,1;Lift,1;Cannon,3|Dumper,0,5,12;MediumDispensor,180,5,2|LargeCube,2,1,0.9215686,0.01568628,1");
                ld.TutorialLevel=0;
                break;
            case 30:
                LoadLevelFromString(ld,"110000000000;100000000000;001000111000;001100011000;000111111000;000010000000;110001000110;001002000110;001113000230;001333000110;002254000110;002200000220;000000000110;000000100000|Conveyor,10;Lift,2;Cannon,2|MediumDispensor,270,8,3;Dumper,0,5,6|MediumCube,2,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 31:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000002200000;007662200000;007706000040;000756004440;000055244040;077000222000;000540200000;000032200000;000000000000;000000000000|Conveyor,8;RedSprayer,1;BlueSprayer,1;Combiner,1;Lift,1;TwoWayConveyor,1;Cannon,4|Dumper,0,8,9;MediumDispensor,270,10,7|LargeCube,3,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 32:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;000000001000;000000001000;000000001005;000333221555;000030441505;003333401000;000100001000;000111111000;000100000000;000000000000|MediumDispensor,1;Conveyor,16;RedSprayer,1;Combiner,1;Lift,2;Cannon,1|Dumper,0,8,4;MediumDispensor,270,11,7|MediumCube,5,1,1,1,1;LargeCube,1,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 33:
                LoadLevelFromString(ld,"000001100111;000011111111;000031311111;000021200010;000021200011;000021211111;001121211100;111122200100;111111111100;000011000000;000011101000;000001101100;000001000000;000011100000|Conveyor,15;RedSprayer,1;BlueSprayer,1;Combiner,1;Cannon,3|Conveyor,90,10,4;Dumper,0,11,4;Conveyor,0,5,5;Conveyor,0,5,6;TwoWaySplitter,180,5,8;Conveyor,0,5,12;Conveyor,0,5,11;Conveyor,0,5,10;MediumDispensor,0,5,13|LargeCube,3,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 34:
                // Entry order within a section is free: this stock lists Cannon first, and each
                // entry is parsed independently of its position.
                LoadLevelFromString(ld,"000000000000;000000000000;000011110000;000010310000;000010330000;001112330000;001011110000;000011110000;000011100000;001333100000;001111111000;000020000000;000020000000;000000000000|Cannon,3;Conveyor,13;Wrapper,1;GreenSprayer,1;BlueSprayer,1;Combiner,1;Lift,2;TwoWayConveyor,2|RedSprayer,180,6,3;MediumDispensor,180,4,9;Dumper,0,7,3|MediumCube,3,0,1,0,1;MediumCube,3,1,0,0,1;LargeCubeWrapped,1,0,0,1,1;LargeCubeWrapped,1,0,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 35:
                // Two MediumCube requirements with different colours, 9 in Color(1,1,1,1) and 8 in
                // Color(1,0,0,1), are kept as separate entries.
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000003010000;000023220000;000023211000;000043201000;000030002000;000033022000;000000300000;000000300000;000000000000;000000000000;000000000000|MediumDispensor,1;Cannon,3;Teleport,1;TwoWayConveyor,1|Dumper,0,7,3;RedSprayer,0,6,10|MediumCube,9,1,1,1,1;MediumCube,8,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 36:
                // Wrapped names such as MediumCubeWrapped are read by exact name through
                // Enum.Parse, so they must match a ShapeCreator.ShapeTypes member exactly.
                LoadLevelFromString(ld,"000000000000;080501101000;080501103000;080000100060;000000100030;000000101000;000000303000;032000303000;000000300000;000000344400;000000300444;056000000001;000003330001;000003930000|MediumDispensor,1;Conveyor,3;Cannon,1;Wrapper,3;RedSprayer,1|Dumper,0,11,11|MediumCubeWrapped,10,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 37:
                LoadLevelFromString(ld,"000000020000;000011010000;000010010000;000010111110;000010777110;000000777000;000000000000;000000000040;000000030044;000000030044;000005530444;000000034444;000000004440;000000004440|MediumDispensor,1;Cannon,3;Conveyor,5;Wrapper,1;TwoWaySplitter,1;RedSprayer,1;Combiner,1;Lift,1|Dumper,0,7,0;BlueSprayer,180,10,7;MediumDispensor,0,9,13|SmallCube,10,0,0,1,1;SmallCube,10,1,0,0,1;LargeCube,1,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 38:
                LoadLevelFromString(ld,"000000000000;000000000000;000100000000;000323132320;000211111130;000311111120;000211113230;000323231123;003211113112;002111112113;003232113112;000003232113;000000003232;000000000000|Cannon,1;Teleport,5|Dumper,0,6,3;Conveyor,0,6,4;Conveyor,0,6,5;Conveyor,0,6,9;Conveyor,0,6,10;Conveyor,0,9,11;Conveyor,270,10,11;Conveyor,180,9,4;Conveyor,90,8,4;Conveyor,90,4,4;Conveyor,0,4,5;MediumDispensor,0,4,9|MediumCube,5,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 39:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000000000000;001102221000;001000022000;001111022000;111111122000;111111111000;100025000000;000025000000;000000000000;000000000000;000000000000|Cannon,4;Conveyor,1;Wrapper,1;Teleport,1;TwoWaySplitter,1;RedSprayer,1;GreenSprayer,1;Lift,1;TwoWayConveyor,1|Conveyor,270,6,4;Dumper,0,5,4;MediumDispensor,90,0,8|SmallCube,5,1,1,1,1;SmallCubeWrapped,5,0,1,0,1;MediumCube,5,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 40:
                LoadLevelFromString(ld,"000000000000;000000006000;000000006450;000000006150;000003333150;000303313450;000300012000;000000110000;011100110000;011100000000;111100000000;001000000000;001000000000;000000000000|Conveyor,10;Cannon,2;Wrapper,1;Teleport,1;RedSprayer,1;Combiner,1;Lift,1;TwoWayConveyor,1|MediumDispensor,90,8,2;Dumper,0,0,10|LargeCube,3,1,0,0,1;MediumCubeWrapped,3,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 41:
                LoadLevelFromString(ld,"000000000000;000100000000;000111100000;000100100000;000100000000;000201101100;000221101100;000202201100;000122201100;000100201100;000010101100;000010101110;001110100000;001111100000|Conveyor,7;TwoWaySplitter,1;RedSprayer,1;GreenSprayer,1;BlueSprayer,1;Combiner,1;Lift,2;TwoWayConveyor,1;Cannon,2;Wrapper,2;Teleport,1|Conveyor,180,6,9;Conveyor,180,6,8;Conveyor,180,6,7;MediumDispensor,0,9,11;Dumper,0,2,13|SmallCubeWrapped,10,0,1,0,1;SmallCubeWrapped,10,1,0,0,1;LargeCubeWrapped,1,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 42:
                LoadLevelFromString(ld,"000000000000;000000000000;000000000000;000055000000;000005333300;000012203100;000012603300;000031600000;000030002200;000000333300;000000300000;000003330000;000000000000;000000000000|Conveyor,6;Cannon,2;Wrapper,2;RedSprayer,1;BlueSprayer,1;Lift,1;TwoWayConveyor,1|Dumper,0,9,5;Conveyor,180,9,4;Conveyor,0,9,6;Conveyor,0,6,10;MediumDispensor,0,6,11|MediumCubeWrapped,5,1,0,0,1;MediumCubeWrapped,5,0,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 43:
                // Thirteen placed machines mean thirteen AddMachineItemString calls, made in the
                // order written.
                LoadLevelFromString(ld,"000000000000;011111111100;001101101100;001101101100;001101101100;001101101100;001101101100;001111101100;001111101100;001101101100;002222222200;002222222200;000000000000;000000000000|Cannon,3;Conveyor,7;Wrapper,1;Teleport,1;RedSprayer,1;GreenSprayer,1;Lift,2|TwoWayConveyor,90,8,11;TwoWayConveyor,90,8,10;Teleport,90,2,10;Teleport,90,5,10;Dumper,0,9,11;Dumper,0,6,11;Dumper,0,3,11;Conveyor,180,9,10;Conveyor,180,6,10;Conveyor,180,3,10;MediumDispensor,180,8,1;MediumDispensor,180,5,1;MediumDispensor,180,2,1|MediumCube,8,1,0,0,1;MediumCube,8,0,1,0,1;MediumCubeWrapped,8,1,1,1,1");
                ld.TutorialLevel=0;
                break;
            case 44:
                LoadLevelFromString(ld,"000000000000;000000000000;010000001000;011111011330;010101005500;000011000000;001211005500;001100000000;001120000000;001122000000;001122000000;001111000000;000000000000;000000000000|Cannon,5;Conveyor,5;Wrapper,1;Teleport,1;RedSprayer,1;GreenSprayer,1;Lift,1;TwoWayConveyor,2|Conveyor,0,2,11;Conveyor,270,3,11;Conveyor,270,4,11;Dumper,0,4,5;MediumDispensor,90,1,3|MediumCube,5,1,1,1,1;MediumCubeWrapped,5,1,0,0,1;MediumCube,5,0,1,0,1");
                ld.TutorialLevel=0;
                break;
            case 45:
                LoadLevelFromString(ld,"000000000000;000011111111;000011111122;000000110122;000001100000;011101110000;011000000100;000000000000;000000000000;010000000000;011101100000;011101100000;000001100000;000000000000|Cannon,3;Wrapper,1;Teleport,1;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Combiner,1;Lift,1|MediumDispensor,270,6,11;Dumper,0,9,6;Dumper,0,8,1|MediumCube,2,0,0,1,1;MediumCube,2,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 46:
                // The stock here also includes Dumper, which other levels only place. The parser
                // treats every stock name the same way, whatever the type.
                LoadLevelFromString(ld,"000000023330;000000021222;000000022210;222222221110;020000000000;021111122330;022221223330;011121222230;011111002220;011111002220;000011000220;000011000000;000000000000;000000000000|MediumDispensor,1;Conveyor,14;Dumper,1;TwoWaySplitter,1;RedSprayer,1;GreenSprayer,1;BlueSprayer,1;Combiner,1;Lift,1;TwoWayConveyor,2;Cannon,4;Wrapper,1;Teleport,2|Conveyor,180,5,9;Conveyor,270,3,3;Conveyor,90,3,6;Conveyor,270,4,5;Conveyor,270,5,5;Conveyor,270,6,5;Conveyor,270,5,3;Conveyor,180,7,2;Conveyor,180,9,1;Conveyor,180,10,9;Conveyor,90,9,8;Conveyor,90,7,7;Conveyor,270,10,5;Conveyor,0,10,6;Conveyor,0,10,7|LargeCubeWrapped,2,1,0,1,1;MediumCube,2,0,1,0,1;MediumCube,2,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 47:
                LoadLevelFromString(ld,"000000000000;000000000000;000033300000;000443332000;000443302000;000313300000;000333333000;000001003000;001111112000;000102222200;000122222210;000110001110;000000000000;000000000000|Conveyor,8;Cannon,2;Wrapper,2;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Combiner,2;Lift,2;TwoWayConveyor,2|Dumper,0,8,11;Conveyor,270,9,11;Conveyor,270,10,11;Conveyor,180,10,10;Conveyor,180,5,4;Conveyor,180,5,3;MediumDispensor,180,5,2|SmallCube,10,1,0,0,1;SmallCube,10,0,0,1,1;LargeCubeWrapped,1,1,0,1,1;MediumCube,1,1,0,1,1");
                ld.TutorialLevel=0;
                break;
            case 48:
                LoadLevelFromString(ld,"000000000000;000000000000;000000010000;000000110000;000000111000;000000111000;000000010000;000111110110;000010111110;000011111110;000000000000;000000000000;000000000000;000000000000|Conveyor,6;Cannon,1;Teleport,1;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Combiner,1;TwoWayConveyor,1|MediumDispensor,90,6,4;Dumper,0,10,8|SmallCube,5,1,0,0,1;SmallCube,5,0,0,1,1;LargeCube,1,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 49:
                LoadLevelFromString(ld,"000000000000;000000000000;000000010000;000000110000;000000111000;000000111000;000000010000;000111110110;000010111110;000011111110;000000000000;000000000000;000000000000;000000000000|Conveyor,6;Cannon,1;Teleport,1;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Combiner,1;TwoWayConveyor,1|MediumDispensor,90,6,4;Dumper,0,10,8|SmallCube,5,1,0,0,1;SmallCube,5,0,0,1,1;LargeCube,1,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 50:
                LoadLevelFromString(ld,"000000000000;000000000000;000000010000;000000110000;000000111000;000000111000;000000010000;000111110110;000010111110;000011111110;000000000000;000000000000;000000000000;000000000000|Conveyor,6;Cannon,1;Teleport,1;TwoWaySplitter,1;RedSprayer,1;BlueSprayer,1;Combiner,1;TwoWayConveyor,1|MediumDispensor,90,6,4;Dumper,0,10,8|SmallCube,5,1,0,0,1;SmallCube,5,0,0,1,1;LargeCube,1,1,0,0,1");
                ld.TutorialLevel=0;
                break;
            case 51:
                // The only layout here whose last section is BOSSATRON. It takes the boss branch,
                // so no block requirements are added, BossatronActive becomes true, and a clone is
                // spawned each time this level loads. Its grid matches the all-'1' sandbox rows,
                // and its stock uses the -1 counts of the designer and freeplay lists.
                LoadLevelFromString (ld, "111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111|MediumDispensor,-1;Cannon,-1;Conveyor,-1;Wrapper,-1;Teleport,-1|BossatronPathPiece,0,4,4;BossatronPathPiece,0,4,5;BossatronPathPiece,0,5,5;BossatronPathPiece,0,5,4;BossatronPathPiece,0,7,4;BossatronPathPiece,0,6,4;BossatronPathPiece,0,6,5;BossatronPathPiece,0,7,5;BossatronPathPiece,0,7,6;BossatronPathPiece,0,6,6;BossatronPathPiece,0,6,7;BossatronPathPiece,0,7,7;BossatronPathPiece,0,7,8;BossatronPathPiece,0,6,8;BossatronPathPiece,0,6,9;BossatronPathPiece,0,7,9;BossatronPathPiece,0,7,10;BossatronPathPiece,0,6,10;BossatronPathPiece,0,6,11;BossatronPathPiece,0,7,11;BossatronPathPiece,0,3,1;BossatronPathPiece,0,2,1;BossatronPathPiece,0,2,0;BossatronPathPiece,0,3,0;BossatronPathPiece,0,4,0;BossatronPathPiece,0,4,1;BossatronPathPiece,0,5,1;BossatronPathPiece,0,5,0;BossatronPathPiece,0,6,0;BossatronPathPiece,0,6,1;BossatronPathPiece,0,7,1;BossatronPathPiece,0,7,0;BossatronPathPiece,0,8,0;BossatronPathPiece,0,8,1;BossatronPathPiece,0,9,1;BossatronPathPiece,0,9,0;BossatronPathPiece,0,11,9;BossatronPathPiece,0,11,8;BossatronPathPiece,0,11,7;BossatronPathPiece,0,11,6;BossatronPathPiece,0,11,5;BossatronPathPiece,0,11,4;BossatronPathPiece,0,11,3;BossatronPathPiece,0,11,2;BossatronPathPiece,0,11,1;BossatronPathPiece,0,11,0;BossatronPathPiece,0,10,0;BossatronPathPiece,0,10,1;BossatronPathPiece,0,10,2;BossatronPathPiece,0,10,3;BossatronPathPiece,0,10,4;BossatronPathPiece,0,10,5;BossatronPathPiece,0,10,6;BossatronPathPiece,0,10,7;BossatronPathPiece,0,10,8;BossatronPathPiece,0,10,9;BossatronPathPiece,0,10,10;BossatronPathPiece,0,10,11;BossatronPathPiece,0,11,10;BossatronPathPiece,0,11,11;BossatronPathPiece,0,11,13;BossatronPathPiece,0,11,12;BossatronPathPiece,0,10,13;BossatronPathPiece,0,10,12;BossatronPathPiece,0,7,12;BossatronPathPiece,0,7,13;BossatronPathPiece,0,6,13;BossatronPathPiece,0,6,12;BossatronPathPiece,0,5,12;BossatronPathPiece,0,5,13;BossatronPathPiece,0,4,13;BossatronPathPiece,0,4,12;BossatronPathPiece,0,2,12;BossatronPathPiece,0,3,12;BossatronPathPiece,0,3,13;BossatronPathPiece,0,2,13;BossatronPathPiece,0,1,13;BossatronPathPiece,0,0,13;BossatronPathPiece,0,0,12;BossatronPathPiece,0,1,12;BossatronPathPiece,0,1,11;BossatronPathPiece,0,0,11;BossatronPathPiece,0,1,10;BossatronPathPiece,0,0,10;BossatronPathPiece,0,0,9;BossatronPathPiece,0,1,9;BossatronPathPiece,0,1,8;BossatronPathPiece,0,0,8;BossatronPathPiece,0,0,7;BossatronPathPiece,0,1,7;BossatronPathPiece,0,1,6;BossatronPathPiece,0,0,6;BossatronPathPiece,0,0,5;BossatronPathPiece,0,1,5;BossatronPathPiece,0,1,4;BossatronPathPiece,0,0,4;BossatronPathPiece,0,0,3;BossatronPathPiece,0,1,3;BossatronPathPiece,0,1,2;BossatronPathPiece,0,0,2;BossatronPathPiece,0,0,1;BossatronPathPiece,0,1,1;BossatronPathPiece,0,1,0;BossatronPathPiece,0,0,0|BOSSATRON");
                ld.TutorialLevel=0;
                break;
        }
        // Written after the switch, so every puzzle number, including one without a case, ends
        // with LevelNumber equal to levelNumber. The type line below replaces the CommunityLevel
        // set by LoadLevelFromString. Moving it above the switch would leave CommunityLevel in
        // place for every built-in level.
        ld.LevelNumber = levelNumber;
        ld.ThisLevelType = LevelData.LevelType.Puzzle;
    }

    #endregion
}
