using UnityEngine;

public static class BTool
{
    /// <summary>
    /// Moves a UI object to that anchored position.
    /// </summary>
    public static void MoveUIAnchored(Transform transform, Vector2 position)
    {
        transform.GetComponent<RectTransform>().anchoredPosition = position;
    }
}
