/*
 * Enum of eight directions: four axis directions and four diagonals.
 */
using UnityEngine;

public enum bl_Guidance {Up, Down, Left, Right, LeftUp, RightUp, LeftDown, RightDown}
