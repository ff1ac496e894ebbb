/*
 * Declares a named group that holds components and nested groups and switches levels the same way
 * IOKLogComponent does.
 */
namespace com.dalrilia.openkernel.log
{
	public interface IOKLogGroup
	{
		string GetName();
		bool AddComponent(IOKLogComponent component);
		bool AddComponents(IOKLogComponent[] components);
		bool AddGroup(IOKLogGroup group);
		bool AddGroups(IOKLogGroup[] groups);
		void Enable(IOKLogLevel level, bool enable);
		void EnableAllLevels(bool enable);
	}
}
