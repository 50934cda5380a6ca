/*
 * Extends ARDiscovery for a constellation model: each child transform under TransformStarsParent
 * gets a glowing star prefab and an on-screen name label. Start collects those children, then
 * builds the labels and the stars. Each frame while CountTextAlpha is set, the labels are sorted
 * by ColliderLevel and faded so the lowest level is fully opaque and later ones grow fainter. The
 * show, hide and clear hooks toggle or destroy the labels alongside the mesh, and the flag follows
 * them so no fading runs while labels are hidden or gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARDiscoveryUINames : ARDiscovery
{
    public Transform TransformStarsParent;
    Transform[] TransformElemntStars;

    SetUIPosition[] starNameUIs;
    bool CountTextAlpha = false;

    // Start is called before the first frame update
    void Start()
    {
        Transform[] transformArray = TransformStarsParent.GetComponentsInChildren<Transform>();
        if (transformArray.Length != 0)
        {
            // GetComponentsInChildren also returns the parent itself, so one slot fewer is needed
            // and the loop below skips the parent.
            TransformElemntStars = new Transform[transformArray.Length - 1];

            int k = 0;
            for (int i = 0; i < transformArray.Length; i++)
            {
                if (transformArray[i] != TransformStarsParent)
                {
                    TransformElemntStars[k] = transformArray[i];
                    k++;
                }
            }

            CreateStarsNameUI();
            CreateVisibleStars();
        }
    }

    /// <summary>
    /// 重写ARDiscovery 用于管理名称UI的显示
    /// </summary>
    public override void StartAR()
    {
        m_MeshRenderer.SetActive(true);
        ShowStarsNameUI();
    }
    /// <summary>
    /// 重写ARDiscovery 用于管理名称UI的显示
    /// </summary>
    public override void PauseAR()
    {
        m_MeshRenderer.SetActive(false);
        HideStarNameUI();
    }
    /// <summary>
    /// 重写ARDiscovery 用于管理名称UI的显示
    /// </summary>
    public override void ClearUp()
    {
        Destroy(this.gameObject);
        // The labels are parented under MainActivity.Instance.AnimatorUI rather than under this
        // object, so they are not removed with it and must be destroyed separately.
        DeleteStarNameUI();
    }

    public void Update()
    {
        // Unity calls this Update in place of the base one, so base.Update is invoked here to keep
        // following the anchor.
        base.Update();
        if (CountTextAlpha)
        {
            Sort(starNameUIs);
            // Example with four labels: a is 0.25, giving alphas 1, 0.75, 0.5 and 0.25 from lowest
            // to highest ColliderLevel.
            float a = 1f / starNameUIs.Length;
            for (int i = 0; i <starNameUIs.Length; i++)
            {
                float alpha = 1f - a * i;
                starNameUIs[i].TextInfo.color = new Color(1f, 1f, 1f, alpha);
            }
        }
    }

    /// <summary>
    /// 生成名字UI
    /// </summary>
    public void CreateStarsNameUI()
    {
        starNameUIs = new SetUIPosition[TransformElemntStars.Length];
        for (int i = 0; i < TransformElemntStars.Length; i++)
        {
            GameObject uiPrefab = Instantiate(UsingModels.Instance.StarNameUIInHuaweiAR);
            starNameUIs[i] = uiPrefab.GetComponent<SetUIPosition>();
            starNameUIs[i].AddTargetObject(TransformElemntStars[i], TransformElemntStars[i].gameObject.name);
            starNameUIs[i].TextInfo.color = new Color(1f, 1f, 1f, 0f);
            uiPrefab.transform.SetParent(MainActivity.Instance.AnimatorUI);
            // Labels start with alpha 0 and 10000 units away on both axes, so nothing shows at the
            // origin before they are positioned.
            uiPrefab.GetComponent<RectTransform>().anchoredPosition = Vector2.one * 10000;
            uiPrefab.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
            uiPrefab.GetComponent<RectTransform>().localScale = Vector3.one;
        }
        // Setting the flag lets Update start sorting and fading the new labels.
        CountTextAlpha = true;
    }
    /// <summary>
    /// Insertion sort in place by ascending ColliderLevel; the strict comparison keeps labels with
    /// equal levels in their current order.
    /// </summary>
    public void Sort(SetUIPosition [] list)
    {
        for (int i = 1; i < list.Length; i++)
        {
            SetUIPosition key = list[i];
            int j = i;
            while ((j > 0) && (list[j - 1].ColliderLevel > key.ColliderLevel))  
            {
                list[j] = list[j - 1]; 
                --j;
            }
            list[j] = key; 
        }
    }

    /// <summary>
    /// 重写ARDiscovery 用于管理名称UI的显示
    /// </summary>
    public override void ShowStarsNameUI()
    {
        if (starNameUIs != null)
        {
            for (int i = 0; i < starNameUIs.Length; i++)
            {
                starNameUIs[i].gameObject.SetActive(true);
            }
            CountTextAlpha = true;
        }
    }
    /// <summary>
    /// 重写ARDiscovery 用于管理名称UI的显示
    /// </summary>
    public override void HideStarNameUI()
    {
        if (starNameUIs != null)
        {
            for (int i = 0; i < starNameUIs.Length; i++)
            {
                starNameUIs[i].gameObject.SetActive(false);
            }
            CountTextAlpha = false;
        }
    }
    /// <summary>
    /// 删除名称UI
    /// </summary>
    public void DeleteStarNameUI()
    {
        if (starNameUIs != null)
        {
            for (int i = 0; i < starNameUIs.Length; i++)
            {
                Destroy(starNameUIs[i].gameObject);
            }
            starNameUIs = null;
            CountTextAlpha = false;
        }
    }

    /// <summary>
    /// 创建可现实星座，增加发光星星
    /// </summary>
    public void CreateVisibleStars()
    {
        for (int i = 0; i < TransformElemntStars.Length; i++)
        {
            GameObject StarPrefab = Instantiate(UsingModels.Instance.StarInHuaweiAR) as GameObject;
            StarPrefab.transform.SetParent(TransformElemntStars[i].transform);
            // Vector2 values convert to Vector3 with z set to 0, so each star sits at its parent's
            // origin with unit scale and no rotation.
            StarPrefab.transform.localPosition = Vector2.zero;
            StarPrefab.transform.localScale = Vector2.one;
            StarPrefab.transform.localEulerAngles = Vector2.zero;
        }
    }
}
