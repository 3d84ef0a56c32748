/// <summary>
/// The popup the anti-addiction rules ask for; None while play is allowed.
/// </summary>
public enum CertWindowType
{
    None,
    QuitByTimeUsed,
    QuitByInLimitDuration,
    QuitByGuestRecreate,
    QuitByGuestExperenceTimeUsed
}

public delegate void RealNameVerifiedSuccAction(bool isAdult);

public delegate void RealNameVerifiedFailAction();
