/*
 * Declares callback signatures, most taking a string key first, some carrying PlayerIO
 * DatabaseObject payloads, plus enums for server setup results, formation shapes and goods kinds.
 */
using PlayerIOClient;
public delegate void CallBack(string key, params object[] parameters);//回调函数
public delegate void  CallBackDataBase(string key, DatabaseObject obj);//回调函数
public delegate void  CallBackDataBases(string key, DatabaseObject[] obj);//回调函数
/// <summary>
/// Callback differs from CallBack only in letter case; C# treats them as two distinct delegate
/// types.
/// </summary>
public delegate void Callback(string key, int value);//回调函数
public delegate void Callbacks(string[] key);//回调函数
public delegate void CallBackSingle(string key);//回调函数
public delegate void CallBackNoParameter();//回调函数但是没有参数和回复
public delegate void CallBackInitServer(string key, InitServerType type);
/// <summary>
/// Members take implicit values from 0 upward, so inserting one shifts the number of every later
/// member.
/// </summary>
public enum InitServerType
{
    Success,                //成功
    JoinSuccess,            //加入游戏成功
    JoinFailed,             //加入游戏失败
    UserDataLoadSuccess,    //取得数据成功
    UserDataLoadFailed,     //取得数据失败
    UserDataUpdateSuccess,  //更新数据成功
    UserDataUpdateFailure,  //更新数据失败

    UserDataAnalyticalFailure,//在解析得到的数据时失败
    UserRegistrationFailed,//用户账号注册失败
    UserLoginFailed,       //用户账号登录失败
    ConfigurationFileLoadingFailure,//得到表文件失败
    taskParse,              //最终的玩家数据解析成功
    VersionUpdate,          //版本更新
}
public enum FormationsType
{
    disperse,
    rectangle,
    triangle,
}
public enum GoodsType
{
    TYPE_TAB,
    TYPE_GOLD,
}
