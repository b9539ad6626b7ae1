/*
 * Three outcomes numbered 0 to 2; None, the default, means not shown.
 */
using EVVANOR;

namespace Martian
{
    public enum ADResult
    {
        None,               //未显示
        Success,            //成功
        Fail                //失败
    };
}
