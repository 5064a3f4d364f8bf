// Stand-in for UnityEngine.Assertions, which the scripts name in a using and never call.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
