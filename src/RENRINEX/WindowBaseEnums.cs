/*
 * Declares two enums for the window system: window names, whose values run from 0 upward in
 * declaration order, and Depth layers with fixed values ten apart.
 */
namespace RENRINEX
{
    /// <summary>
    /// Names that WindowManager uses to find windows. MAX comes last.
    /// </summary>
    public enum WindowName
    {
        Window_Start,
        Window_Common,
        Window_Demo,
        Window_Tips,
        Window_Bag,
        Window_Over,
        Window_Task,
        Window_Book,
        Window_Photo,
        Window_Archive,
        Window_Store,
        Window_End,
        Window_Ending,
        Window_Setting,
        Window_Achievement,
        Window_Tanwei,
        Window_MoreGame,
        Window_CW,
        Window_Phone,
        Window_Roll,
        Window_Discovered,
        Window_Review,
        /// <summary>
        /// With Window_Start as 0, MAX equals 22, the number of window names above it.
        /// </summary>
        MAX,
    }
    [System.Serializable]
    public enum Depth
    {
        BG=0,
        Bot=10,
        Mod=20,
        Top=30,
        TPop=40,
    }
}
