/*
 * When destroyed, tears down the EducationNode singleton if one exists.
 */
using EducationUI;
using GameLib;
using UnityEngine;

/**
 * 教学场景
 */
public class PretreatEducationController : MonoBehaviour
{
    void OnDestroy()
    {
        if (EducationNode.Instance != null)
            EducationNode.Instance.OnDestroy();
    }
}
