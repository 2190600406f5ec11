/*
 * Internal context states: array, object, property, non-property, or value.
 */
namespace LitJson
{
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
