using UnityEngine;

/// <summary>
/// A dropdown whose list opens over the screen; value is the index of the chosen entry.
/// </summary>
public class DropDown : MonoBehaviour
{
    public int value;
    public GameObject list;

    /// <summary>
    /// Closes the open list without a raycast reaching what lies under it.
    /// </summary>
    public void HideWORaycast()
    {
        list.SetActive(false);
    }
}
