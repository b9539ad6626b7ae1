using quicksdk;
using System;

namespace RENRINEX
{
    //对应AssetBundle所进行的分类加载
    public enum AssetBundleNames
    {
        /// <summary>
        /// Member order fixes the implicit values 0 to 4, so insert new groups at the end if any
        /// code stores or casts these values as integers.
        /// </summary>
        renrinex_gamedatas,
        renrinex_textures,
        renrinex_sounds,
        renrinex_others,
        renrinex_prefabs,
    }


    #region UI枚举类型
    /// <summary>
    /// UIBase的类型枚举
    /// </summary>
    public enum WindowName
    {
        /// <summary>
        /// 开始页面
        /// </summary>
        Window_Start,
        /// <summary>
        /// 背包页面
        /// </summary>
        Window_Bag,
        /// <summary>
        /// 道具提示页面
        /// </summary>
        Window_Tips,
        /// <summary>
        /// 角色聊天
        /// </summary>
        Window_Chat,
        /// <summary>
        /// 组合界面
        /// </summary>
        Window_CW,
        /// <summary>
        /// 公共界面
        /// </summary>
        Window_Common,
        /// <summary>
        ///  设置界面
        /// </summary>
        Window_Setting,
        /// <summary>
        /// 商店界面
        /// </summary>
        Window_Store,
        /// <summary>
        /// 五星好评界面
        /// </summary>
        Window_Aprise,
        /// <summary>
        /// 动画
        /// </summary>
        Window_Anim,
        /// <summary>
        /// 章节界面
        /// </summary>
        Window_Achievement,
        /// <summary>
        /// 拼图
        /// </summary>
        Window_Review,
        /// <summary>
        /// 结局界面
        /// </summary>
        Window_End,
        /// <summary>
        /// 通关结算界面
        /// </summary>
        Window_GetBadge,
        ///<summary>
        ///小书界面
        ///</summary>
        Window_Book,
        /// <summary>
        /// This member sits between Window_Book and Window_GiftKey, so inserting or removing
        /// anything above it shifts the value of every later window.
        /// </summary>
        Window_Photo,
        /// <summary>
        /// 礼品码界面
        /// </summary>
        Window_GiftKey,
        /// <summary>
        /// 幸运转盘界面
        /// </summary>
        Window_Lucky,
        /// <summary>
        /// 1元购界面
        /// </summary>
        Window_1Buy1,
        /// <summary>
        /// 重复购买提示界面
        /// </summary>
        Window_AlreadyBuyTip,
        /// <summary>
        /// 更多游戏界面
        /// </summary>
        Window_MoreGame,
    }
    #endregion

    #region VO类型数据
    /// <summary>
    /// The values follow declaration order from 0, so appending a new animation kind leaves
    /// existing stored types unchanged.
    /// </summary>
    public enum AnimType
    {
        Move,//移动
        PunchRotate,//晃动
        Rotate,//旋转
        Jump,//跳跃
        Fade,//淡入图片
        FadeCanvasGroup,//淡入组面板
        Scale,//缩放
    }
    /// <summary>
    /// The values are explicit, so reordering the members does not change any stored direction.
    /// </summary>
    public enum DirType
    {
        TOP = 0,
        DOWN = 1,
        LEFT = 2,
        RIGHT = 3
    }

    public enum CursorDirection
    {
        Down, //下
        Up, //上
        Left, //左
        Right, //右
        LeftDown,//左下
    }
    public enum PlayFrameType
    {
        Forward,
        PingPong,
    }
    public enum PlayFrameEndType
    {
        None,
        Disable,
        Destroy,
    }


    /// <summary>
    /// Declaration order gives Down 0 through Top 3, so a new layer placed between existing members
    /// renumbers every layer after it.
    /// </summary>
    public enum Depth
    {
        Down,
        Mid,
        Chat,
        Top
    }
    #endregion

    /// <summary>
    /// This list has no C_None and no C_M4399-style gaps beyond those shown, and it differs from
    /// EVVANOR.ChannelID, so the two must be converted by number rather than assumed identical.
    /// </summary>
    public enum ChannelID
    {
        C_OPPO = 1,
        C_VIVO = 2,
        C_HuaWei = 3,
        C_MI = 4,
        C_TX = 5,//腾讯
        C_UC = 6,
        C_MZ = 7,
        C_M4399 = 8,
        C_Samsung = 9,
        C_Baidu = 10,
        C_Nubia = 11,
        /// <summary>
        /// 360
        /// </summary>
        C_Qihoo360 = 12,
        C_YYH = 13,
        C_TapTap = 14,
        /// <summary>
        /// The numbers jump from 14 to 30, 40 and 90, so members added later need explicit values
        /// to avoid colliding with these groups.
        /// </summary>
        C_IOS = 30,
        C_GooglePlay = 40,
        /// <summary>
        /// 不知名渠道
        /// </summary>
        C_Other = 90,
    }

    #region CommonText
    /// <summary>
    /// 通用文本
    /// </summary>
    public enum TextID
    {
        /// <summary>
        /// The common texts use explicit ids from 100 and the buttons from 200, so a text id here
        /// should match its number in the text data.
        /// </summary>
        Language = 100,//语言
        SettingTitle = 101,//设置
        PurchaseSuccess = 102,//购买成功
        PurchaseFailed = 103,//购买失败
        TrapedTitle = 104,
        UseGoldContent = 105, //确认消耗十金币
        AdRewardGold = 106, //广告是否打满
        AdEnough = 107,//广告不需要弹出
        AdNotReady = 108,//广告没有填充
        SkipContent = 109,
        RewardGold = 110,
        GoldNotEnough = 111,
        ConnectionFailedTitle = 112,
        ConnectionFailedContent = 113,
        CongratulationTitle = 114,//祝贺
        CongratulationContent = 115,//通关了游戏
        RestoreSuccess = 116,//恢复成功
        RestoreFailed = 117,//无可恢复购买项目
        ApriseContent = 118,
        LanguageTitle = 119, //语言
        SoundTitle = 120,//声音
        StoreTitle = 121,//购买
        DeleteSaveContent = 122,    //删除存档
        TipTitle = 123, //提示
        AppraiseSucContent = 124,
        ADConfirmContent = 125,
        AppraiseConfirmContent = 127,
        SkipConfirmContent = 128,
        BtnRestorePurchase = 200,//恢复内容
        BtnRemoveAd = 201,
        /// <summary>
        /// Members without a value count up from the previous one, so BtnYes is 202, BtnCancel 203,
        /// and so on up to BtnBackToStart at 211.
        /// </summary>
        BtnYes,
        BtnCancel,
        BtnBuyGold,
        BtnFreeGold,
        BtnGetGold,
        BtnWatchAd,
        BtnSkip,
        BtnAppraise,
        BtnRestry,
        BtnBackToStart,
    }

    /// <summary>
    /// Ids of language-dependent sprites: the value is the sprite's id in the language data.
    /// </summary>
    public enum SpriteTextId
    {
    }
    #endregion

    #region Sound
    /// <summary>
    /// 声音的名称
    /// </summary>
    public enum SoundName
    {
        /// <summary>
        /// The member names are written in lowercase and mixed case, so if they are used as asset
        /// names, renaming one breaks the lookup.
        /// </summary>
        startbgm,
        bgm1,
        bgm2,
        bgm3,
        button,
        pickup,
        opendoorEffect,
        BeijingOperaClick,
        BeijingOperabgm,
        lastday_bgm,
        GetBadge,
        Gun,
        stamp
    }

    #endregion

    #region Item
    /// <summary>
    /// 道具的类型
    /// </summary>
    public enum ItemType
    {
        Normal,//正常
        BagPop,//小书
        Tip,//有提示的道具
        Combi,//可用于组合的道具
        Split//分开的道具
    }
    #endregion

    #region Mission
    /// <summary>
    /// 关卡名称
    /// </summary>
    public enum MissionName
    {
        /// <summary>
        /// Mission0 is chapter one, so the chapter number shown to players is the enum value plus
        /// one.
        /// </summary>
        Mission0,   //第一章 龙泉古井
        Mission1,   //第二章 敦煌月牙泉
        Mission2,   //第三章 表妹的饼干盒
        Mission3,   //第四章 回忆录
        Mission4,   //第五章 涉县娘娘庙
        Mission5,   //第六章 瘦阳湖沿的柳树
        Mission6,   //第七章 香港旺角的午后
        Mission7,   //第八章 北京的磁带
        Mission8    //第九章 镇北台
    }
    #endregion

    public struct NotCenterStruct
    {
        public System.Object regTaget;
        public Action<System.Object> action;
    }

    public delegate void LoadFinishCallBack(UnityEngine.Object Asset);

    #region EventCenter 常用内容

    /// <summary>
    /// NotificationCenter Enum中是分类的Name
    /// </summary>
    public enum NotificationName
    {
        /// <summary>
        /// 刷新金币
        /// </summary>
        RefreshGlod,
        /// <summary>
        /// 刷新红点
        /// </summary>
        RefreshRedIcon,
        /// <summary>
        /// 刷新语言
        /// </summary>
        RefreshLanguage,
        /// <summary>
        /// 最后有拼图出来需要刷新
        /// </summary>
        RefreshEndPuzzle,
        /// <summary>
        /// 刷新背包的数字
        /// </summary>
        RefreshBagText,
        /// <summary>
        /// 刷新角色气泡
        /// </summary>
        RefreshRoleBubble
    }

    /// <summary>
    /// UI返回按钮的类型
    /// </summary>
    public enum SkipType
    {
        /// <summary>
        /// The values are Pop 0, WindowCommon 1, Custom 2.
        /// UICommon is Pop by the name ComponentSkip reads it: UIRoot's skip button over the pop layer.
        /// </summary>
        Pop,
        WindowCommon,
        Custom,
        UICommon = Pop
    }
#endregion
}
