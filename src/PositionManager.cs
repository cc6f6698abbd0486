using UnityEngine;

/// <summary>
/// 出生点的行走路径。
/// </summary>
public class PositionManager : MonoBehaviour
{
    public Transform[] path;
}
