/*
 * Tracks open UI objects by path. UIDic maps each path to its object, and LayerDic groups paths by
 * layer. Open loads a prefab once through LoadManager, names it after its path, parents it and
 * registers it. Later opens of the same path only reactivate the cached object. Close destroys the
 * object and unregisters it, Hide only hides it, and CloseAll clears both maps.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIManager : SimpleSingleton<UIManager>
{
    public delegate void CreatCB(GameObject go);
    public const string CommonUIPath = "Prefabs/UI/";

    Dictionary<string, GameObject> UIDic = new Dictionary<string, GameObject>();
    Dictionary<EUILayer, HashSet<string>> LayerDic = new Dictionary<EUILayer, HashSet<string>>();

    public T Find<T>(string uiPath)
    {
        T t = default(T);
        GameObject go = null;
        if(UIDic.TryGetValue(uiPath, out go))
        {
            // Returns default when the path is not open or has no such component.
            t = go.GetComponent<T>();
        }
        return t;
    }
    public T Open<T>(string uiPath, EUILayer layer, Transform parent, CreatCB cb) where T : MonoBehaviour
    {
        GameObject goParent = Open(uiPath, parent, layer);
        if(goParent == null)
        {
            return null;
        }
        if(cb != null)
        {
            // The callback gets the object before the component lookup, on both new and cached
            // opens.
            cb(goParent);
        }
        return goParent.GetComponent<T>();
    }
    public GameObject Open(string uiPath, Transform parent, EUILayer layer)
    {
        GameObject go = null;
        // A cached path is reactivated and returned without touching LayerDic or calling
        // CloseOtherView again.
        if(UIDic.TryGetValue(uiPath, out go))
        {
            go.SetActive(true);
            return go;
        }
        go = LoadGameObject(uiPath, layer);
        if(go == null)
        {
            return go;
        }
        MyTools.BindChild(parent, go);
        // Only the panel layers, Panel1 to Panel9 inclusive, reach CloseOtherView.
        if(layer >= EUILayer.Panel1 && layer <= EUILayer.Panel9)
        {
            CloseOtherView(go, layer);
        }
        UIDic.Add(uiPath, go);
        if(!LayerDic.ContainsKey(layer))
        {
            LayerDic[layer] = new HashSet<string>();
        }
        LayerDic[layer].Add(uiPath);
        go.SetActive(true);
        return go;
    }

    public GameObject LoadGameObject(string uiPath, EUILayer layer)
    {
        GameObject go = LoadManager.Instance.LoadObj(uiPath);
        if(go == null)
        {
            return go;
        }
        // The object is named after its path, so the same path works both as its name and as its
        // UIDic key.
        go.name = uiPath;
        return go;
    }


    public void CloseOtherView(GameObject goView, EUILayer layer)
    {

    }
    //关闭UI,并删除它的状态
    public void Close(string uiPath)
    {
        GameObject go = null;
        if(!UIDic.TryGetValue(uiPath, out go))
        {
            return;
        }
        UIDic.Remove(uiPath);
        // A path sits in at most one layer set, because Open registers it only once while it is in
        // UIDic, so the search stops at the first match.
        foreach(var kv in LayerDic)
        {
            if(kv.Value.Contains(uiPath))
            {
                kv.Value.Remove(uiPath);
                break;
            }
        }
        GameObject.Destroy(go);
    }
    //隐藏UI
    public void Hide(string uiPath)
    {
        GameObject go = null;
        if(!UIDic.TryGetValue(uiPath,out go))
        {
            return;
        }
        if(go == null)
        {
            return;
        }
        UIBase uiBase = go.GetComponent<UIBase>();
        // SetCG(0) is tried first. The object is deactivated only when it has no UIBase or SetCG
        // returns false. Either way the path stays registered, so Open reactivates it later.
        if(uiBase == null || !uiBase.SetCG(0))
        {
            go.SetActive(false);
        }
    }
    //关闭某一层UI
    public void Close(EUILayer layer)
    {
        HashSet<string> nameArr;
        if(!LayerDic.TryGetValue(layer,out nameArr)){
            return;
        }
        if(nameArr.Count <=0){
            return;
        }
        // Loops over a copy because Close(string) removes each path from the stored set during the
        // loop.
        nameArr = new HashSet<string>(nameArr);
        foreach(string uiPath in nameArr)
        {
            Close(uiPath);
        }
        nameArr.Clear();
    }
    //关闭管理的所有UI面板
    public void CloseAll()
    {
        // Destroys the objects before both maps are cleared, so no registered path is left behind.
        foreach(var g in UIDic)
        {
            GameObject.Destroy(g.Value);
        }
        UIDic.Clear();
        LayerDic.Clear();
    }
    //某个UI是否打开
    public bool IsOpening(string uiPath)
    {
        return UIDic.ContainsKey(uiPath);
    }

}
