/*
 * Destroys its own GameObject when the seventh listener in SortEventHandle is clicked, so the list
 * needs at least seven entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPetWarehouseSort : MonoBehaviour {
    public List<UIEventListener> SortEventHandle;

    void Start()
    {
        SortEventHandle[6].onClick = CanCle;
    }
    void CanCle(GameObject go)
    {
        Destroy(this.gameObject);
    }

}
