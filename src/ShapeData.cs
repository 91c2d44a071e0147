/*
 * Data fields for one shape to be created: type, color, tags, explosion settings and creation
 * delay.
 */
using UnityEngine;

public class ShapeData : ScriptableObject
{
    public ShapeCreator.ShapeTypes ShapeType;

    public Color Color;

    public int Tag;

    public int BlockTag = -1;

    public bool explode;

    public float explosionForce;

    public float secondsToCreation;
}
