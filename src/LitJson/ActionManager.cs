/*
 * Delegate types for JSON conversion: exporters write an object to a JsonWriter; importers convert
 * one input value.
 */
namespace LitJson{
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	internal delegate object ImporterFunc(object input);
	
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	internal delegate void ExporterFunc(object obj, JsonWriter writer);
}
