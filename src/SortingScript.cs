/*
 * Sets the renderer's sorting layer and order from the inspector values on Start, also in the
 * editor because of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingScript : MonoBehaviour {

    public string layerName = "foreground";
    public int order = 99;

    void Start () {
        GetComponent<Renderer> ().sortingLayerName = layerName;
        GetComponent<Renderer> ().sortingOrder = order;
    }
    
    void Update () {
    }
}
