/*
 * Shows the map decorations for one season. Start first hides all four groups, then reads the
 * "Season" string that Main writes to PlayerPrefs. It switches on the matching group and sets the
 * big map sprite from BigMap at index 0 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapChange : MonoBehaviour
{
    public GameObject[] spring;
    public GameObject[] summer;
    public GameObject[] autumn;
    public GameObject[] winter;
    public Sprite[] BigMap;
    public Image containerMap;

    void Start()
    {
        // The loop takes spring's length as its count for all four arrays.
        for (int i = 0; i < spring.Length; i++)
        {
            spring[i].SetActive(false);
            summer[i].SetActive(false);
            autumn[i].SetActive(false);
            winter[i].SetActive(false);
        }

        string season = PlayerPrefs.GetString("Season");
        
        // An empty or unknown season matches no case, so every group stays hidden and containerMap
        // keeps its current sprite.
        switch (season)
        {
            case "Spring":
                containerMap.sprite = BigMap[0];
                for (int i = 0; i < spring.Length; i++)
                {
                    spring[i].SetActive(true);
                }
                break;
            case "Summer":
                containerMap.sprite = BigMap[1];
                for (int i = 0; i < summer.Length; i++)
                {
                    summer[i].SetActive(true);
                }
                break;
            case "Autumn":
                containerMap.sprite = BigMap[2];
                for (int i = 0; i < autumn.Length; i++)
                {
                    autumn[i].SetActive(true);
                }
                break;
            case "Winter":
                containerMap.sprite = BigMap[3];
                for (int i = 0; i < winter.Length; i++)
                {
                    winter[i].SetActive(true);
                }
                break;
        }
    }

    void Update()
    {
        
    }
}
