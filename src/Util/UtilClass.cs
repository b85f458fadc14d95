/*
 * Declares an empty UtilClass and a generic Pair with two public fields.
 */
using UnityEngine;

namespace Util
{
	public class UtilClass 
	{
		public UtilClass()
		{
		}
	}

    public class Pair<T, L>
    {
        public T _first;
        public L _second;
    }
}
