using UnityEngine;

public class MenuChange : MonoBehaviour
{
    public GameObject[] Menus;

    /// <summary>
    /// Shows the page whose name is menu and hides the others.
    /// </summary>
    public void OnMenuChanged(string menu)
    {
        foreach (GameObject page in Menus)
        {
            page.SetActive(page.name == menu);
        }
    }
}
