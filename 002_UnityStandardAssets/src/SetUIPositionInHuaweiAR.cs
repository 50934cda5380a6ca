/*
 * Keeps a screen label pinned over a target object and settles overlaps between labels. Each frame
 * the label tracks its target's distance from the AR camera. The 2D trigger callbacks record which
 * labels currently overlap it, and its text stays hidden while any overlapping label has a nearer
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetUIPositionInHuaweiAR : SetUIPosition
{
    List<SetUIPositionInHuaweiAR> UIElementList;
    private void Awake()
    {
        UIElementList = new List<SetUIPositionInHuaweiAR>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<SetUIPositionInHuaweiAR>() == null)
            return;
        UIElementList.Add(collision.GetComponent<SetUIPositionInHuaweiAR>());
        // A larger ColliderLevel means a farther target, so the farther label of an overlapping
        // pair hides its text.
        if (ColliderLevel>collision.GetComponent<SetUIPositionInHuaweiAR>().ColliderLevel)
        {
            TextInfo.enabled = false;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<SetUIPositionInHuaweiAR>() == null)
            return;
        UIElementList.Remove(collision.GetComponent<SetUIPositionInHuaweiAR>());
        if (UIElementList.Count == 0)
        {
            TextInfo.enabled = true;
        }
        else
        {
            // Text returns only if no remaining overlap is nearer: with this label at 5 and
            // remaining labels at 3 and 7, 5 > 3 keeps it hidden.
            bool temp = true;
            for (int i = 0; i < UIElementList.Count; i++)
            {
                if (ColliderLevel > UIElementList[i].ColliderLevel)
                {
                    temp = false;
                }
            }
            if (temp)
            {
                TextInfo.enabled = true;
            }
        }

    }



    public override void LateUpdate()
    {
        CountPosition();
        if (TargetObject != null)
            ColliderLevel = Vector3.Distance(TargetObject.transform.position, HuaweiARControl.Instance.CameraHuaweiAR.transform.position);
    }

    public void CountPosition()
    {
        if (TargetObject != null)
            RectTransformPoint.anchoredPosition = World2UI(TargetObject.transform.position);

    }
    public Vector2 World2UI(Vector3 wpos)
    {
        Vector2 pos;
        // Projects through the AR camera to screen space, then into the local space of the UI
        // rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            MainActivity.Instance.AnimatorUI,
            HuaweiARControl.Instance.CameraHuaweiAR.WorldToScreenPoint(wpos),
            MainActivity.Instance.MyCanvas.worldCamera,
            out pos);

        return new Vector2(pos.x, pos.y);
    }

}
