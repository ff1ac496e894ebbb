/*
 * Wraps one mutable int in a reference-type object.
 */
namespace com.dalrilia.pmb.impl
{
	internal class MyStupidInt
	{
		public int i;
		
		public MyStupidInt(int val)
		{
			i = val;
		}
	}
}
