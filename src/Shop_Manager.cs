using UnityEngine;

/// <summary>
/// Shop window: one tab object an index (0 general, 1 coins, 2 gems).
/// </summary>
public class Shop_Manager : MonoBehaviour
{
    public GameObject[] Windows;
    public int VideoSkin; // the skin offered for watching a video

    public void SelectWindow(int index)
    {
        for (int i = 0; i < Windows.Length; i++)
        {
            Windows[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Opens the video skin and saves "pifushipin", which hides the skin-video offer in Main.
    /// </summary>
    public void VidoAddskin()
    {
        GlobalData.isOpenedSkins[VideoSkin] = 1;
        PlayerPrefs.SetInt("isOpenedSkins" + VideoSkin, 1);
        PlayerPrefs.SetInt("pifushipin", 1);
    }
}
