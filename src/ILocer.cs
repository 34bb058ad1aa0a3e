/*
 * Interface for objects that expose a cell index and a 2D position.
 */
using UnityEngine;

public interface ILocer {
	int cellIndex { get; set; }
	Vector2 position { get; set; }
}
