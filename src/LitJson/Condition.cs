/*
 * Internal enum naming five contexts: in an array or object, property or not, and value.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4,
    }
}
