/*
 * Loads prefabs from Resources, instantiates and parents them, and keeps pools of pre-made objects
 * in caller-owned lists that can be toggled or destroyed in bulk. Asset bundles are read from the
 * streaming assets folder and cached by name, so repeat requests reuse a loaded bundle until it is
 * unloaded.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 资源加载管
/// </summary>
public class LoadManager : SimpleSingleton<LoadManager> {
    /// <summary>
    /// UI资源路径
    /// </summary>
    public string UIPath = "Prefab/UI/";
    /// <summary>
    /// 通用资源路径
    /// </summary>
    public string CommonPath = "Prefab/";
    /// <summary>
    /// 怪物资源路径
    /// </summary>
    public string MonsterPath = "Prefab/Monster/";
    /// <summary>
    /// 特效资源路径
    /// </summary>
    public string EffectPath = "Prefab/Effect/";
    /// <summary>
    /// 箭头预设
    /// </summary>
    public string AttackArrow = "Prefab/Arrow";
    /// <summary>
    /// 场景地形预设
    /// </summary>
    public string TerrainPath = "Prefab/Terrain/";
    /// <summary>
    /// UI场景资源路径
    /// </summary>
    public string UITexturePath = "UITexture/Other/";
    /// <summary>
    /// 加载界面背景资源路径
    /// </summary>
    public string UITextureLoadingPath = "UITexture/LoadingBg/";

    public string UIChapterPath = "Prefab/UI/Chapter/";

    public Dictionary<string, AssetBundle> AssetBundleDic = new Dictionary<string, AssetBundle>();

    public delegate void LoadEndCallBack(GameObject go);
    public LoadEndCallBack LECB;

    /// <summary>
    /// A missing path makes Resources.Load return null and Instantiate throw, which the catch logs
    /// before returning null; on success the clone is renamed to its path, and only then does the
    /// callback run, synchronously.
    /// </summary>
    public GameObject LoadObj(string path, LoadEndCallBack _lecb = null, bool isActive = true) {
        GameObject go = null;
        try {
            go = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
            if (go != null) {
                go.name = path;
                go.SetActive(isActive);

                if (_lecb != null) {
                    _lecb(go);
                }
            }
        }
        catch (Exception) {
            Debug.Log(path + "   不存在");
        }

        return go;
    }

    public GameObject LoadObj(Transform parent, string path, LoadEndCallBack _lecb = null, bool isActive = true) {
        var go = LoadObj(path, _lecb, isActive);
        MyTools.BindChild(parent, go);
        return go;
    }

    public GameObject LoadObj(Transform parent, GameObject prefab, bool isActive) {
        GameObject go = GameObject.Instantiate(prefab);
        go.SetActive(isActive);

        MyTools.BindChild(parent, go);

        return go;
    }

    public void MonoBehaviourState(MonoBehaviour mb, bool isDestroy, bool isActive) {
        if (mb == null) {
            return;
        }

        if (isDestroy) {
            UnityEngine.Object.Destroy(mb.gameObject);
        }
        else {
            mb.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Fills the list only when it is empty, so repeated calls do not add more copies; each clone
    /// is parented after it is added.
    /// </summary>
    public void LoadSeed(List<GameObject> list, Transform parent, int _count, string path, bool isActive) {
        if (list.Count > 0) {
            return;
        }

        for (int i = 0; i < _count; i++) {
            var go = LoadManager.Instance.LoadObj(path, null, isActive);
            list.Add(go);
            MyTools.BindChild(parent, go);
        }
    }

    public void LoadSeed(List<GameObject> list, Transform parent, int _count, GameObject go, bool isActive) {
        if (list.Count > 0) {
            return;
        }

        for (int i = 0; i < _count; i++) {
            list.Add(LoadObj(parent, go, isActive));
        }
    }

    /// <summary>
    /// Counts only non-null entries against _count, so nulls are skipped without using up the
    /// quota: with _idx 2 and _count 3, the loop starts at index 2 and toggles the first three
    /// non-null objects from there; the default 10000 reaches the end of any list shorter than
    /// that.
    /// </summary>
    public void SetSeedActive(bool isActive, int _idx, List<GameObject> list, int _count = 10000) {
        int ii = 0;
        for (int i = _idx; i < list.Count; i++) {
            if (ii >= _count) {
                break;
            }

            if (list[i] == null) {
                continue;
            }

            ii++;
            list[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// Clears the list after destroying, so a later LoadSeed call sees it empty and refills it.
    /// </summary>
    public void Destory(List<GameObject> list) {
        foreach (var g in list) {
            GameObject.Destroy(g);
        }
        list.Clear();
    }

    /// <summary>
    /// 根据名称加载资源包
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public AssetBundle LoadAssetBundle(string _name) {
        AssetBundle ab;
        // A cached null entry falls through to a fresh load from disk, so a failed load is retried
        // on the next request.
        if (AssetBundleDic.TryGetValue(_name, out ab)) {
            if (ab != null) {
                return ab;
            }
        }

        ab = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + _name);
        // The result is cached even when LoadFromFile returns null, overwriting any earlier entry
        // for the name.
        AssetBundleDic[_name] = ab;
        return ab;
    }

    /// <summary>
    /// 卸载资源包
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_all"></param>
    public void UnLoadAssetBundle(string _name, bool _all) {
        // Unload(true) also destroys objects already loaded from each bundle; with _all set, the
        // name argument is ignored.
        if (_all) {
            foreach (var ab in AssetBundleDic) {
                if (ab.Value != null)
                    ab.Value.Unload(true);
            }
            AssetBundleDic.Clear();
        }
        else {
            AssetBundle ab;
            if (AssetBundleDic.TryGetValue(_name, out ab)) {
                // A null entry is left in the dictionary; LoadAssetBundle treats it as absent
                // anyway.
                if (ab != null) {
                    ab.Unload(true);
                    AssetBundleDic.Remove(_name);
                }
            }
        }
    }

    //音频资源包
    public string AudioAssetPrefabPath = "PreAsset/AudioAsset/AudioAsset";
}
