/*
 * Loads UI prefabs from the Resources folder under UI/ and instantiates them. AddRoot creates the
 * root canvas and caches its Canvas, transform and UICamera. AddUI2D parents new 2D panels under
 * that root, so AddRoot must run first. AddUI3D returns an unparented object that the caller must
 * destroy.
 */
using UnityEngine;

public static class UIManager
{
    public static Transform rootTransForm;
    public static GameObject rootUI;
    public static Canvas canvas;
    public static Camera uiCamera;

    private static readonly string rootFileName = "UI/";
    public static GameObject AddRoot()
    {
        // Replaces the cached root fields on each call.
        rootUI = Object.Instantiate(Resources.Load<GameObject>(rootFileName + "UIRoot"));

        canvas = rootUI.GetComponent<Canvas>();
        rootTransForm = rootUI.transform;
        uiCamera = rootTransForm.Find("UICamera").GetComponent<Camera>();

        return rootUI;
    }

    public static GameObject AddUI2D(string file)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(rootFileName + "2D/" + file));
        if (!go)
        {
            Debug.LogError("UIManager::AddUI2D, " + file + " load failed!!");
        }
        Transform tf = go.transform;
        // worldPositionStays false keeps the prefab's local position, scale and rotation relative
        // to the canvas instead of preserving its world placement.
        tf.SetParent(rootTransForm, false);
        return go;
    }
    public static GameObject AddUI3D(string file)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(rootFileName + "3D/" + file));
        if (!go)
        {
            Debug.LogError("UIManager::AddUI2D, " + file + " load failed!!");
        }

        return go;
    }

    public static void DeleteUI(GameObject go)
    {
        Object.Destroy(go);
    }
}
