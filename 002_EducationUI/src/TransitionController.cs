/*
 * Scene component whose Awake, Start and OnDestroy do nothing.
 */
using FairyGUI;
using GameLib;
using TransitionUI;
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    void OnDestroy()
    {
        
    }
    
    void Awake()
    {
        
    }

    void Start()
    {
        
    }
}
