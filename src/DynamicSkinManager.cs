/*
 * Reads the skin list of a hidden Spine skeleton and matches substrings in each skin name. It
 * records the list indices of normal and unique, male and female patient skins into four static
 * lists shared by every instance. Start runs the whole scan once per instance and only appends, so
 * the lists grow again whenever another instance starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class DynamicSkinManager : MonoBehaviour
{
    public static List<int> NormalMaleSkinId = new List<int>();
    public static List<int> NormalFemaleSkinId = new List<int>();
    public static List<int> UniqueMaleSkinId = new List<int>();
    public static List<int> UniqueFemaleSkinId = new List<int>();
    SkeletonAnimation _skeleAnimation;
    List<Spine.Skin> _skinCache = new List<Spine.Skin>();
    // Use this for initialization
    void Start ()
    {
        _skeleAnimation = GetComponent<SkeletonAnimation>();
        _skinCache = _skeleAnimation.skeleton.Data.Skins;
        // The skeleton serves only as a source of skin names here.
        gameObject.renderer.enabled = false; // should not be able to see it

        InitSkinCache();
    }

    void InitSkinCache()
    {
        InitNormalMaleSkinId();
        InitNormalFemaleSkinId();
        InitUniqueMaleSkinId();
        InitUniqueFemaleSkinId();
    }

    void InitNormalMaleSkinId()
    {
        for (int i = 0; i < _skinCache.Count; ++i)
        {
            // Contains is case-sensitive, so "FemalePatient" does not match here.
            if (_skinCache[i].Name.Contains("MalePatient"))
            {
                // Stores the index, not the skin. For skins Base, MalePatient01 and
                // FemalePatient01 this list gets 1 and the female list gets 2. A skin named
                // UniqueMalePatient would land both here and in UniqueMaleSkinId.
                NormalMaleSkinId.Add(i);
            }
        }
    }

    void InitNormalFemaleSkinId()
    {
        for (int i = 0; i < _skinCache.Count; ++i)
        {
            if (_skinCache[i].Name.Contains("FemalePatient"))
            {
                NormalFemaleSkinId.Add(i);
            }
        }
    }

    void InitUniqueMaleSkinId()
    {
        for (int i = 0; i < _skinCache.Count; ++i)
        {
            // Nor does "UniqueFemale" here.
            if (_skinCache[i].Name.Contains("UniqueMale"))
            {
                UniqueMaleSkinId.Add(i);
            }
        }
    }

    void InitUniqueFemaleSkinId()
    {
        for (int i = 0; i < _skinCache.Count; ++i)
        {
            if (_skinCache[i].Name.Contains("UniqueFemale"))
            {
                UniqueFemaleSkinId.Add(i);
            }
        }
    }
}
