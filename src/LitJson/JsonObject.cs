using System;

#if UNITY_5_5_OR_NEWER && !NETFX_CORE

namespace LitJson
{
	public delegate IJsonWrapper WrapperFactory ();

	internal struct PropertyMetadata {
	public System.Reflection.MemberInfo Info;
	public bool IsField;
	public Type Type;
	}
}

#endif
