using UnityEngine;

public class Lift : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BlockRevieved(Block block)
    {
        ShapeData shape = ScriptableObject.CreateInstance("ShapeData") as ShapeData;
        shape.ShapeType = block.ShapeType;
        shape.Color = block.MaterialColor;
        BroadcastMessage("CreateObject", shape);
        Destroy(shape);
        block.DestroyMe();
    }
}
