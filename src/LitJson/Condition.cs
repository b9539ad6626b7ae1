/*
 * Internal enum of five states, InArray through Value, numbered zero to four.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
