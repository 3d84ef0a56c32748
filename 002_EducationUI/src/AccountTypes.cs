public enum RegisterStatus
{
    None,
    Over
}

public enum AccountStatus
{
    None
}

public delegate void OnLoginSuccessAction(string accountId, string accountName, int loginType, bool isRealNameVerified);

public delegate void OnLoginFailed(int errno);

/// <summary>
/// How the current account logged in; no login route sets one here.
/// </summary>
public class AccountLoginAction
{
}
