namespace P_UIEffect
{
	/// <summary>
	/// Mesh area for calculating UI effect.
	/// </summary>
	public enum EffectArea
	{
		/// <summary>
		/// Use rect transform for effect area.
		/// </summary>
		RectTransform,

		/// <summary>
		/// Fit to character mesh.
		/// </summary>
		Fit,

		/// <summary>
		/// Use character mesh for area.
		/// </summary>
		Character,
	}
}
