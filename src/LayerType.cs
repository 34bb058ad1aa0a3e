/*
 * Caches the index of each named Unity layer, so other code compares plain ints instead of looking
 * names up. init must run before the fields are read; until then every field holds 0.
 */
using UnityEngine;

//Unity中的Layer层,在这时对层的处理
public static class LayerType
{
	public static int LAYER_DEFAULT;
    public static int LAYER_TRANSPARENTFX;
    public static int LAYER_IGNORERAYCAST;
    public static int LAYER_WATER;
    public static int LAYER_UNITYUI;
	public static int LAYER_FLOOR;
	public static int LAYER_WALL;
	public static int LAYER_TILE;
	public static int LAYER_BALL;
	public static int LAYER_NGUI;
    public static int LAYER_TOUCH;

    /// <summary>
    /// Read from LAYER_BALL each time, so it holds once init has run.
    /// </summary>
    public static int LAYER_COUNT { get { return LAYER_BALL + 1; } }

	public static void init()
	{
		// LayerMask.NameToLayer returns -1 for a name not defined in the project's layer settings,
		// so a missing layer shows up here as -1.
		LAYER_DEFAULT = LayerMask.NameToLayer ("Default");
		LAYER_TRANSPARENTFX = LayerMask.NameToLayer ("TransparentFX");
		LAYER_IGNORERAYCAST = LayerMask.NameToLayer ("Ignore Raycast");
		LAYER_WATER = LayerMask.NameToLayer ("Water");
		LAYER_UNITYUI = LayerMask.NameToLayer ("UI");
		LAYER_FLOOR = LayerMask.NameToLayer ("Floor");
		LAYER_WALL = LayerMask.NameToLayer ("Wall");
		LAYER_TILE = LayerMask.NameToLayer ("Tile");
		LAYER_BALL = LayerMask.NameToLayer ("Ball");
		LAYER_NGUI = LayerMask.NameToLayer ("NGUI");
        LAYER_TOUCH = LayerMask.NameToLayer("Touch");
    }
}
