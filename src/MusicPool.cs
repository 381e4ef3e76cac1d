/*
 * Holds at most one AudioClip tied to a default note name and maps clip names to integer ids for
 * native audio playback. PreLoad keeps the held clip only when its name matches the requested note
 * and otherwise destroys it, so changing the default through SetDefaultOrigin with _load set drops
 * a mismatched clip. The pool methods keep per-name clip lists, and a static table lists note
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJson;
using DG.Tweening;
/// <summary>
/// 音乐池
/// </summary>
public class MusicPool : SingleTPool<MusicPool>
{
    public string OriginNoteStr = "OriginNote_G7";
    public AudioClip audioclip;
    public bool isNativeAudio = false;
    private AssetBundle ab;
    Dictionary<string, List<AudioClip>> poolDic = new Dictionary<string, List<AudioClip>>();
    Dictionary<string, int> AudioDic = new Dictionary<string, int>();
    string direc = "Tess/";
    string exter = ".mp3";
    public float volume
    {
        get
        {
            return 1f;
        }
    }

    public void PreLoad(string _noteName)
    {
        // Returns early when the held clip already carries the requested name; any other clip is
        // destroyed and the field cleared.
        if (audioclip != null && audioclip.name.Equals(_noteName))
        {
            return;
        }

        UnityEngine.Object.Destroy(audioclip);
        this.audioclip = null;
    }

    public void UnLoadOtherMusic()
    {
    }

    public void PreLoad()
    {
        PreLoad(OriginNoteStr);
        Instance.UnLoadOtherMusic();
    }

    public void SetDefaultOrigin(string _noteName, bool _load)
    {
        OriginNoteStr = _noteName;
        if (_load)
        {
            PreLoad();
        }
    }

    public int NativeClip(string _name)
    {
        try
        {
            // A missing name throws KeyNotFoundException, which is logged and answered with the
            // first stored id; an empty dictionary makes First throw past this catch.
            return AudioDic[_name];
        }
        catch (Exception)
        {
            Debug.Log(_name);

            return AudioDic.First().Value;
        }
    }

    public int NativeNew(string str)
    {
        return NativeClip(str);
    }

    #region 池，如果以后需要的话

    public void Store(string str, AudioClip g)
    {
        // Adds only to a list that already exists for the key; an unknown key drops the clip.
        if (poolDic.ContainsKey(str))
        {
            poolDic[str].Add(g);
        }
    }

    public void DestroyPool(string str)
    {
        if (poolDic.ContainsKey(str))
        {
            poolDic.Remove(str);
        }
    }

    public void Clear()
    {
        UnityEngine.Object.Destroy(this.audioclip);
        this.audioclip = null;
    }

    #endregion
    #region foldrs of all notes   all kinds of pianos
    //cross(half)
    static string[] Notes = new string[] { "A-2", "B-2", "#A-2", "#F-1", "G-1", "#G-1", "A-1", "#A-1", "B-1", "#C-1", "#D-1", "C-1", "D-1", "E-1", "F-1", "C-0", "D-0", "E-0", "F-0", "G-0", "A-0", "B-0", "#C-0", "#D-0", "F-0", "#F-0", "#G-0", "#A-0", "c", "d", "e", "f", "g", "a", "b", "#c", "#d", "#g", "#a","c1", "d1", "e1", "f1", "g1", "a1", "b1", "#c1", "#d1", "#f1", "#g1", "#a1", "c2", "d2", "e2", "f2", "g2", "a2", "b2", "#c2", "#d2", "#f2", "#g2", "#a2", "c3", "d3", "e3", "f3", "g3", "a3", "b3", "#c3", "#d3", "#f3", "#g3", "#a3", "c4", "d4", "e4", "f4", "g4", "a4", "b4", "#c4", "#d4", "#f4", "#g4", "#a4", "c5", "#f" };
    #endregion
}
