/*
 * Groups values under each key in a list; adding to an unseen key first stores a new empty list.
 */
using System.Collections.Generic;

namespace GameCore
{
	public class MultiValueDictionary<Key, Value> : Dictionary<Key, List<Value>>
	{
		public MultiValueDictionary() : base()
		{
		}

		public void Add(Key key, Value value)
		{
			List<Value>	listValue;

			if(TryGetValue(key, out listValue) == false)
			{
				listValue = new List<Value>();
				Add(key, listValue);
			}
			listValue.Add(value);
		}
	}
}
