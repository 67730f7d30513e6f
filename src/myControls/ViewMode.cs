namespace ConvertServer.myControls
{
	/// <summary>
	/// サイドメニューのモード。値は設定画面にそのまま渡される。
	/// </summary>
	public enum ViewMode
	{
		WEB,
		PROXY,
		SNMP,
		NTP,
		NTP_CLIENT
	}
}
