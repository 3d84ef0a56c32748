using UnityEngine;

/// <summary>
/// social_type
/// </summary>
public class SocialType
{
    /// <summary>
    /// Facebook
    /// </summary>
    public const string SOCIAL_FACEBOOK = "facebook";
}
