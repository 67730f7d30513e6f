namespace ConvertServer.myControls
{
	/// <summary>
	/// SNMPトラップの変数バインディング
	/// </summary>
	public class VariableBinding
	{
		public string Oid { get; set; }
		public string Encoding { get; set; }
		public byte[] Value { get; set; }
	}
}
