using UnityEngine;
using DG.Tweening;

//资源加载路径风格
public enum AssetLoadPathStyle
{
    AssetLoadInnerResource = 0,    //加载内部资源
    AssetLoadOutResource,          //加载外部资源
    AssetLoadStreamingResource,    //流式数据资源
}

public enum SpecialFile
{
    FileAsset = 0,
    FileVersion,
    FilePatchList
}

//目录加载风格 
public enum LoadDirectoryStyle
{
    PathNormal = 0,     //只读不外加 /
    PathRecord,         //只读加 /
    PathUpdate,         //重读加 /
}

public enum GameAssetStyle
{
    PrefabObject = 0,            // prefab object  
    ImageObject,                 // texture object  
    TextObject,                  // text object  
    MatObject,                   // material object  
    ShaderObject,                // shader object  
    AnimClipObject,              // animaion clip object  
    AnimControlObject,           // animation conotrl object  
    AudioObject,                 // audio object  
    GUISkinObject,               // gui skin object  
    FontObject,                  // font object  
    SceneObject,                 // scene object  
    TerrainAssetObject,          // terrain data object  
    LightProbesObject,           // light probe object  
    DynamicAssetObject,          // dynamic asset object  
    CubeMapAssetObject,          // cube map object  
    FlareAssetObject,            // flare object  
    SceneDataStaticObject,     // scene static data object
}

/// <summary>
/// UI层级
/// </summary>
public enum EUILayer
{
    /// <summary>
    /// Null is -1, so default(EUILayer) is MainUI rather than Null; named values step by 50.
    /// </summary>
    Null = -1,
    MainUI = 0,  //主UI层
    PanelBg = 50,  //底层面板表演层
    Panel1 = 100,       //空暇层
    Panel2 = 150,
    Panel3 = 200,
    Panel4 = 250,
    Panel5 = 300,
    Panel6 = 350,
    Panel7 = 400,
    Panel8 = 450,
    Panel9 = 500,
    TIPS = 550,
    Notice = 600,//当前界面提示
    Select = 650,
    FlyWord = 700,  // 飘字
    Loading = 750,  // 加载界面
}

//球的状态
public enum BallState
{
    /// <summary>
    /// Idle is 0, the value an unset BallState holds.
    /// </summary>
    Idle,
    Up,//下落之前
    Stay,//下落之中
    Down,//已落地
    Complete//计算胜负，和自动销毁
}

public enum FillState
{
    Null, //空闲状态
    Begin, //填充开始
    Move,//填充移动中
    End//填充结束
}
public enum FightDisplayType
{
    /// <summary>
    /// No member is 0, so an unset FightDisplayType holds a value that names neither member.
    /// </summary>
    Star = 1,
    Ball = 2,
}

public enum ResetType
{
    /// <summary>
    /// all is 0, the value an unset ResetType holds.
    /// </summary>
    all = 0,
    pos,
    rot,
    scal,
    pos_rot,
}

public enum CustomLanguage
{
    /// <summary>
    /// Members take 0 to 10 in listed order, so inserting or reordering shifts every later value.
    /// </summary>
    简体中文,
    English,
    繁體中文,
    русский,
    Deutsch,
    한국어,
    日本語,
    français,
    Arabic,
    Español,
    italiana
}
