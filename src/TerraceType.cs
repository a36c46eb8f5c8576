/*
 * Three platform kinds numbered from 0, so Security is the default.
 */
using UnityEngine;

public enum TerraceType{
	Security = 0,
	Obstacle = 1,
	Smashed = 2
}
