using System;
using UnityEngine;

/// <summary>
/// 大BOSS数据存储脚本
/// </summary>
[Serializable]
public class BossInfo
{
    //最小血量
    public int m_MinHp;
    //最大血量
    public int m_MaxHp;
    //BOSS攻击
    public int m_Attack;
}
