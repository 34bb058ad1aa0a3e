/*
 * Tile kinds, where None is an alias with the same value as Null.
 */
using UnityEngine;

public enum TileType
{
	Null,
	Solid,
	Dong,
	pierce,
	God1,
	God10,
	Slow,
	Glod,
	Score,
	Ignore,
	DongRed,
	None = Null,
};
