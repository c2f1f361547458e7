// Stand-in for java.util.Vector of the J# runtime (not served): the three members the modules call.
using System.Collections;

namespace java.util
{
	public class Vector
	{
		private ArrayList items = new ArrayList();

		public int size()
		{
			return items.Count;
		}

		public object elementAt(int index)
		{
			return items[index];
		}

		public void addElement(object obj)
		{
			items.Add(obj);
		}
	}
}
