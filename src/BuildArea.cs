/*
 * One building slot of the camp (03_CampScene). The slot's index is its order under BuildRoot; the
 * camp's building model for the slot is placed under this object, and the slot's name label in the
 * garrison UI follows trUINamePoint.
 */
using UnityEngine;

public class BuildArea : MonoBehaviour
{
    public Transform trUINamePoint;
}
