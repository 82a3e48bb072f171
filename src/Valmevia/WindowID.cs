/// <summary>
/// 界面ID
/// </summary>
namespace Valmevia
{
    public enum WindowID
    {
        /// <summary>
        /// Ids follow declaration order, so inserting a member shifts every later id.
        /// </summary>
        LogoWindow = 0,                //LogoWindow
        LoadingWindow,                 //加载界面
        MainWindow,                    //主界面
        LoginWindow,                   //登陆界面
        EasyWindow,                    //简易战斗界面
        FightWindow,                   //战斗界面
        SettlementWindow,              //小局结算界面  
        PopWindow,                     //弹出框                 
    }
}
