using UnityEngine;

public class GunSelectionScript : MonoBehaviour {

    public GameObject[] Guns;
    public event System.Action GunSelectionClicked;

    /// <summary>
    /// Called by a gun's button with that gun's index: shows only that gun and starts the level.
    /// </summary>
    public void SelectGun(int index)
    {
        for (int i = 0; i < Guns.Length; i++)
        {
            Guns[i].SetActive(i == index);
        }
        if (GunSelectionClicked != null)
        {
            GunSelectionClicked();
        }
    }
}
