namespace LANNOTRA
{
	// what the host calls on a plug-in
	public interface IPlugin
	{
		void Execute(CIO io, bool ifOffline);
	}
}
