/*
 * Holds one level requirement: a shape type, a color and how many matching blocks are needed, plus
 * a running count of matches found. Editing steps through shape types and colors with the
 * increment and decrement methods and through counts with the NumberRequired wrap rule, and
 * SaveString flattens the requirement into comma-separated text. During play BlockRecieved counts
 * matching blocks, HaveEnoughBlocksBeenCreated and NumberToFind report progress from that count,
 * and Reset zeroes it for a new attempt. Description and the color strings turn this state into
 * display text.
 */
using System;
using UnityEngine;

public class RequiredBlockObject : ScriptableObject
{
    private ShapeCreator.ShapeTypes shapeType;
    private Color col;
    private int numberRequired;
    private int numberFound;

    public RequiredBlockObject()
    {
    }

    /// <summary>
    /// Sets the fields directly, bypassing the NumberRequired range rule, and clears the found
    /// count.
    /// </summary>
    public void Initialise(ShapeCreator.ShapeTypes ShapeType, Color Col, int NumberRequired)
    {
        this.shapeType = ShapeType;
        this.col = Col;
        this.numberRequired = NumberRequired;
        this.numberFound = 0;
    }

    public int NumberRequired
    {
        get
        {
            return this.numberRequired;
        }
        // Wraps instead of clamping: 0 becomes 50 and 51 becomes 1, so stepping below 1 or above
        // 50 cycles through 1 to 50. Values far outside, such as -7, also land on 50.
        set
        {
            this.numberRequired = value;
            if (this.numberRequired < 1)
            {
                this.numberRequired = 50;
            }
            if (this.numberRequired > 50)
            {
                this.numberRequired = 1;
            }
        }
    }

    public void IncrementBlockType()
    {
        int options = 0;
        int typeIndex = 0;
        // Finds the position of the current shape type in the enum's value list; if no value
        // matches, the position stays 0.
        foreach (ShapeCreator.ShapeTypes candidate in Enum.GetValues(typeof(ShapeCreator.ShapeTypes)))
        {
            if (this.shapeType == candidate)
            {
                typeIndex = options;
            }
            options++;
        }
        typeIndex++;
        if (typeIndex >= Enum.GetValues(typeof(ShapeCreator.ShapeTypes)).Length)
        {
            typeIndex = 0;
        }
        // The next position wraps to 0 past the last type, and the position is converted back by
        // treating it as the enum's underlying value.
        this.shapeType = (ShapeCreator.ShapeTypes)Enum.ToObject(typeof(ShapeCreator.ShapeTypes), typeIndex);
    }

    public void DecrementBlockType()
    {
        int options = 0;
        int typeIndex = 0;
        foreach (ShapeCreator.ShapeTypes candidate in Enum.GetValues(typeof(ShapeCreator.ShapeTypes)))
        {
            if (this.shapeType == candidate)
            {
                typeIndex = options;
            }
            options++;
        }
        typeIndex--;
        // Stepping back from the first position wraps to the last.
        if (typeIndex < 0)
        {
            typeIndex = Enum.GetValues(typeof(ShapeCreator.ShapeTypes)).Length - 1;
        }
        this.shapeType = (ShapeCreator.ShapeTypes)Enum.ToObject(typeof(ShapeCreator.ShapeTypes), typeIndex);
    }

    public string BlockTypeAsLongString
    {
        get
        {
            return ShapeCreator.LongStringForShapeType(this.shapeType);
        }
    }

    public string BlockTypeAsString
    {
        get
        {
            return ShapeCreator.StringForShapeType(this.shapeType);
        }
    }

    public string SaveString
    {
        get
        {
            string result = "";
            // Produces name,required,r,g,b,a; e.g. 5 required in red gives the shape name followed
            // by ,5,1,0,0,1.
            result = string.Concat(new string[]
            {
                Enum.GetName(typeof(ShapeCreator.ShapeTypes), this.shapeType),
                ",",
                this.numberRequired.ToString(),
                ",",
                this.col.r.ToString(),
                ",",
                this.col.g.ToString(),
                ",",
                this.col.b.ToString(),
                ",",
                this.col.a.ToString()
            });
            return result;
        }
    }

    public string Description
    {
        get
        {
            string result;
            string pluralSuffix = "";
            string foundPrefix = "";
            if (this.numberRequired > 1)
            {
                pluralSuffix = "s";
            }
            // The found count is shown only in normal pause mode, giving e.g. 2/3 plus the shape
            // name and an s; other modes show just 3 and the name.
            if (PauseScreen.Instance.CurrentMode == PauseScreen.PauseMode.Normal)
            {
                foundPrefix = this.numberFound.ToString() + "/";
            }
            result = string.Concat(new string[]
            {
                foundPrefix,
                this.numberRequired.ToString(),
                " ",
                ShapeCreator.StringForShapeType(this.shapeType),
                pluralSuffix
            });
            // The color name is appended only once the user data has colors revealed.
            if (GameManager.Instance.UserData.ColorsRevealed)
            {
                result = result + " (" + this.ColorAsString + ")";
            }
            return result;
        }
    }

    /// <summary>
    /// Cycles red, blue, green, white, cyan, yellow, magenta. Each step returns true except the
    /// wrap from magenta to red, which changes the color but returns false; any other color is left
    /// unchanged and also returns false.
    /// </summary>
    public bool IncrementColor()
    {
        if (this.col == Color.red)
        {
            this.col = Color.blue;
            return true;
        }
        if (this.col == Color.blue)
        {
            this.col = Color.green;
            return true;
        }
        if (this.col == Color.green)
        {
            this.col = Color.white;
            return true;
        }
        if (this.col == Color.white)
        {
            this.col = Color.cyan;
            return true;
        }
        if (this.col == Color.cyan)
        {
            this.col = Color.yellow;
            return true;
        }
        if (this.col == Color.yellow)
        {
            this.col = Color.magenta;
            return true;
        }
        if (this.col == Color.magenta)
        {
            this.col = Color.red;
        }
        return false;
    }

    /// <summary>
    /// Walks the IncrementColor cycle backwards; here the wrap from red to magenta returns true,
    /// and only a color outside the seven returns false.
    /// </summary>
    public bool DecrementColor()
    {
        if (this.col == Color.cyan)
        {
            this.col = Color.white;
            return true;
        }
        if (this.col == Color.yellow)
        {
            this.col = Color.cyan;
            return true;
        }
        if (this.col == Color.magenta)
        {
            this.col = Color.yellow;
            return true;
        }
        if (this.col == Color.red)
        {
            this.col = Color.magenta;
            return true;
        }
        if (this.col == Color.blue)
        {
            this.col = Color.red;
            return true;
        }
        if (this.col == Color.green)
        {
            this.col = Color.blue;
            return true;
        }
        if (this.col == Color.white)
        {
            this.col = Color.green;
            return true;
        }
        return false;
    }

    public string ColorAsShortString
    {
        get
        {
            // Any color outside the seven named ones falls back to Unity's Color.ToString text.
            string result = this.col.ToString();
            if (this.col == Color.red)
            {
                result = "Red";
            }
            if (this.col == Color.blue)
            {
                result = "Blue";
            }
            if (this.col == Color.green)
            {
                result = "Green";
            }
            if (this.col == Color.white)
            {
                result = "White";
            }
            if (this.col == Color.yellow)
            {
                result = "Yellow";
            }
            if (this.col == Color.cyan)
            {
                result = "Cyan";
            }
            if (this.col == Color.magenta)
            {
                result = "Magenta";
            }
            return result;
        }
    }

    public string ColorAsString
    {
        get
        {
            string result = this.col.ToString();
            if (this.col == Color.red)
            {
                result = "Red";
            }
            if (this.col == Color.blue)
            {
                result = "Blue";
            }
            if (this.col == Color.green)
            {
                result = "Green";
            }
            if (this.col == Color.white)
            {
                result = "White";
            }
            if (this.col == Color.yellow)
            {
                result = "Yellow";
            }
            if (this.col == Color.cyan)
            {
                result = "Cyan";
            }
            if (this.col == Color.magenta)
            {
                result = "Magenta";
            }
            // Same names as ColorAsShortString, plus a wrapped suffix for the three wrapped cube
            // types.
            if (this.shapeType == ShapeCreator.ShapeTypes.LargeCubeWrapped || this.shapeType == ShapeCreator.ShapeTypes.MediumCubeWrapped || this.shapeType == ShapeCreator.ShapeTypes.SmallCubeWrapped)
            {
                result += " (wrapped)";
            }
            return result;
        }
    }

    public bool BlockRecieved(Block block)
    {
        Debug.Log("Here");
        bool result = false;
        // Both shape and exact color must match; the count keeps rising past NumberRequired if
        // more matching blocks arrive.
        if (block.ShapeType == this.shapeType && block.MaterialColor == this.col)
        {
            result = true;
            this.numberFound++;
        }
        return result;
    }

    public bool HaveEnoughBlocksBeenCreated
    {
        get
        {
            bool result = true;
            if (this.numberFound < this.numberRequired)
            {
                result = false;
            }
            return result;
        }
    }

    public void Reset()
    {
        this.numberFound = 0;
    }

    public Color Color
    {
        get
        {
            return this.col;
        }
    }

    public ShapeCreator.ShapeTypes ShapeStype
    {
        get
        {
            return this.shapeType;
        }
    }

    public int NumberToFind
    {
        get
        {
            // Reads through the NumberRequired getter; e.g. 5 required and 2 found gives 3.
            return this.NumberRequired - this.numberFound;
        }
    }
}
