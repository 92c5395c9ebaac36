/*
 * Activates only the StationsTag entry at index memberOrder - 1 and deactivates the rest, so
 * memberOrder is one-based; 0, or any value past the list, hides every tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStations : MonoBehaviour
{
    public List<GameObject> StationsTag;

    public void SetCurrentMemberStations(int memberOrder)
    {
        for (int i = 0; i < StationsTag.Count; i++)
        {
            if (i + 1 == memberOrder)
            {
                if (StationsTag[i].gameObject != null)
                {
                    StationsTag[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (StationsTag[i].gameObject != null)
                {
                    StationsTag[i].gameObject.SetActive(false);
                }
            }
        }

    }
}
