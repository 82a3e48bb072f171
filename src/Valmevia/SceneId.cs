/// <summary>
/// 场景ID
/// </summary>
namespace Valmevia
{
    /// <summary>
    /// GsNone (zero) means no scene is loaded.
    /// </summary>
    public enum SceneId
    {
        GsNone = 0,     //无场景
        Logo = 1,          //LOGO
        Login = 2,          //登陆
        Loading = 3,        //加载界面
        Main = 4,          //主界面
        Fish = 5,          //大鱼塘
    }
}
