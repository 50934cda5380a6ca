/*
 * Shows a message in an assigned UI Text; SetContent replaces the displayed string.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class Alert : MonoBehaviour
{
    public Text text;

    private void OnDestroy()
    {
        text = null;
    }

    public void SetContent(string text)
    {
        this.text.text = text;
    }

}
