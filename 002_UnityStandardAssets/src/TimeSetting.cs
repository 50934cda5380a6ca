using UnityEngine;

/// <summary>
/// 时间设置
/// </summary>
public class TimeSetting : MonoBehaviour
{
}
