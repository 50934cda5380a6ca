using UnityEngine;

/// <summary>
/// Short-lived alerts made from a Resources prefab.
/// </summary>
public static class DialogAlert
{
    /// <summary>
    /// Shows the prefab of that name under parent with the content, for that many seconds.
    /// </summary>
    public static void Show(string name, Transform parent, string content, float seconds)
    {
        GameObject alert = Object.Instantiate(Resources.Load<GameObject>(name), parent);
        alert.GetComponent<Alert>().SetContent(content);
        Object.Destroy(alert, seconds);
    }
}
