/*
 * Empty abstract base type that declares no members and adds nothing beyond inheritance.
 */
namespace  RENRINEX
{
    public abstract class DrawableDictionary
    {
    }
}
