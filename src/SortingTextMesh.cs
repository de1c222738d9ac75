/*
 * In Awake, moves this object's MeshRenderer to the Bomno sorting layer.
 */
using UnityEngine;

public class SortingTextMesh : MonoBehaviour
{

    private void Awake()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Bomno";
    }
    private void Update()
    {

    }
}
