/*
 * Abstract, empty base type that only subclasses can construct.
 */
namespace Models.Cookie
{
  public abstract class Base
  {
    protected Base()
    {
    }
  }
}
