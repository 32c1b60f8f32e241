/*
 * Shared identifier enums for text keys, purchase backends, test product IDs, notifications,
 * gifts, missions, sound clips and windows. Most members take implicit values, so inserting or
 * reordering members shifts every later number. TextID splits into a message block from 100 and a
 * button block from 200.
 */
using System;
using UnityEngine;

//Enum define should be placed here
public enum TextID{
    Language = 100,
    SettingTitle = 101,
    PurchaseSuccess = 102,
    PurchaseFailed = 103,
    TrapedTitle = 104,
    UseGoldContent = 105,
    AdRewardGold = 106,
    AdEnough = 107,
    AdNotReady = 108,
    SkipContent = 109,
    RewardGold = 110,
    GoldNotEnough = 111,
    ConnectionFailedTitle = 112,
    ConnectionFailedContent = 113,
    CongratulationTitle = 114,
    CongratulationContent = 115,
    /// <summary>
    /// Implicit values continue from CongratulationContent's explicit 115, so RestoreSuccess is 116 and
    /// TipTitle is 126.
    /// </summary>
    RestoreSuccess,
    RestoreFailed,
    ApriseContent,
    LanguageTitle,
    SoundTitle,
    Mission1,
    Mission2,
    Mission3,
    StoreTitle,
    DeleteSaveContent,
    TipTitle,

    /// <summary>
    /// Buttons count up from 200, so BtnBackToStart is 211.
    /// </summary>
    BtnRestorePurchase = 200,
    BtnRemoveAd,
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
    /// <summary>
    /// The explicit 218 leaves 212 to 217 unassigned.
    /// </summary>
    SoundNo = 218,
    SoundOFF = 219
}

public enum IAPTYPE{
    None,
    GoogleAndIos,
    AiBei
}

public enum AiBeiIAPTestProdouctID
{
    /// <summary>
    /// Starting at 1 makes the five IDs run from 1 to 5 rather than from 0.
    /// </summary>
    WARES_ID_1 = 1,
    WARES_ID_2,
    WARES_ID_3,
    WARES_ID_4,
    WARES_ID_5,

}

/// <summary>
/// The enum define regarding to the notification name
/// </summary>
public enum NotificationName{
    /// <summary>
    /// This global enum is separate from the Norvario.SDK one with the same name, so numbers
    /// differ: RefreshGlod is 1 here but 0 there, and RefreshLanguage is 9 here but 1 there.
    /// </summary>
    RefreshClueItem,
    RefreshGlod,
    RefreshHP,
    RefreshTipNum,
    RefreshTicketNum,
    RefreshAnalyzeQueue,
    RefreshRedIcon,
    PauseAnalyze,
    ResumeAnalyze,
    RefreshLanguage,
    RefreshGetClue,
    RefreshRestore
}



public enum GiftType{
    Gift_HP,//0
    Gift_Gold,//1
    Gift_Tip,//2
    Gift_Ticket,//3
}

public enum MissionName
{
    /// <summary>
    /// Values run from 0 for Mission1 to 6 for Mission7, one below the number in each name.
    /// </summary>
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
    Mission6,
    Mission7
}

public enum SoundName
{
    /// <summary>
    /// Being 0, none is the value of any SoundName left unset.
    /// </summary>
    none,
    start_s,        //"Ringtone_s" 开始铃声
    dierole_s,      //"DieRole_s" 暗黑系人物死亡
    closecase_s,    //"Close-Case_s" 结案关闭提示
    closecasesuc_s, //"Close-CaseSuccess_s" 结案成功提示
    M1M2Narrative,  //"M1M2Background_s" 开场，M1,M2剧情讲解
    M3Narrative_s,  //"M3Background_s" M3剧情讲解
    M3DownLow,      //"CrimeStage1_s" 暗黑系下降
    M3UpLou,        //"CrimeStage2_s" M3更接近
    talkabout,      //"Discuss_s" 暗黑系讨论
    escape,         //"Escape_s" 警笛声，失败逃跑
    comedy,         //"ComedyBG_s" 搞笑背景
    Home_s,         //"Home_s" 普通背景
    zhentanshi1,    //"Detectivefailed1_s" 失败语音提示1
    zhentanshi2,    //"Detectivefailed2_s" 失败语音提示2
    zhentanshi3,    //"Detectivefailed3" 失败语音提示3
    zhentanshi4,    //"Detectivefailed4" 失败语音提示4
    zhentanshi5,    //"Detectivefailed5" 失败语音提示5
    mobilephone_e,  //"mobilephoneE" 按手机电源键之后
    telephone_e,  //"telephone" 拨打电话之后
    clickdoor_e,  //"clickdoor" M5点击门之后
    showguessSuc_e,  //"showguess_success" M1结论页（推理成功）
    showguessFail_e,  //"showguess_fail" M1结论页（推理失败）
    closecasefail_e,  //"closecase_fail" 结案失败
    getGuess_e,  //"getGuess" 获取下一条线索的时候
    unLock_e,  //"unLock" 解锁下一关
    validatfail_e,  //"validationimg_validat_fail" 验证失败
    GuessSuc_e,  //"validationimg_guess_success" M3结论页（推理成功）
    casefiling_e,  //"casefiling_s" 最终结案归档
    shake_e,  //"shake_e"  M6晃动最后场景
    stamp_e,  //"stamp"  案件归档盖章动画
    kickDoor,//"M6 Door"
    openDoor_e,//"M7打开门
    alreadyGet_e,
    needAsk_e,
    stopcar_e,//"M5 Stop Car Shut Door",
    
    validationimg_e,//"validationimg_s"  设置验证码扣图背景音效
    showguess_e,  //"showguess" 设置结论页背景音效
    button,        //按钮声音
    pickup,         //捡東西,save,get
    gunShot            //枪声,M4场景，结论的结果
}

public enum WindowName{
    /// <summary>
    /// Every window has an explicit value, so reordering members keeps each number the same.
    /// </summary>
    Window_Start = 0,
    Window_CW = 1,
    Window_Common = 2,
    Window_CloseCase = 3,
    Window_Analyze = 4,
    Window_UnLockTip = 5,
    Window_Chat = 6,
    Window_Setting = 7,
    Window_Store = 8,
    Window_Pause = 9,
    Window_AlreadyBuyTip = 10,
    Window_Gift = 11,
    Window_GiftKey = 12,
    Window_MoreGame = 13,
    Window_End = 14,
    LogoTransition = 15,
    Window_Link = 16,
    Window_TimeEnd = 17,
    Window_M4UnlockTip = 18,
    Window_M5UnlockTip = 19,
    Window_M6UnlockTip = 20,
    Window_M7UnlockTip = 21,
    Window_Appraise = 22
}
