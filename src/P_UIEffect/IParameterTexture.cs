namespace P_UIEffect
{
	/// <summary>
	/// Interface for the component which uses ParameterTexture.
	/// </summary>
	public interface IParameterTexture
	{
		/// <summary>
		/// Gets the parameter index.
		/// </summary>
		/// <value>The parameter index.</value>
		int parameterIndex { get; set; }

		/// <summary>
		/// Gets the parameter texture.
		/// </summary>
		/// <value>The parameter texture.</value>
		ParameterTexture ptex { get; }
	}
}
