/*
 * Holds a reference to a single block Transform for the credits animation.
 */
using UnityEngine;

class CreditsAnimation: MonoBehaviour
{
    public Transform theBlock;
}
