namespace OBDEVIK
{
	/// <summary>
	/// 全局游戏数据
	/// </summary>
	public static class GameDefine
	{
		//已通关的周目数
		public static int m_PassTime;
	}
}
