/*
 * Two enums with identical members: item kinds and ball add statuses.
 */
using UnityEngine;

public enum ItemType {
	None,
	Pierce,
	Ignore,
	God10,
	God20,
	God30,
}

public enum BallAddStatus {
	None,
	Pierce,
	Ignore,
	God10,
	God20,
	God30,
}
