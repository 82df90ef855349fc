/*
 * Two identical quality enums, declared from High = 2 down to Low = 0.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0
    }

    public enum WaterQuality02
    {
        High = 2,
        Medium = 1,
        Low = 0
    }
}
