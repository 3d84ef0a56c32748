public enum RegisterStatus
{
    None,
    Over
}

public enum AccountStatus
{
    None,
    Login
}

public delegate void OnLoginSuccessAction(string accountId, string accountName, int loginType, bool isRealNameVerified);

public delegate void OnLoginFailed(int errno);

/// <summary>
/// How the current account logged in.
/// </summary>
public class AccountLoginAction
{
    public int loginType;
}
