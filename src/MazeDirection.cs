/*
 * Names the four compass directions in clockwise order, starting at North.
 */
using UnityEngine;
 
public enum MazeDirection {
    North, East, South, West
}
