using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial state in the menu: the current step, its pointer objects and the message box.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public int step;
    public GameObject[] OtherObj;
    public Text MessageText;

    public void ShowMessage(string text, float delay)
    {
        StartCoroutine(ShowMessageCorountine(text, delay));
    }

    IEnumerator ShowMessageCorountine(string text, float delay)
    {
        yield return new WaitForSeconds(delay);
        MessageText.text = text;
        MessageText.gameObject.SetActive(true);
    }
}
