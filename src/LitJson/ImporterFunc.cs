/*
 * Delegates that turn an input into a value, untyped internally or generic publicly.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
