/*
 * When the object wakes, it hides itself and its children if StatsManager reports enough store
 * products taken, and shows them otherwise.
 */
using UnityEngine;

public class StoreProductLock : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        if (StatsManager.Instance.EnoughStoreProductsTaken())
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            gameObject.SetActiveRecursively(true);
        }
    }
}
