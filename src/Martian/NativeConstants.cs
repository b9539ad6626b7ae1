namespace Martian {
    /// <summary>
    /// String values compared against the content field of native replies.
    /// </summary>
    public class NativeConstants
    {
        /// <summary>
        /// 关闭
        /// </summary>
        public const string Close = "Close";
        /// <summary>
        /// 加载
        /// </summary>
        public const string Show = "Show";
        /// <summary>
        /// 点击
        /// </summary>
        public const string Click = "Click";
        /// <summary>
        /// 失败
        /// </summary>
        public const string Fail = "Fail";
        /// <summary>
        /// 准备完成
        /// </summary>
        public const string Ready = "Ready";
    }
}
