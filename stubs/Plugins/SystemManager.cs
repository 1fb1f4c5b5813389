// Stand-in for the Java system plugin (com.evmeza.lib.system.SystemManager): the device is not rooted.
namespace Plugins
{
	public class SystemManager
	{
		public bool checkRooting() { return false; }
	}
}
