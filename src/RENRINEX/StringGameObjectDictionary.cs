using System;
using UnityEngine;

namespace RENRINEX
{
	/// <summary>
	/// Serialized name-to-object map that Window_End looks photo and book items up in.
	/// </summary>
	[Serializable]
	public class StringGameObjectDictionary : SerializableDictionaryBase<string, GameObject> { }
}
