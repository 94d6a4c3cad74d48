/*
 * Marks a discard spot and whether a tile already occupies it.
 */
using UnityEngine;


public class DiscardPosition : MonoBehaviour
{
	public bool isOccupied = false;
}
