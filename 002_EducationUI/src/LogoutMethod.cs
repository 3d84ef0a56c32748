/*
 * Numeric codes for how a session ended: normal, killed or timed out.
 */
using UnityEngine;

public class LogoutMethod
{
    public const int Normal = 1;
    public const int Kill = 3;
    public const int Timeout = 4;
}
