namespace Models.Common
{
    /// <summary>
    /// すべてのモデルの基底
    /// </summary>
    public abstract class Base
    {
    }
}
