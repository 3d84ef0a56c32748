using GameLib.NotificationCenter;
using UnityEngine;

/// <summary>
/// Empty class; it declares no members.
/// </summary>
public class EducationNotification
{
}
