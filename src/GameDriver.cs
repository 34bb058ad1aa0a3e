/*
 * Adds a GameEngine component to its own GameObject on load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameDriver : MonoBehaviour {
    public GameDriver() {
    }

    /// <summary>
    /// Unity calls Awake once per instance, before Start.
    /// </summary>
    private void Awake() {
        gameObject.AddComponent<GameEngine>();
    }
}
