using UnityEngine;

public static class SerializableDictionary
{
#if !NETFX_CORE
	public class Storage<T> : SerializableDictionaryBase.Storage
	{
		public T data;
	}
#endif
}
