/*
 * Base login flow for an account. start resets the token, login flag and status and registers a
 * per-frame update with the timer manager, and stop removes it. guestLogin arms a 30-second timer
 * that reports failure with code -1 if no result arrives first. Each result method (success,
 * failure, already bound, cancel) removes that timer, logs, then raises its event; subclasses
 * override the virtual hooks.
 */
using System.Collections.Generic;
using FairyGUI;

public class AccountObject
{
    public AccountStatus status { get; protected set; }
    public bool isLogin { get; protected set; }
    public string token { get; protected set; }
    
    public event OnLoginSuccessAction loginSuccessEvent;
    public event OnLoginFailed loginFailedEvent;
    public event System.Action alreadyBindEvent;
    public event System.Action loginCancelEvent;

    public virtual bool isGuest => false;

    public virtual void start()
    {
        token = string.Empty;
        isLogin = false;
        status = AccountStatus.None;

        SingletonData<TimerManager>.Instance.AddUpdate(update);
    }

    public virtual void stop()
    {
        SingletonData<TimerManager>.Instance.Remove(update);
        SingletonData<TimerManager>.Instance.Remove (timeout);
        status = AccountStatus.None;
    }

    protected virtual void timeout(object param)
    {
        // -1 is the error code a timed-out login reports to loginFailedEvent.
        loginFailed(-1);
    }

    public virtual void guestLogin()
    {
        SingletonData<TimerManager>.Instance.Add(30, 1, timeout);
    }
    
    public virtual void switchAccount() {}
    
    public virtual void bindAccount() {}

    protected virtual void update(object param) {}

    public void loginSuccess(string accountId, string accountName, int loginType, bool isRealNameVerified)
    {
        // Removing the timer first keeps a later timeout from reporting a second, failed result.
        SingletonData<TimerManager>.Instance.Remove (timeout);
        
        UnityEngine.Debug.Log("loginSuccess: accountId: " + accountId + " accountName: " + accountName + " loginType: " + loginType + " isRealNameVerified: " + isRealNameVerified.ToString());
        loginSuccessEvent?.Invoke(accountId, accountName, loginType, isRealNameVerified);
    }
    
    public void loginFailed(int errno)
    {
        SingletonData<TimerManager>.Instance.Remove (timeout);
        
        UnityEngine.Debug.Log("loginFailed: " + errno);
        loginFailedEvent?.Invoke(errno);
    }
    
    public void accountAlreadyBind()
    {
        SingletonData<TimerManager>.Instance.Remove(timeout);
        
        UnityEngine.Debug.Log("accountAlreadyBind");
        alreadyBindEvent?.Invoke();
    }
    
    public void loginCancel()
    {
        SingletonData<TimerManager>.Instance.Remove(timeout);
        
        UnityEngine.Debug.Log("loginCancel");
        loginCancelEvent?.Invoke();
    }
}
