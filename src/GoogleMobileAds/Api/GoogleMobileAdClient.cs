/*
 * Declares screen positions for ads and a gender value, each with a fixed integer code.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }

    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
