/*
 * Four response states, numbered implicitly from Begin as 0 to Cancel as 3.
 */
namespace cn.sharesdk.unity3d
{
    /// <summary>
    /// 响应状态枚举。
    /// </summary>
    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel,
    }
}
