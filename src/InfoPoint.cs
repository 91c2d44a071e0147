/*
 * Holds an integer index set for each instance.
 */
using UnityEngine;

public class InfoPoint : MonoBehaviour
{
	public int index;
}
