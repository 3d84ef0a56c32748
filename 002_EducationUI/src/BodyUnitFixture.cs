/*
 * Declares two float constants, OffsetRateX and OffsetRateY, both set to 1.
 */
using UnityEngine;

public class BodyUnitFixture
{
    public const float OffsetRateX = 1f;
    public const float OffsetRateY = 1f;
}
