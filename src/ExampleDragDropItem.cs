/*
 * Gates NGUI drag start on WarsongRole.CheckEnableDrop, except for objects named exactly
 * PropsIcon, and hands every release to WarsongMain.ShootSetProps before the base release runs.
 */
using UnityEngine;

/// <summary>
/// 道具、卡牌和角色设置图标的拖拽：开始拖动前检查是否可用，放下时由 WarsongMain 处理放到的目标
/// </summary>
public class ExampleDragDropItem : UIDragDropItem
{
	public GameObject prefab;

	protected override void OnDragDropStart()
	{
		//角色设置的道具图标不需要检查
		if (gameObject.name != "PropsIcon" && !WarsongRole.Instance.CheckEnableDrop(gameObject))
		{
			return;
		}
		base.OnDragDropStart();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		//碰撞器仍关闭，射线检测到的是下面的目标
		WarsongMain.Instance.ShootSetProps(gameObject);
		base.OnDragDropRelease(surface);
	}
}
