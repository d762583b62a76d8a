namespace LANNOTRA
{
	public class AICtrl : IOCtrl
	{
		public AICtrl(CIO io, bool ifOffline, bool multiTypeCode, byte[] supportAiChannelTypeCode, byte[] useAiChannelTypeCode) : base(io, ifOffline) { }
		public byte[] UpdateAI() { return new byte[gIO.module.aiCh]; }
		public void UpdateZTDipswitchConfig(bool flag, int address, bool hardwareConfig, int typeCode, bool updateConfig) { }
	}
}
