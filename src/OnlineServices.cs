/*
 * Opens the dashboard on Android by broadcasting OF_OpenDashboard to this object and its children,
 * and reports connectivity by asking IntroMenu.IsOnline.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OnlineServices : MonoBehaviour
{
    public bool connectOnWIFIonly;
    
    public OnlineServices() {}
    
    public virtual void Update()
    {
    }
    
    public virtual void OpenDashBoard()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // BroadcastMessage calls the method on every script of this object and its children
            // that defines it; with no receiver at all, it logs an error by default.
            gameObject.BroadcastMessage("OF_OpenDashboard");
        }
    }
    
    public virtual void PostNewBestScore()
    {
    }
    
    public virtual bool isConnectionAvailable()
    {
        return IntroMenu.IsOnline();
    }
    
    public static void doUserLogin()
    {
    }
    
    public static void doUserLogOut()
    {
    }
    
    public static void doFBInit()
    {
    }
    
    public static void publishScore(int score, string weapon, string shootingRange)
    {
    }
    
    public virtual void Main() {}
}
