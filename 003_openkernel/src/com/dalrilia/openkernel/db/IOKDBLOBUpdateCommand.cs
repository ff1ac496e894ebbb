/*
 * Declares a LOB update that runs alone or inside an IOKDBTransaction and returns an int.
 */
namespace com.dalrilia.openkernel.db
{
	public interface IOKDBLOBUpdateCommand
	{
		int Execute();
		int Execute(IOKDBTransaction ptt);
	}
}
