/*
 * Holds the stock of one placeable machine type for the current level, where -1 marks unlimited
 * stock, and exposes it as display text, availability and save text. Initialize loads the count
 * from the level data and hides the item when the level has no entry for its type; the Add and
 * Remove methods later adjust the count and leave -1 untouched.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public MachineObjectFactory.MachineObjectType Item;
    public GUISkin skin;
    public string Description;
    public float Cost;
    public Vector2 Size;

    private bool isVisibleToUser = true;
   
    /// <summary>
    /// Gives "Type,count" only for positive stock; a trailing comma is appended and then cut off,
    /// so no separator remains at the end.
    /// </summary>
    public string SaveString
    {
        get
        {
            string saveString = "";
            if (numberInStock > 0)
            {
                saveString += Item.ToString() + "," + numberInStock.ToString() + ",";
                return saveString.Substring(0, saveString.Length - 1);
            }

            return "";
        }
    }



    int numberInStock;

    public void Initialize()
    {
        isVisibleToUser = true;

        // Reset first so that a level with no data for this item leaves it hidden with -1.
        numberInStock = -1;

        InventoryItemData invItemData = GameManager.Instance.CurrentLevel.LevelData.GetInventoryItemDataForLevel(Item);

        if (invItemData == null)
        {
            isVisibleToUser = false;
            return;
        }


        numberInStock = invItemData.numberInStock;
    }

    public int NumberInStock
    {
        get
        {  
            return numberInStock; 
        }
    }

    public string NumberInStockString
    {
        get 
        {
            if (numberInStock == -1)
            {
                return "--";
            }

            return numberInStock.ToString(); 
        }
    }

    bool DoesUserHaveEnoughCredits
    {
        get { return true;}
    }

    /// <summary>
    /// The credit check is always true, so only a stock of exactly 0 makes the item unavailable; -1
    /// counts as available.
    /// </summary>
    public bool IsAvalable
    {
        get 
        {
            if (numberInStock == 0 )
            {
                return false;
            }

            if (DoesUserHaveEnoughCredits == false)
            {
                return false;
            }

            return true;
        
        }

    
    }

    public bool ShowInInventory
    {
        get 
        {
            bool visible = true;

            if (isVisibleToUser == false)
            {
                visible = false;
            }


            return visible;
        }
    }

    /// <summary>
    /// Empty text with Description as tooltip, which the inventory panel shows in its tooltip
    /// label.
    /// </summary>
    public GUIContent Content
    {
        get 
        {
            return  new GUIContent("", Description);
        }
    }

    public void RemoveOneFromStock()
    {
        if (numberInStock != -1) // if its -1 then its endless
        {
            numberInStock--;
        }
    }

    public void AddOneToStock()
    {
        if (numberInStock != -1) // if its -1 then its endless
        {
            numberInStock++;
        }
    }

    /// <summary>
    /// Steps the count up unless it is exactly 50.
    /// </summary>
    public void AddOneToStockFromClick()
    {
        if (numberInStock != 50)
        {
            numberInStock++;
        }
    }

	// Use this for initialization
	void Start () {

	}

    public bool HasStock
    {
        get
        {
            if (numberInStock > 0 || numberInStock == -1)
            {
                return true;
            }

            return false;
        }
    }

	// Update is called once per frame
	void Update () {

	}

    public void ZeroStock()
    {
        numberInStock = 0;
    }
}
