/*
 * Pick box that forwards mouse enter and exit up to its MachineObject. It sets its own layer to 2
 * (Unity's Ignore Raycast) while the object is held or picked for editing, and to 0 once the
 * object is placed.
 */
using UnityEngine;

public class MachineObjectBox : MonoBehaviour
{

    public bool initialised;
    // Use this for initialization
	void Start ()
    {
        gameObject.layer = 2;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!initialised)
        {
            gameObject.layer =  2;
            initialised = true;
        }
	}

    void OnMouseEnter()
    {
        SendMessageUpwards("MouseEnteredBox",this);
    }

    void OnMouseExit()
    {
        SendMessageUpwards("MouseLeftBox",this);
    }

    public void ObjectPlaced()
    {
        gameObject.layer = 0;
    }


    public void LayerChanged(int layer)
    {
        gameObject.layer = layer;
    }

    public void ObjectSelectedForEditing()
    {
        gameObject.layer = 2;
    }
}
