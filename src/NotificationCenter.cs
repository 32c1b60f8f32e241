/*
 * Routes named events from senders to registered callbacks without either side referencing the
 * other. A listener registers a callback with an owner object under a NotificationName, and the
 * enum member's name becomes the key. DoNotificationCenter calls every callback under that key in
 * registration order, passing one object argument. Owners must call RemoveObserver, as NotifBase
 * does on destroy, or their callbacks stay in the lists and keep being called.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 消息监听
/// </summary>
public class NotificationCenter
{
    /// <summary>
    /// Static and created lazily, so registrations outlive scene changes until they are removed.
    /// </summary>
    private static NotificationCenter m_Instance;
    //1,消息监听队列
    private Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

    /// <summary>
    /// 单例 NotificationCenter
    /// </summary>
    public static NotificationCenter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NotificationCenter();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 绑定监听 action回调的参数类型：object 
    /// </summary>
    /// <param name="action"></param>
    /// <param name="regTaget"></param>
    /// <param name="enumName"></param>
    public void addObserver(Action<object> action, object regTaget, NotificationName enumName)
    {
        string RegNotifyName = enumName.ToString();
        //1,构造实例
        NotCenterStruct ndStruct;
        // Duplicates are not checked, so a callback registered twice runs twice on each broadcast.
        ndStruct.regTaget = regTaget;
        ndStruct.action = action;
        //2,注册的广播已经存在    
        if (notifyDic.ContainsKey(RegNotifyName))
        {
            notifyDic[RegNotifyName].Add(ndStruct);
        }
        else
        {
            //2,添加新的广播注册
            List<NotCenterStruct> itemList = new List<NotCenterStruct>();
            itemList.Add(ndStruct);
            notifyDic.Add(RegNotifyName, itemList);
        }

    }

    /// <summary>
    /// 取消某个对象的监听
    /// </summary>
    /// <param name="regTaget"></param>
    public void RemoveObserver(object regTaget)
    {
        // Owners are compared by reference, so only entries registered with this exact object are
        // removed. Lists that become empty, and their keys, are kept.
        foreach (var item in notifyDic)
        {
            List<NotCenterStruct> items = item.Value;
            // Walks backward so that RemoveAt does not skip the entry that follows a removed one.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].regTaget == regTaget)
                {
                    items.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// 广播通知观察者
    /// </summary>
    /// <param name="enumName"></param>
    /// <param name="args"></param>
    public void DoNotificationCenter(NotificationName enumName,object args = null)
    {
        string RegNotifyName = enumName.ToString();
        //1,注册的广播已经存在
        if (notifyDic.ContainsKey(RegNotifyName))
        {
            // Count is read again on each pass, so a listener added during the broadcast is also
            // called in it.
            for (int i = 0; i < notifyDic[RegNotifyName].Count; i++)
            {
                NotCenterStruct ndStruct = notifyDic[RegNotifyName][i];
                // Entries with a null owner stay in the list but are never called.
                if (ndStruct.regTaget != null)
                {
                    ndStruct.action(args);
                }
            }
        }
    }

}

public enum NotificationName
{
    /// <summary>
    /// 逻辑层
    /// </summary>
    Logic_CamouflageFinish,//伪装完毕

    /// <summary>
    /// 游戏UI层
    /// </summary>
    UI_OpenPic,//开启图片
    UI_BreakFinish,//虹膜完成
    UI_RefreshChatHistory,//刷新聊天记录
    UI_ChatInThat,//聊天进入该记录相关
    UI_ReceiveMessageBoxClose,//关闭接受某邮件信息
    UI_ScrollToBottom,//滚动到底部
    UI_HistoryShow,//相册出现
    UI_RightOptionGetFocus,//右侧玩家点击选项了 Btn_customchoose
    UI_RightOptionLoseFocus,//右侧玩家关闭选项了 Btn_customchoose
    UI_CancelFqoptionSpecial,  //变量类型的选项特殊处理
    UI_FriendsRecordOpen,//打开 事故记录表
    UI_FriendsRecordClose,//关闭 事故记录表
    UI_FriendsRecordRefrush,//刷新 事故记录表
    UI_MesageaAnalyzeingEnd,  //邮件解析完成了
    UI_MesageaAnalyzeingStart, //邮件解析开始了
    UI_MesageaAnalyzeingingUpdateTip,//不手动关闭解析邮件提示窗口
    /// <summary>
    /// mission4
    /// </summary>
    UI_TalkingFinish,//对话结束
    UI_KeyboardInactive,//键盘消失了
    /// <summary>
    /// mission5
    /// </summary>
    UI_ShakeFinish,//抖动完成
    UI_FingerprintsAnalysisFinish,//指纹分析完成
    UI_ShowBriefcaseWindow,//展示秘密箱窗口
    UI_KeyFinishCallKey, //钥匙回位完毕
    UI_BriefcaseFinished,//秘密箱完成
    UI_FingerprintsMoveFinish,//指纹移动完毕
    /// <summary>
    /// mission6
    /// </summary>
    UI_SMSCloseFinish,//关闭短信完成
    UI_StapleERemoverFinish,//拔订书机完成
    UI_FeelYouTr,//给你发信人的内容 受信人发信
    UI_ReturnTheMessage,//回复信息
    UI_OpenQFtheChat,//打开Q科的聊天界面安装邮件
    UI_OpenEXEmail,//打开EX公司的邮件
    /// <summary>
    /// mission8
    /// </summary>
    UI_BeginHeartbeat,//开始上传心跳包
    /// <summary>
    /// mission9
    /// </summary>
    UI_BinderDetailOff,//关闭档案界面
    UI_SideBarOpen,//侧边栏打开
    UI_TaskCompletList,//任务完成里列表
    UI_BinderWenHao,//档案文号
    UI_BinderZiGe,//档案资格
    UI_PansoftAsignTask,//Panosoft公司分配任务  同王大梅完成真相对话
    UI_BinderRemoveFinish,//撕掉文件文号，资格
    UI_RealityConversationFinish,//真相对话完成
    UI_AsclepiusReceiveMessage,//SM公司发来信件
    UI_OpenSMEmailDialogue,//给SM发送信息 Email139
    UI_OpenSMEmailSend,//给SM发送信息 Email139
    UI_LecturerEmailSop,//Sop给SM发送信息 Email139
    UI_DissertationDeleteFinish,//毕业论文删除完成
    UI_HeadTerrain,//显示GM的名字背景
    /// <summary>
    /// mission11
    /// </summary>
    UI_LotteryOpen,//抽奖打开
    UI_OpenGame,//打开游戏
    /// <summary>
    /// mission12
    /// </summary>
    UI_GuestAsk,//向受信人询问任务
    UI_SendPsChatThat,//发送聊天信息，该功能只针对信息面板上的已读信息的再次点击
    /// <summary>
    /// mission13
    /// </summary>
    UI_MessageDrag,//信息拖拽
    UI_PsChatDramaa,//角色聊天内容
    UI_OpenStatusCheck,//线索详情开始检查
    UI_OpenStatusCheckFinish,//线索详情检查强制结束
    /// <summary>
    /// 线索类
    /// </summary>
    UI_FriendsRecordCluePut,//把线索放入事故记录给你
    UI_LawyerCheckCluePut,//把线索放入自己手中
    UI_NotificationClueNum,//线索个数减少

    /// <summary>
    /// 游戏逻辑层
    /// </summary>
    Change_FqOption,
    Change_OpenLock,//记事本输入密码
    Change_FuQiPlot,//副旗剧情开启
    Change_FuQiBtnShock,//副旗人物抖动
    Change_FuQiBtnShockFinish,//副旗人物抖动结束
    Change_camouflageGlassfishStart,//副旗开始伪装
    Change_camouflageGlassfishInterrupt,//中断伪装
    Change_camouflageGlassfishUpdate,//更新伪装进度
    Change_camouflageGlassfishOver,//结束伪装
    Change_Karako,//伪装串口程序接管
    Change_changePlotType,//改变主题
    Change_SfShowAddFintips,//询问是否时上传对话提示了
    Change_SfadditionQuota,//上传限额没有了
    Change_HealthChange,//体力值改变
    Change_ShowLevelUp,//升级界面
    Change_ChangQigameName,//游戏名字修改
    Change_CorruptFrie,//闯入改文章
    Change_CrackCloseBox,//闯入撕纸
    Change_DPETransmit,//移动鼠标方式的解析
    Change_WritePaper,//写文件
    Change_CutPic,//裁剪照片
    Change_Flash,//访问flash视频
    Change_OpenLockRecord,//记事本


    Delay_Plot,//一段等待剧情
    Delay_QiFqSend,//旗默认发送
    Delay_Sm001CannotSend,//Sm001手机号无法通信
    Delay_SmSomeBodyHelp,//SM回复有人帮你
    Delay_ShowMoldCall,//上门公司人来了
    Delay_ShowHtCall,//任务履行人打电话上门
    Delay_cuttingSceneFinish,//剧情播完

    /// <summary>
    /// 剧情类
    /// </summary>
    Logic3_EndMessage,//电话接通
    Logic3_SMDialogueFinish,//SM对话结束
    Logic3_WakeFirstTaskEntrust, //Sm发起第一次委托  Sm在剧中说话
    Logic3_Mission1End,//播放第一关结束剧情
    Logic3_EndHFDukou,//结束任务5的剧情，现在开始剧情6
    Logic3_OpenM6Game,//开始第6关的游戏
    Logic3_OpenM7Game,//开始第7关的游戏
    Logic3_OpenM8Game,//开始第8关的游戏
    Logic3_OpenM9Game,//开始第9关的游戏
    Logic3_RealityConversationFinish,//真相对话结束
    Logic3_OpenM10Game,//open mission10
    Logic3_OpenM11Game,//open mission11
    Logic3_OpenM12Game,//开始第12关的游戏
    Logic3_OpenM13Game,//开始第13关的游戏
    Logic3_ReceiveTranscribeMap,//抄录完事后，受信人向SMdikqu传送图片
    Logic3_HeartbeatReven,//心跳包成功
    Logic3_PpHeartbeatSucceed,//心跳包成功
    Logic3_OpenPpGame,//pp公司发起游戏
    Logic3_OpenPpGameEnd, //pp游戏结束
    Logic4_TheLastDukou,//最后一幕剧情

    /// <summary>
    /// 配置表
    /// </summary>
    Config_AttentionDetailInfo,
    Config_Event,
    Config_Department,
    /// <summary>
    /// 全局
    /// </summary>
    All_ShowGameOver,
    All_OnFocusGameOver,
}
 //通知结构体
public struct NotCenterStruct
{
    public object regTaget;  //注册者身份
    public Action<object> action; //方法
}
