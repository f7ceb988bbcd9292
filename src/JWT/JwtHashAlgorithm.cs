/*
 * Lists three HMAC hash choices, HS256, HS384 and HS512, numbered 0 to 2.
 */
namespace JWT
{
    public enum JwtHashAlgorithm
    {
        HS256,
        HS384,
        HS512
    }
}
